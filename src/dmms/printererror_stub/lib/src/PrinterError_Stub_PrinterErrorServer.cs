/*
 * Accepts error-server calls from clients and forwards each one into State by scheduling it on the
 * shared active object. Callers therefore return before the work runs, and State is only changed
 * on that object. Registration goes through a nested, overridable shim around ServerConnector, and
 * Get hands back this same instance.
 */
using System.Collections.Generic;
using Ixvera.Proglibs.AO;
using Ixvera.IFace.Dmmi;
using Ixvera.IFace.Dmmiprintererror;

namespace Ixvera.Dvcprx.Dmms.PrinterError
{
  public class PrinterErrorServer : IErrorServer, IServer
  {
    /// <summary>
    /// This nested class is separate from the top-level TestShims; assigning a subclass to Instance
    /// replaces the registration calls.
    /// </summary>
    public class TestShims {
      public static TestShims Instance = new TestShims();

      public virtual void Register_DmmiPlugin(IServer server) { ServerConnector.RegisterServer(server); }
      public virtual void Unregister_DmmiPlugin() { ServerConnector.UnregisterServer(); }
    }

    private IActiveObject mActiveObject;
    private State mState;

    internal PrinterErrorServer(IActiveObject activeObject, State state) {
      this.mActiveObject = activeObject;
      this.mState = state;
    }

    public void Register() {
      TestShims.Instance.Register_DmmiPlugin(this);
    }

    public void Unregister() {
      TestShims.Instance.Unregister_DmmiPlugin();
    }

    public void Subscribe(string client_name, IErrorClient client) {
      // A client added before Prepare gets no callbacks until Prepare runs.
      mActiveObject.Schedule(() => {
        mState.InnerData.Value.Clients.Add(client);
      });
    }

    public void Add(Error error) {
      mActiveObject.Schedule(() => {
        mState.AddError(error);
      });
    }

    public void Clear(ErrorType type, OptionalString code) {
      mActiveObject.Schedule(() => {
        // An absent code becomes null, which makes RemoveError clear every error of that type.
        mState.RemoveError(type, code.HasValue ? code.Value : null);
      });
    }

    public void DoAction(string name, List<KeyValuePair> kvps, IErrorActionMonitor monitor) {
      mActiveObject.Schedule(() => {
        mState.DoAction(monitor, name, kvps);
      });
    }


    public IErrorServer Get() {
      return this;
    }
  }
}

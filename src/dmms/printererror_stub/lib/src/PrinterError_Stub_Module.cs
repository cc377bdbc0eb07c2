/*
 * Runs the printer-error stub's lifecycle steps, each scheduled as a task on one active object.
 * Init must run first, since it creates the State and server that the later steps use.
 * InfraRegister and Terminate register and unregister the server, and Prepare turns on client
 * notifications.
 */
using Ixvera.Proglibs.AO;
using System.Threading.Tasks;

namespace Ixvera.Dvcprx.Dmms.PrinterError
{
  public class Module : Ixvera.IFace.Pri2.ModuleRequest {

    /// <summary>
    /// Obtained from the virtual factory on TestShims.Instance, which a subclass assigned to
    /// Instance can replace.
    /// </summary>
    IActiveObject mActiveObject = TestShims.Instance.CreateActiveObject();
    PrinterErrorServer mServer;
    State mState;

    public override Task Init() {
      return mActiveObject.Schedule(() => {
        mState = new State(mActiveObject);
        mServer = new PrinterErrorServer(mActiveObject, mState);
      });
    }

    public override Task InfraRegister() {
      return mActiveObject.Schedule(() => {
        mServer.Register();
       });
    }

    public override Task Prepare() {
      return mActiveObject.Schedule(() => {

        // notify all interfaces
        mState.InnerData.Value.Prepared = true;
        // Both notify methods stay silent until Prepared is set, so clients that subscribed
        // earlier first get both lists here.
        mState.Notify_ErrorListChanged();
        mState.Notify_ErrorLocationListChanged();
      });
    }

    public override Task Stop() {
      return mActiveObject.Schedule(() => {
        // Dropping the clients ends notifications, while errors, locations and triggers are kept.
        mState.InnerData.Value.Clients.Clear();
      });
    }

    public override Task Terminate() {
      return mActiveObject.Schedule(() => {
        mServer.Unregister();
      });
    }
  }
}

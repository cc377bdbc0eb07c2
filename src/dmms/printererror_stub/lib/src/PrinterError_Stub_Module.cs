using Ixvera.Proglibs.AO;

namespace Ixvera.Dvcprx.Dmms.PrinterError
{
  public class Module : Ixvera.IFace.Pri2.ModuleRequest {

    IActiveObject mActiveObject = TestShims.Instance.CreateActiveObject();
    PrinterErrorServer mServer;
    State mState;

    public override System.Threading.Tasks.Task Init() {
      return mActiveObject.Schedule(() => {
        mState = new State(mActiveObject);
        mServer = new PrinterErrorServer(mActiveObject, mState);
      });
    }

    public override System.Threading.Tasks.Task InfraRegister() {
      return mActiveObject.Schedule(() => {
        mServer.Register();
       });
    }

    public override System.Threading.Tasks.Task Prepare() {
      return mActiveObject.Schedule(() => {

        // notify all interfaces
        mState.InnerData.Value.Prepared = true;
        mState.Notify_ErrorListChanged();
        mState.Notify_TriggersChanged();
      });
    }

    public override System.Threading.Tasks.Task Stop() {
      return mActiveObject.Schedule(() => {
        mState.InnerData.Value.Clients.Clear();
      });
    }

    public override System.Threading.Tasks.Task Terminate() {
      return mActiveObject.Schedule(() => {
        mServer.Unregister();
      });
    }
  }
}

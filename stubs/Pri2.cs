// Stand-in for the maker's Pri2 host framework library: the module requests, and a module that forwards them.
using System.Threading.Tasks;

namespace Ixvera.IFace.Pri2
{
  public abstract class ModuleRequest {
    public abstract Task Init();
    public abstract Task InfraRegister();
    public abstract Task Prepare();
    public abstract Task Stop();
    public abstract Task Terminate();
  }

  public class ForwardingModule<T> : ModuleRequest where T : ModuleRequest, new() {
    T mModule = new T();

    public override Task Init() { return mModule.Init(); }
    public override Task InfraRegister() { return mModule.InfraRegister(); }
    public override Task Prepare() { return mModule.Prepare(); }
    public override Task Stop() { return mModule.Stop(); }
    public override Task Terminate() { return mModule.Terminate(); }
  }
}

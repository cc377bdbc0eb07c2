// Stand-in for the maker's DMMI printer error connector: holds the registered server for the host to hand to clients.
namespace Ixvera.IFace.Dmmiprintererror
{
  public interface IServer {
    Ixvera.IFace.Dmmi.IErrorServer Get();
  }

  public static class ServerConnector {
    public static IServer Server;

    public static void RegisterServer(IServer server) { Server = server; }
    public static void UnregisterServer() { Server = null; }
  }
}

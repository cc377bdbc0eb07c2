// Stand-in for the maker's DMMI interface library: errors, and the error client, monitor and server interfaces.
using System.Collections.Generic;

namespace Ixvera.IFace.Dmmi
{
  public enum ErrorType { Hardware, Supply }

  public class Error {
    public ErrorType Type;
    public string Code;
  }

  public class KeyValuePair {
    public string Key;
    public string Value;
  }

  public struct OptionalString {
    public bool HasValue;
    public string Value;

    public OptionalString(string value) { HasValue = true; Value = value; }
  }

  public interface IErrorClient {
    void ErrorListChanged(List<Error> errors);
    void ErrorLocationListChanged(List<int> locations);
  }

  public interface IErrorActionMonitor {
    void Ready(bool success, List<KeyValuePair> data);
  }

  public interface IErrorServer {
    void Subscribe(string client_name, IErrorClient client);
    void Add(Error error);
    void Clear(ErrorType type, OptionalString code);
    void DoAction(string name, List<KeyValuePair> kvps, IErrorActionMonitor monitor);
  }
}

/*
 * Runs a console host around Pri2Module, awaiting each host step in turn: Init, InfraRegister and
 * Prepare before reading input, then Stop and Terminate once input ends. Between InfraRegister and
 * Prepare it takes the error server from ServerConnector and subscribes itself. From then on it
 * acts as the error client, printing the error and location lists, and as the action monitor,
 * printing each Ready result. Each input line is parsed into an add, clear or action call on that
 * server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvera.IFace.Dmmi;
using Ixvera.IFace.Dmmiprintererror;
using Ixvera.Dvcprx.Dmms.PrinterError;
using KeyValuePair = Ixvera.IFace.Dmmi.KeyValuePair;

// Does the host's part: starts the module, and hands each line of standard input to its server.
class Program : IErrorClient, IErrorActionMonitor
{
  public void ErrorListChanged(List<Error> errors) {
    // Each error prints as Type:Code, separated by spaces, e.g. "errors: Hardware:H1 Supply:S1".
    Console.WriteLine("errors: " + string.Join(" ", errors.Select(e => e.Type + ":" + e.Code)));
  }

  public void ErrorLocationListChanged(List<int> locations) {
    Console.WriteLine("locations: " + string.Join(",", locations));
  }

  public void Ready(bool success, List<KeyValuePair> data) {
    Console.WriteLine("ready: " + success);
  }

  static int Main() {
    Pri2Module module = new Pri2Module();
    module.Init().Wait();
    module.InfraRegister().Wait();
    IErrorServer server = ServerConnector.Server.Get();
    Program client = new Program();
    // The client subscribes before Prepare; the tests expect the first error and location lists to
    // arrive at Prepare, so a later subscription would miss them.
    server.Subscribe("example", client);
    module.Prepare().Wait();

    string line;
    while ((line = Console.ReadLine()) != null) {
      string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
      ErrorType type = ErrorType.Hardware;
      // Enum.TryParse also accepts numbers, so "7" parses to an undefined value and IsDefined
      // rejects it, while "1" is accepted as Supply; names are matched case-sensitively.
      bool typed = words.Length > 1 && Enum.TryParse(words[1], out type) && Enum.IsDefined(typeof(ErrorType), type);

      if (typed && words.Length == 3 && words[0] == "add") {
        server.Add(new Error { Type = type, Code = words[2] });
      }
      else if (typed && words.Length <= 3 && words[0] == "clear") {
        // A two-word "clear Hardware" sends an OptionalString with HasValue false, which the tests
        // expect to clear every error of that type.
        server.Clear(type, words.Length == 3 ? new OptionalString(words[2]) : new OptionalString());
      }
      else if (words.Length > 1 && words[0] == "action") {
        // Needs no type; "action AddInternalTrigger 5 7" sends two pairs keyed "code" with values
        // 5 and 7, and this client receives the Ready.
        server.DoAction(words[1], words.Skip(2).Select(v => new KeyValuePair { Key = "code", Value = v }).ToList(), client);
      }
      else {
        Console.Error.WriteLine("usage: add TYPE CODE | clear TYPE [CODE] | action NAME VALUE...");
      }
    }

    // Reached at end of input, when ReadLine gives null.
    module.Stop().Wait();
    module.Terminate().Wait();
    return 0;
  }
}

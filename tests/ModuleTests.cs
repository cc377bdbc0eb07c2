/*
 * Tests Pri2Module by driving it through its host steps with xUnit. The test object is the
 * module's TestShims, set as TestShims.Instance before the module is built, and also its
 * subscribed client and action monitor. Every callback is recorded in mHeard as a line of text.
 * The active object handed out through CreateActiveObject is kept so that Done can queue an empty
 * action behind the server's work before each test compares mHeard with the expected sequence.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixvera.Dvcprx.Dmms.PrinterError;
using Ixvera.IFace.Dmmi;
using Ixvera.IFace.Dmmiprintererror;
using Ixvera.Proglibs.AO;
using Xunit;
using KeyValuePair = Ixvera.IFace.Dmmi.KeyValuePair;

// Drives the module as the host does; the test is the module's TestShims and its subscribed client.
public class ModuleTests : TestShims, IErrorClient, IErrorActionMonitor
{
  IActiveObject mActiveObject;
  List<string> mHeard = new List<string>();
  Pri2Module mModule;
  IErrorServer mServer;

  public override IActiveObject CreateActiveObject() {
    // Done uses this object, so it works only after the module has asked for its active object.
    mActiveObject = base.CreateActiveObject();
    return mActiveObject;
  }

  void IErrorClient.ErrorListChanged(List<Error> errors) {
    mHeard.Add("errors: " + string.Join(" ", errors.Select(e => e.Type + ":" + e.Code)));
  }

  void IErrorClient.ErrorLocationListChanged(List<int> locations) {
    mHeard.Add("locations: " + string.Join(",", locations));
  }

  void IErrorActionMonitor.Ready(bool success, List<KeyValuePair> data) {
    mHeard.Add("ready: " + success);
  }

  async Task Start(bool prepare) {
    TestShims.Instance = this;
    mModule = new Pri2Module();
    await mModule.Init();
    await mModule.InfraRegister();
    mServer = ServerConnector.Server.Get();
    mServer.Subscribe("test", this);
    if (prepare) {
      await mModule.Prepare();
      // Clearing drops the lists Prepare delivers, so tests see only what follows.
      mHeard.Clear();
    }
  }

  // waits for the work the server scheduled
  Task Done() {
    return mActiveObject.Schedule(() => { });
  }

  void Add(ErrorType type, string code) {
    mServer.Add(new Error { Type = type, Code = code });
  }

  void Action(string name, params string[] values) {
    mServer.DoAction(name, values.Select(v => new KeyValuePair { Key = "code", Value = v }).ToList(), this);
  }

  [Fact]
  public async Task ModuleLife() {
    // Before Prepare an added error brings no callback; Prepare then delivers H1 and an empty
    // location list; after Stop a new error adds nothing (count stays 2); Terminate leaves
    // ServerConnector.Server null.
    await Start(false);
    Add(ErrorType.Hardware, "H1");
    await Done();
    Assert.Empty(mHeard);
    await mModule.Prepare();
    Assert.Equal(new[] { "errors: Hardware:H1", "locations: " }, mHeard);
    await mModule.Stop();
    Add(ErrorType.Supply, "S1");
    await Done();
    Assert.Equal(2, mHeard.Count);
    await mModule.Terminate();
    Assert.Null(ServerConnector.Server);
  }

  [Fact]
  public async Task AddingErrors() {
    await Start(true);
    Add(ErrorType.Hardware, "H1");
    Add(ErrorType.Hardware, "H2");
    Add(ErrorType.Supply, "H1");
    await Done();
    // The last list shows Hardware:H1 gone once Supply:H1 is added with the same code, with the
    // new error placed last; each Add reports the whole list.
    Assert.Equal(new[] { "errors: Hardware:H1", "errors: Hardware:H1 Hardware:H2", "errors: Hardware:H2 Supply:H1" }, mHeard);
  }

  [Fact]
  public async Task ClearingErrors() {
    await Start(true);
    Add(ErrorType.Hardware, "H1");
    Add(ErrorType.Hardware, "H2");
    Add(ErrorType.Supply, "S1");
    Add(ErrorType.Supply, "S2");
    mServer.Clear(ErrorType.Supply, new OptionalString("S1"));
    await Done();
    // With a code, only Supply:S1 is cleared; without one, every Hardware error goes.
    Assert.Equal("errors: Hardware:H1 Hardware:H2 Supply:S2", mHeard.Last());
    mServer.Clear(ErrorType.Hardware, new OptionalString());
    await Done();
    Assert.Equal("errors: Supply:S2", mHeard.Last());
  }

  [Fact]
  public async Task Actions() {
    await Start(true);
    Action("AddInternalTrigger", "5", "7");
    Action("RemoveInternalTrigger", "5");
    Action("SomethingElse", "1");
    await Done();
    // Adding 5 and 7 reports both locations, removing 5 leaves 7, and an unknown action name still
    // gets Ready(true) with no location list.
    Assert.Equal(new[] { "locations: 5,7", "ready: True", "locations: 7", "ready: True", "ready: True" }, mHeard);
  }

  [Fact]
  public async Task ActionsStoppedByFatal() {
    await Start(true);
    Action("AddInternalTrigger", "7");
    Action("AddInternalTrigger", "x");
    Action("AddInternalTrigger", "7");
    Action("RemoveInternalTrigger", "5");
    await Done();
    // After the action with "x", which is not a number, nothing more is heard: it gives no Ready,
    // and the two later actions give neither locations nor Ready.
    Assert.Equal(new[] { "locations: 7", "ready: True" }, mHeard);
  }
}

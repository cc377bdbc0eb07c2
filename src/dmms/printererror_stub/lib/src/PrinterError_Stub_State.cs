/*
 * Keeps the stub's errors, error locations and internal triggers in an Inner object wrapped by the
 * active object, and pushes changes to subscribed clients. Each mutator updates Inner and then
 * calls a notify method, which does nothing until Prepared is set. Clients see locations and
 * triggers merged into one list. DoAction handles actions that add or remove triggers and
 * acknowledges every action through its monitor.
 */
using Ixvera.IFace.Dmmi;
using Ixvera.Proglibs.AO;
using Ixvera.Proglibs.Dus;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixvera.Dvcprx.Dmms.PrinterError
{
  internal class State
  {
    internal class Inner
    {
      internal bool Prepared;
        
      internal List<IErrorClient> Clients = new List<IErrorClient>();
      internal List<Error> Errors = new List<Error>();

      /// <summary>
      /// Locations is replaced as a whole by SetErrorLocations, while Triggers is changed one code
      /// at a time by DoAction.
      /// </summary>
      internal List<int> Locations = new List<int>();
      internal List<int> Triggers = new List<int>();
    }

    private IActiveObject mActiveObject;

    internal IInner<Inner> InnerData;

    internal State(IActiveObject activeObject) {
      mActiveObject = activeObject;
      InnerData = mActiveObject.CreateInner(new Inner());
    }

    public void AddError(Error error) {
      Inner data = InnerData.Value;
      // Errors stay unique by Code: adding the same code twice leaves one entry, the newer one, at
      // the end of the list.
      data.Errors.RemoveAll(e => e.Code == error.Code);
      data.Errors.Add(error);
      Notify_ErrorListChanged();
    }

    internal void RemoveError(ErrorType type, string code = null) {
      // A null code removes every error of the given type, and the notification is sent even when
      // nothing matched.
      InnerData.Value.Errors.RemoveAll(e => e.Type == type && (code == null || e.Code == code));
      Notify_ErrorListChanged();
    }

    internal void Notify_ErrorListChanged() {
      Inner data = InnerData.Value;

      if (data.Prepared) {
        data.Clients.ForEach(c => c.ErrorListChanged(data.Errors));
      }
    }

    internal void SetErrorLocations(List<int> locations) {
      Dus.Trace2(string.Join(",", locations.ToArray()));
      Inner data = InnerData.Value;

      // save data
      data.Locations = locations;

      // An empty list clears Hardware and Supply errors and notifies only if some existed, while
      // the location notification below is always sent.
      if (0 == locations.Count) {
        // clear errors caused by released error location overruled by triggers
        if (data.Errors.Exists(e => e.Type == ErrorType.Hardware || e.Type == ErrorType.Supply)) {
          data.Errors.RemoveAll(e => e.Type == ErrorType.Hardware || e.Type == ErrorType.Supply);
          Notify_ErrorListChanged();
        }
      }

      Notify_ErrorLocationListChanged();
    }

    internal void Notify_ErrorLocationListChanged() {
      Inner data = InnerData.Value;

      if (data.Prepared) {
        // Each client gets a newly built list with locations first and then triggers, so locations
        // [3,5] and triggers [9] give [3,5,9].
        data.Clients.ForEach(c => c.ErrorLocationListChanged(data.Locations.Concat(data.Triggers).ToList()));
      }
    }

    internal void DoAction(IErrorActionMonitor monitor, string name, List<KeyValuePair> data) {
      Inner stateData = InnerData.Value;

      // The name is matched case-insensitively on its ending; any other action is acknowledged as
      // successful without changing anything.
      if (name.ToLower().EndsWith("internaltrigger")) {
        try {
          // All values are converted before any trigger changes, so a bad value leaves Triggers
          // untouched.
          List<int> codes = data.Select(kvp => Convert.ToInt32(kvp.Value)).ToList();

          if (name.ToLower().StartsWith("add")) {
            codes.ForEach(code => {
              Dus.Assert(!stateData.Triggers.Contains(code), string.Format("Trigger already set {0}", code));
              stateData.Triggers.Add(code);
            });
          }
          else {
            codes.ForEach(code => {
              // Any name not starting with "add" reaches this branch and is asserted to start with
              // "remove".
              Dus.Assert(name.ToLower().StartsWith("remove"), "");
              Dus.Assert(stateData.Triggers.Contains(code), string.Format("Trigger not set {0}", code));
              stateData.Triggers.Remove(code);
            });
          }
        } catch (OverflowException) {
          Dus.Fatal("Too large code sent by LUI!");
        } catch (FormatException) {
          Dus.Fatal("Badly formatted integer sent by LUI!");
        }

        Notify_ErrorLocationListChanged();
        monitor.Ready(true, new List<KeyValuePair>());
      }
      else {
        monitor.Ready(true, new List<KeyValuePair>());
      }
    }
  }
}

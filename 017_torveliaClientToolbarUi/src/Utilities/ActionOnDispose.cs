/*
 * Wraps an action so that disposing runs it, for example at the end of a using block.
 */
using System;

namespace torvelia.Client.ToolbarUi.Utilities {

  public class ActionOnDispose : IDisposable {
    private Action disposeAction;

    public ActionOnDispose(Action a) {
      disposeAction = a;
    }

    public void Dispose() {
      disposeAction?.Invoke();
      // Clearing the field turns later Dispose calls into no-ops.
      disposeAction = null;
    }
  }
}

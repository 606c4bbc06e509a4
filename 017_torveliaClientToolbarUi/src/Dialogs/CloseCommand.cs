/*
 * A command that, when executed, raises a close request carrying the nullable result fixed at
 * construction.
 */
using torvelia.Client.ToolbarUi.Dialogs;
using galvadex.client.OL.OutlookToolbar.Wpf;

namespace torvelia.Client.ToolbarUi.Dialogs
{
  public class CloseCommand : BasicCommand {
    public CloseCommand() {
    }
    public CloseCommand(bool? closeResult) {
      this.closeResult = closeResult;
    }
    /// <summary>
    /// Stays null when the parameterless constructor is used.
    /// </summary>
    private bool? closeResult;

    public override void OnExecute(object parameter) {
      RaiseCloseRequested(closeResult);
    }
  }

}

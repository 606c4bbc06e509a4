/*
 * Runs a supplied action when executed. The Obsolete attribute with error set to true makes any
 * reference to this class a compile error.
 */
using galvadex.client.OL.OutlookToolbar.Wpf;
using System;

namespace torvelia.Client.ToolbarUi.Commands
{
    [Obsolete("UGH", true)]
    public class RefreshCommand : BasicCommand 
    {
        Action refreshAction;
        public RefreshCommand(Action refreshAction)
        {
            this.refreshAction = refreshAction;
        }
        public override void OnExecute(object parameter)
        {
            this.refreshAction();
        }
    }
}

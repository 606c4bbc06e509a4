using System;

namespace galvadex.client.OL.OutlookToolbar.Wpf
{
    /// <summary>A command that runs the action it was made with.</summary>
    public class SimpleCommand : ActionCommand
    {
        public SimpleCommand(Action action) : base(action)
        {
        }
    }
}

using System;

namespace galvadex.client.OL.OutlookToolbar.Wpf
{
    /// <summary>A command that runs the action it was made with.</summary>
    public class SimpleCommand : BasicCommand
    {
        private readonly Action action;

        public SimpleCommand(Action action)
        {
            this.action = action;
        }

        public override void OnExecute(object parameter)
        {
            action();
        }
    }
}

/*
 * Shows a fixed title and body in a modal message dialog, owned by the main window and with the
 * cancel button hidden. The text is captured at construction and reused on every execution, and
 * the dialog result is not read.
 */
using torvelia.Client.ToolbarUi.Dialogs.WPF;
using galvadex.client.OL.OutlookToolbar.Wpf;

namespace torvelia.Client.ToolbarUi.Commands
{
    public class DisplayMessageCommand : BasicCommand
    {
        private string title;
        private string body;

        public DisplayMessageCommand(string title, string body)
        {
            this.title = title;
            this.body = body;
        }
        public override void OnExecute(object parameter)
        {
            var message = new Message
            {
                Title = title,
                Body = body,
                IsCancelVisible = false,
            };
            var MsgForm = new MessageForm();
            MsgForm.SetOwnerToMainWindow();
            MsgForm.DataContext = message;
            MsgForm.ShowDialog();
        }
    }
}

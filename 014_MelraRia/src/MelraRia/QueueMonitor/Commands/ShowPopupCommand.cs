/*
 * Command that toggles the app's attachments popup as a custom balloon on the notify icon, opening
 * it on odd-numbered executions and closing it on even-numbered ones.
 */
using galvadex.client.OL.OutlookToolbar.Wpf;
using MelraRia.QueueMonitor.Views;

namespace MelraRia.QueueMonitor.Commands
{
    public class ShowPopupCommand : BasicCommand
    {
        /// <summary>
        /// Flips only when this command runs, so it does not change when the balloon is closed some
        /// other way.
        /// </summary>
        private bool showing;

        public override void OnExecute(object parameter)
        {
            AttachmentsPopup popup = App.CurrentApp.Popup;

            if (!showing)
            {
                // No timeout is passed to ShowCustomBalloon, so the popup stays open until closed.
                App.CurrentApp.NotifyIcon.ShowCustomBalloon(popup, System.Windows.Controls.Primitives.PopupAnimation.Fade, null);
            }
            else
            {
                App.CurrentApp.NotifyIcon.CloseBalloon();
            }

            showing = !showing;
        }
    }
}

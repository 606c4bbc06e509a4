using galvadex.client.OL.OutlookToolbar.Wpf;
using MelraRia.QueueMonitor.Views;

namespace MelraRia.QueueMonitor.Commands
{
    public class ShowPopupCommand : BasicCommand
    {
        /// <summary>
        /// Tracks the visibility this command last set, not the balloon's real state, so an
        /// external close leaves it out of step.
        /// </summary>
        private bool showing;

        public override void OnExecute(object parameter)
        {
            AttachmentsPopup popup = App.CurrentApp.Popup;

            if (!showing)
            {
                // 500 ms is the fade-out timeout passed to ShowCustomBalloon.
                App.CurrentApp.NotifyIcon.ShowCustomBalloon(popup, System.Windows.Controls.Primitives.PopupAnimation.Fade, 500);
            }
            else
            {
                App.CurrentApp.NotifyIcon.HideBalloonTip();
            }

            showing = !showing;
        }
    }
}

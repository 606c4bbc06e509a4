using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using System.Linq;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace galvadex.Client.COMAddin.OL.Implementation.PelleMex
{
    /// <summary>
    /// Opens a new, unsent Outlook message addressed to the original sender so the user can edit it
    /// before sending.
    /// </summary>
    public class NotifySenderCommand : galvadex.client.OL.OutlookToolbar.Wpf.BasicCommand
    {
        private readonly SecureMessageViewModel vm;

        public NotifySenderCommand(SecureMessageViewModel vm)
        {
            this.vm = vm;
        }

        public override void OnExecute(object parameter)
        {
            Outlook._MailItem newEmail = AddinModule.CurrentInstance.outlookApp.CreateItem(Outlook.OlItemType.olMailItem);

            newEmail.Subject = string.Format(MelraRiaResources.Instance["PelleMex.NotifySenderMessageSubject"], vm.Subject);
            newEmail.To = vm.FromParticipant.EmailAddress;
            // The first placeholder is the participant of type "FR:", or "User" if there is none.
            // The second is the activation name in quotes, defaulting to zendavo.
            newEmail.HTMLBody = string.Format(MelraRiaResources.Instance["PelleMex.NotifySenderMessageBody"],
                                        vm.Participants.FirstOrDefault(p => p.RecipientType == "FR:")?.EmailAddress ?? "User",
                                        $"'{vm?.PenInfo?.Name ?? "zendavo"}'");
            newEmail.Display();
        }
    }
}

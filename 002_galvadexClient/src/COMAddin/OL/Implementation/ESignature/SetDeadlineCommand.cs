/*
 * Lets the user set or clear the e-signature deadline of a secure message attachment through a
 * date dialog, then sends the result to the server with a PUT request. The feature is gated by the
 * account's service settings. Confirming the dialog stores the chosen date; any other outcome
 * clears the deadline both on the attachment and on the server.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.client.OL.OutlookToolbar.Wpf;
using MelraRia.ClientLib.Utilities;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Dialogs;
using torvelia.Client.ToolbarUi.Dialogs.WPF;
using torvelia.Client.ToolbarUi.Extensions;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;
using RestSharp;
using ZendaVo.Messaging.API.ServiceModel.Services;
using MelraRia.ClientLib;
using galvadex.Client.COMAddin.OL.Panes;
using torvelia.Client.ToolbarUi.Views.ContentViews.Pages;
namespace galvadex.Client.COMAddin.OL.Implementation.ESignature
{
    public class SetDeadlineCommand : AsyncCommand
    {
        private MailAttachment attachment;
        private SecureMessageViewModel message;

        public SetDeadlineCommand(SecureMessageViewModel message, MailAttachment attachment)
        {
            this.message = message;
            this.attachment = attachment;
        }

        public override async Task OnExecuteAsync(object arg)
        {
            // Requires message.PenInfo and its binding to be set.
            var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(this.message.PenInfo.Binding);
            // A missing setting is treated the same as a disabled one.
            if (message.PenInfo.Binding.ServiceSettings.EnableESignatureDeadline?.Enabled != true)
            {
                Dialogs.ToolbarMessage.ShowOk(MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.ESIGNATURE_DEADLINE.OFF_BODY],
                    MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.ESIGNATURE_DEADLINE.OFF_TITLE]);
                return;
            }
            var dialog = new ExpiryDateForm();

            // From 14:00 today, 30 days are added, the time is cut to midnight, and one calendar
            // month is added, so the default lands about two months ahead at 00:00.
            DateTime defaultDate = DateTime.Now.AddDays(30).Date.AddMonths(1);
            // An existing deadline replaces the computed default.
            if (this.attachment.Deadline != null)
                defaultDate = (DateTime)this.attachment.Deadline;
            ExpiryDateViewModel vm = new ExpiryDateViewModel(defaultDate);

            // The close command is wired to close this dialog, giving the view model a way to end
            // it.
            CloseCommand ccmd = new CloseCommand(true);
            ccmd.CloseRequested += BasicCommand.CreateCloseHandler(dialog);
            vm.CloseCmd = ccmd;
            vm.SetCaption = MelraRiaResources.Instance[ MelraRiaResourceKey.Pellemex.SET_DEADLINE ];
            vm.RemoveCaption = MelraRiaResources.Instance[ MelraRiaResourceKey.Pellemex.REMOVE_DEADLINE ];
            dialog.DataContext = vm;

            // The client is fetched before the dialog opens.
            ZendaVoClient client = await session.GetClient();
            // Only true counts as confirmation; false or null goes to the clearing branch.
            if (dialog.ShowDialog() == true)
            {
                // The local value is set before the request, and the response is not inspected.
                this.attachment.Deadline = vm.GetDateAndTime();
                var resp = await client.ExecuteTaskAsync<SetESignatureDeadlineResponse>(new SetESignatureDeadline
                {
                    AttachmentGuid = this.attachment.AttachmentGuid,
                    ESignatureDeadline = vm.GetDateAndTime()
                }, Method.PUT, CancellationToken.None, null);
            }
            else
            {
                // Dismissing the dialog removes the deadline rather than leaving it unchanged.
                this.attachment.Deadline = null;
                var resp = await client.ExecuteTaskAsync<SetESignatureDeadlineResponse>(new SetESignatureDeadline
                {
                    AttachmentGuid = this.attachment.AttachmentGuid,
                    ESignatureDeadline = null
                }, Method.PUT, CancellationToken.None, null);
            }
        }
    }
}

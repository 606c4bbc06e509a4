/*
 * Asks for send confirmation when a secure message carries e-signature documents. Only included,
 * non-linked documents count. With none, both methods return true without any UI. Otherwise at
 * least one To recipient is required, and those recipients are shown as signers. ConfirmSend uses
 * the dialog host and a confirmation page. ConfirmSendWithMessageBox builds the same prompt as
 * text from resource strings in a Yes/No box.
 */
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.Legacy;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Dialogs.Pages;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;
using torvelia.Client.ToolbarUi.Views.ContentViews.Pages;
using galvadex.client.OL.OutlookToolbar.Wpf;
using Microsoft.Office.Interop.Outlook;
using NLog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using COlUtils = galvadex.Client.COMAddin.OL.COlUtils;
using Path = System.IO.Path;

namespace galvadex.Client.COMAddin.OL.Implementation.Sending
{
    internal static class ESignatureDocumentSending
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// Returns false after an error dialog when no To recipients exist; otherwise awaits the
        /// user's choice on the confirmation page.
        /// </summary>
        public static async Task<bool> ConfirmSend(SecureMessageViewModel message, IContentViewPage dialog, COlUtils.CSmtpRecipients recipientsList)
        {
            var docsToSign = message.ESignatureDocuments.Where(e => e.IsIncluded && !e.IsLinked).ToList();
            if (!docsToSign.Any())
            {
                logger.Debug("No docs to sign found in this message.");
                return true;
            }

            // Only olTo recipients become signers, so a message addressed only through CC or BCC
            // gets the empty-To error.
            var participants = recipientsList.Recipients.Where(r => r.RecipientType == OlMailRecipientType.olTo).Select(r =>
                new PelleMexParticipant {Name = r.Name, EmailAddress = r.Address}).ToList();
            if (!participants.Any())
            {
                // The dialog offers only OK, which hides it; false is returned in every case.
                await dialog.ShowDialog((dvm, hide) =>
                {
                    dvm.Message = MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.ESIGN_EMPTY_TO_FIELD_MESSAGE];
                    dvm.Title = MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.ESIGNATURE_ERROR_TITLE];
                    dvm.AcceptVisibility = Visibility.Visible;
                    dvm.AcceptCaption = MelraRiaResources.Instance[MelraRiaResourceKey.View.OK];
                    dvm.AcceptCommand = new ActionCommand(hide);
                }, message.Token);
                logger.Debug("Need at least one recipient in To");
                return false;
            }

            // The page's Confirm and Cancel commands complete the task source with true or false,
            // and that value is returned. No token can end this wait, unlike the error dialog,
            // which uses message.Token.
            return await dialog.Show<bool>(source =>
            {
                var p = new EsignatureConfirmPage();
                var vm = new ConfirmEsignatureViewModel {Participants = participants, Documents = docsToSign};
                p.DataContext = vm;
                vm.ConfirmCommand = new SimpleCommand(() => source.SetResult(true));
                vm.CancelCommand = new SimpleCommand(() => source.SetResult(false));
                return p;
            }, true, CancellationToken.None);
        }
        
        /// <summary>
        /// Here the empty-To check uses recipientsList.To instead of filtering Recipients by type.
        /// </summary>
        private static bool ConfirmSendWithMessageBox(SecureMessageViewModel message, COlUtils.CSmtpRecipients recipientsList)
        {
            var docsToSign = message.ESignatureDocuments.Where(e => e.IsIncluded && !e.IsLinked).ToList();
            if (!docsToSign.Any())
            {
                logger.Debug("No docs to sign found in this message.");
                return true;
            }

            if (!recipientsList.To.Any())
            {
                COlUtils.Show(MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.ESIGN_EMPTY_TO_FIELD_MESSAGE],
                    MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.ESIGNATURE_ERROR_TITLE], EMail2MsgBoxType.selretecOK);
                logger.Debug("Need at least one recipient in To");
                return false;
            }

            // Same filter as docsToSign, so both lists hold the same documents.
            var validDocsToSign = docsToSign.Where(e => !e.IsLinked && e.IsIncluded).ToList();

            var textBeingSent = MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.ESIGN_CONFIRM_1];
            foreach (var r in recipientsList.Recipients.Where(r => r.RecipientType == OlMailRecipientType.olTo))
            {
                // A recipient whose name is empty or equal to its address is listed as "- addr"
                // rather than "- Name (addr)".
                if (string.IsNullOrEmpty(r.Name) || r.Name == r.Address)
                    textBeingSent += string.Format("\n- {0}", r.Address);
                else
                    textBeingSent += string.Format("\n- {0} ({1})", r.Name, r.Address);
            }

            textBeingSent += string.Format("\n{0}", MelraRiaResources.Instance[MelraRiaResourceKey.ESIGNATURE.ESIGN_CONFIRM_2]);

            // The typed foreach casts each element; only file names, not full paths, are listed.
            foreach (ESignatureAttachmentViewModel e in validDocsToSign)
                textBeingSent += string.Format("\n- {0}", Path.GetFileName(e.FullPath));
            var title = MelraRiaResources.Instance[MelraRiaResourceKey.Notification.ARE_YOU_SURE];
            var result = COlUtils.Show(textBeingSent, title, EMail2MsgBoxType.selretecYesNo);
            // Only Yes confirms; any other result returns false.
            return result == DialogResult.Yes;
        }
    }
}

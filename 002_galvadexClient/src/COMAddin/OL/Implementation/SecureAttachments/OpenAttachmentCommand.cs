/*
 * Opens a secure-message attachment through CUtils.OpenDefaultBrowser. When the command is
 * unavailable, it shows the no-access notice instead. A compose-time attachment whose local file
 * still exists is opened directly. Any other attachment is first downloaded through the inherited
 * DownloadAttachment into a new temporary folder and then opened from there. Errors are logged and
 * not rethrown, so the caller sees a completed task.
 */
using System;
using System.Linq;
using torvelia.Client.ToolbarUi;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using NLog;
using AddinModule = galvadex.Client.COMAddin.OL.AddinModule;
using CUtils = galvadex.Client.COMAddin.OL.Legacy.CUtils;
using CfsHelper = galvadex.Client.COMAddin.OL.Legacy.Utils.CfsHelper;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using System.Threading.Tasks;
using torvelia.Client.ToolbarUi.ViewModels;
using torvelia.Client.ToolbarUi.Views.PelleMexViews.Modules.ReadingMessageAttachments;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using System.IO.Compression;

namespace galvadex.Client.COMAddin.OL.Implementation.SecureAttachments
{
    [ComVisible(false)]
    public class OpenAttachmentCommand : AbstractDownloadAttachmentCommand
    {
        private readonly MailAttachment attachment;
        private readonly SecureMessageViewModel message;
        private Logger logger;

        public OpenAttachmentCommand(SecureMessageViewModel message, MailAttachment attachment)
        {
            logger = LogManager.GetCurrentClassLogger();
            this.attachment = attachment;
            this.message = message;
            // && binds tighter than ||, so this reads as: (not expired and deadline not passed, or
            // the binding's portal user differs from the sender) and not deleted. A deleted
            // attachment is never available, while a non-sender keeps access after expiry.
            IsAvailable = (!message.IsExpired && !attachment.IsDeadlinePassed || message?.Details.Sender != message.Binding?.PortalUser) && !attachment.IsDeleted;
        }

        private MenuInfo GetMenuInfo()
        {
            // Regular attachments are searched first and e-signature documents only when no match
            // is found; the cast lets both lists feed one MailAttachment result.
            var att = message.Attachments.FirstOrDefault(item => item.AttachmentGuid == attachment.AttachmentGuid) ??
                      (MailAttachment)message.ESignatureDocuments.FirstOrDefault(e => e.AttachmentGuid == attachment.AttachmentGuid);
            if (att == null)
            {
                return null;
            }
            var attInfo = att.AttachmentInfo;
            return new MenuInfo
            {
                attachment = att,
                attachmentInfo = attInfo
            };
        }

        public override async Task OnExecuteAsync(object parameter)
        {
            if (!IsAvailable)
            {
                ShowNoAccess(message, attachment);
                return;
            }
            try
            {
                if (attachment.IsCompose && !string.IsNullOrEmpty(attachment.FullPath) && File.Exists(attachment.FullPath))
                {
                    CUtils.OpenDefaultBrowser(attachment.FullPath);
                }
                else
                {
                    // GetFileName strips any directory part from the display name so the file
                    // lands inside the new temp folder; e-signature documents are then forced to a
                    // .pdf extension.
                    var tempPath = Path.Combine(CfsHelper.CreateTempFolder(), Path.GetFileName(attachment.DisplayName));
                    if (attachment.IsEsign)
                    {
                        tempPath = Path.ChangeExtension(tempPath, "pdf");
                    }

                    await DownloadAttachment(message, attachment, tempPath);
                    CUtils.OpenDefaultBrowser(tempPath);
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }
    }
}

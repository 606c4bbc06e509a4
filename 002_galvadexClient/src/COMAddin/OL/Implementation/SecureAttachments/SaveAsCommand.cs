/*
 * Saves a secure-message attachment to a location the user picks. When the command is unavailable,
 * OnExecuteAsync shows the no-access notice. Otherwise it builds a suggested file name and asks
 * for a path through a save dialog. It then passes that path to the inherited DownloadAttachment
 * with the download type and a PDF flag. Cancelling the dialog ends the command without
 * downloading, and any exception is logged rather than rethrown.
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
    public class SaveAsCommand : AbstractDownloadAttachmentCommand
    {
        private readonly MailAttachment attachment;
        private readonly SecureMessageViewModel message;
        private string DownloadName;
        private Func<string> appendToFileName;
        private Logger logger;
        /// <summary>
        /// Declared with new, this field hides a downloadType member of the base class; the
        /// constructor sets this field, and this class reads only this one.
        /// </summary>
        private new AttachmentDownloadType downloadType;


        public SaveAsCommand(SecureMessageViewModel message, MailAttachment attachment, AttachmentDownloadType downloadType = AttachmentDownloadType.Attachment, Func<string> appendToFileName = null)
        {
            logger = LogManager.GetCurrentClassLogger();
            this.appendToFileName = appendToFileName;
            this.attachment = attachment;
            this.message = message;
            this.downloadType = downloadType;
            // Same precedence as the open command: not expired and deadline not passed, or the
            // binding's portal user differs from the sender. Unlike opening, this check ignores
            // whether the attachment is deleted.
            this.IsAvailable = (!message.IsExpired && !attachment.IsDeadlinePassed || message?.Details.Sender != message.Binding?.PortalUser);
        }

        private MenuInfo GetMenuInfo()
        {
            var att = message.Attachments.FirstOrDefault(item => item.AttachmentGuid == attachment.AttachmentGuid) ??
                      (MailAttachment) message.ESignatureDocuments.FirstOrDefault(e => e.AttachmentGuid == attachment.AttachmentGuid) ;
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
                string downloadName = attachment.DisplayName;
                // Only when Format is exactly ".PDF" and the type is Attachment is the name given
                // a .pdf extension; the same condition sets fileTypeIsPdf on the download call
                // below.
                if (downloadType == AttachmentDownloadType.Attachment && attachment.Format == ".PDF")
                {
                    downloadName = Path.ChangeExtension(downloadName, "pdf");
                }

                // The suffix goes before the extension: with "report.docx" and a suffix of
                // "_signed", the name becomes "report_signed.docx". A name without an extension
                // simply gets the suffix appended.
                if (appendToFileName != null)
                {
                    var ext = Path.GetExtension(downloadName);
                    if (string.IsNullOrEmpty(ext))
                    {
                        downloadName = string.Format("{0}{1}", downloadName, appendToFileName());
                    }
                    else
                    {
                        downloadName = string.Format("{0}{1}{2}", Path.GetFileNameWithoutExtension(downloadName), appendToFileName(), ext);
                    }
                }

                var mainfo = GetMenuInfo();

                // False means the dialog was not confirmed, so the command returns without
                // downloading anything.
                if (!GetSaveFilePath(attachment, (downloadName ?? DownloadName ?? attachment.DisplayName), out var saveFilePath))
                {
                    return;
                }

                await DownloadAttachment(message, attachment, saveFilePath, downloadType, downloadType == AttachmentDownloadType.Attachment && attachment.Format == ".PDF");
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        private static bool GetSaveFilePath(MailAttachment attachment, string downloadName, out string saveFilePath)
        {
            // ShowDialog returns a nullable bool, and only true counts as a choice; the dialog's
            // FileName then becomes the download target, and saveFilePath is null whenever false
            // is returned.
            var dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.FileName = downloadName;
            dialog.Filter = "All Files (.*)|*.*";
            dialog.Title = "Where would you like to save " + downloadName;

            if (dialog.ShowDialog() == true)
            {
                saveFilePath = dialog.FileName;
                return true;
            }
            else
            {
                saveFilePath = null;
                return false;
            }
        }
    }


}

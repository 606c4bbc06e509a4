using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.ZendaVoRestClient;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.client.OL.OutlookToolbar.Wpf;
using Microsoft.Win32;
using NLog;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Utilities;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    /// <summary>
    /// The Add File command for message compose popup window.
    /// </summary>
    public class AddSecureFileCommand : AsyncCommand
    {
        /// <summary>
        /// Logger.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The message.
        /// </summary>
        private SecureMessageViewModel message;

        /// <summary>
        /// Disables the default send/reply/etc. This was moved to prevent issues with Outlook recreating the inspector/window when the e-signature button was clicked while composing a message.
        /// </summary>
        private IDisposable lockSend;

        /// <summary>
        /// Base constructor
        /// </summary>
        /// <param name="message">The message model for a (reply/new/etc.) message compose window.</param>
        public AddSecureFileCommand(SecureMessageViewModel message) : base()
        {
            this.message = message;
            // A second execution while the first still holds the send lock is refused, so only one
            // add-file operation runs per command at a time and the lock is taken exactly once
            // before OnExecuteAsync.
            BeforeExecuteFunc = () =>
            {
                if (lockSend != null) return false;
                lockSend = message.LockSend();
                return true;
            };
        }

        /// <inheritdoc/>
        public override async Task OnExecuteAsync(object arg)
        {
            try
            {
                // Only attach e-signature docs if one is selected.
                if (!message.MakeSecureWithUi())
                {
                    logger.Info("Cancelling add e-sig doc because no default.");
                    return;
                }

                // A non-null argument of file paths skips the dialog; anything else, including
                // null, opens the picker.
                List<string> fileNames = (arg as IEnumerable<string>)?.ToList();
                if (fileNames == null)
                {
                    var openFileDialog = new OpenFileDialog
                    {
                        Multiselect = true,
                        CheckFileExists = true,
                        CheckPathExists = true
                    };
                    bool? response = openFileDialog.ShowDialog();
                    if (response == true)
                    {
                        fileNames = openFileDialog.FileNames.ToList();
                    }
                }

                // Activation is frozen before filtering, so it stays disabled even if the filter
                // removes every path and nothing is uploaded.
                if (fileNames != null && fileNames.Any())
                {
                    // Pretend like the file is already loaded to disable send button.
                    await AddinModule.CurrentInstance.Runner.Run(() => 
                    { 
                        message.CanUserChangeActivation = false;
                    });
                    var onlyFiles = FileUtils.FilterFiles(fileNames).ToList();
                    if (onlyFiles.Any())
                    {
                        await AddAttachments(onlyFiles);
                    }
                }
            }
            catch (FileLoadException fex)
            {
                logger.Error("File was too large to upload.");
                // The resource key is prefixed with an asterisk before lookup, unlike the title
                // key below.
                var filesizeMessage = MelraRiaResources.Instance["*" + MelraRiaResourceKey.Pellemex.ATTACHMENTS_SECURE_EMAIL_DISABLE.MESSAGE];
                ToolbarMessage.ShowMessage(filesizeMessage.Replace("{size}", fex.Message), MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.ATTACHMENTS_SECURE_EMAIL_DISABLE.TITLE], EMail2MsgBoxType.selretecOK);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Error adding file.");
            }
            finally
            {
                // The lock taken in BeforeExecuteFunc is released on every path, including cancel,
                // no selection and errors; clearing the field lets the next execution acquire it
                // again.
                lockSend.Dispose();
                lockSend = null;
            }
        }

        /// <summary>
        /// Adds file paths as attachments to the message. Creates a pending secure attachment as a placeholder while uploading.
        /// </summary>
        /// <param name="fileNames">File names to add as attachments.</param>
        /// <param name="deleteAfterwards">If true, deletes the file after it is uploaded. This was created because it is not possible to attach an OL file and
        /// then delete it. The file is locked until the email is sent.</param>
        /// <returns>The new attachments.</returns>
        public async Task<List<MailAttachment>> AddAttachments(List<string> fileNames, bool deleteAfterwards = false)
        {
            var newAttachments = new List<MailAttachment>();

            // First, check whether the file is too large before uploading. Do the quick check of the sum of all the file sizes.
            var binding = message.Binding ?? message.PenInfo.Binding;
            // The limit is 5368709120 bytes (5 GiB) when large secure files are enabled, otherwise
            // the account's configured limit, falling back to 52428800 bytes (50 MiB) when none is
            // set.
            long maxSize = binding.ServiceSettings.SecureLargeFiles?.Enabled == true ? 5368709120 : binding.ServiceSettings.MaxMessageFileSizeBytes ?? 52428800;
            long currentMessageSize = 0;
            foreach (var attachment in message.Attachments)
            {
                currentMessageSize += attachment.Size;
            }
            foreach (var esig in message.ESignatureDocuments)
            {
                currentMessageSize += esig.Size;
            }
            // The running total includes existing attachments and e-signature documents, so the
            // check fails as soon as any new file pushes it past the limit; no file from the batch
            // is added in that case.
            foreach (var fileName in fileNames)
            {
                var fi = new FileInfo(fileName);
                // FileInfo.Length throws FileNotFoundException for a missing file, which the
                // caller logs as a general error rather than a size error.
                currentMessageSize += fi.Length;
                if (currentMessageSize > maxSize)
                {
                    // What if the user bypasses this UI and sends the email anyway? It will just get rejected. We do not do any checks on the Send button.
                    throw new FileLoadException($"{CUtils.FormatBytes(maxSize)}");
                }
            }

            // Make sure there is still a session for the current binding.
            if (binding == null || AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding) == null)
            {
                // Returning an empty list here means nothing was inserted or uploaded, even though
                // the size check passed.
                return new List<MailAttachment>();
            }
            var settings = binding.ServiceSettings;
            await AddinModule.CurrentInstance.Runner.Run(() =>
            {
                // Iterate over the list of new files to attach to the message.
                for (var i = 0; i < fileNames.Count; i++)
                {
                    var fileName = fileNames[i];
                    var attachedFileInfo = new FileInfo(fileName);
                    // Files that vanished between selection and this point are skipped silently,
                    // so the returned list can be shorter than the input.
                    if (File.Exists(fileName))
                    {
                        MailAttachment attachment = null;
                        // Each placeholder is inserted at index 0, so a batch ends up in reverse
                        // order at the top of the list, newest first.
                        message.Attachments.Insert(0, attachment = new MailAttachment
                        {
                            FullPath = attachedFileInfo.FullName,
                            DisplayName = attachedFileInfo.Name,
                            Size = attachedFileInfo.Length,
                            Format = attachedFileInfo.Extension.ToUpper(),
                            AttachmentStatus = AttachmentStatusEnum.Uploading,
                            IsActive = true,
                            IsIncluded = true,
                            IsLinked = false,
                            IsCompose = true,
                            IsUploaded = false,
                            IsUploading = true,
                            ServiceUrl = settings?.WebAppLink
                        });
                        newAttachments.Add(attachment);
                    }
                }
            });

            // For new messages, pre-create the message before adding attachments.
            await message.WaitForPrecreate();

            // Upload and get an ok/error message back.
            var handler = new Sending.AttachmentHandler(true, 0);

            var client = await message.GetClient();
            if (!message.IsAttachmentsExpanded)
            {
                await AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
                {
                    message.IsAttachmentsExpanded = true;
                });
            }
            // Upload uses message.Binding, not the PenInfo fallback chosen above for the size
            // check, so the two can differ when Binding is null.
            await handler.UploadAttachments(client, message.Binding, message.NewMessageDetails.MessageGuid, newAttachments, null, true, deleteAfterwards);

            return newAttachments;
        }
    }
}

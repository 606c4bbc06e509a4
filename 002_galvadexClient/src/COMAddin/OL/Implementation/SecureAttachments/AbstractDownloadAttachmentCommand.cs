/*
 * Base for commands that download a secure-message attachment to a local file in numbered chunks
 * through the REST client. DownloadAttachment first fetches the attachment's metadata: file size,
 * chunk count and original extension. It then requests chunks starting at 1 and writes each
 * through an EventStream. The stream's BytesWritten event and the loop's own counter drive the
 * attachment's byte count and progress fraction. E-signature attachments have no chunk bound, so
 * their loop runs until the server answers with error code 801. Service errors show a message box,
 * reset the downloading flag and are rethrown. ShowNoAccess picks the e-signature or the generic
 * no-access text.
 */
using System;
using System.Threading.Tasks;
using torvelia.Client.ToolbarUi;
using galvadex.client.OL.OutlookToolbar.Wpf;
using NLog;
using MelraRia.ClientLib;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Services;
using System.IO;
using System.Collections.Generic;
using System.Text;
using torvelia.Client.ToolbarUi.ViewModels;
using ServiceStack;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.Implementation.ZendaVoRestClient;

namespace galvadex.Client.COMAddin.OL.Implementation.SecureAttachments
{
    public abstract class AbstractDownloadAttachmentCommand : AsyncCommand
    {
        public abstract override Task OnExecuteAsync(object parameter);
        private NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Downloads the attachment asynchronously.
        /// </summary>
        /// <param name="attachment">The attatchment.</param>
        /// <param name="outpath">The outpath for the file.</param>
        /// <param name="downloadType">Type of the download.</param>
        protected async Task DownloadAttachment(SecureMessageViewModel message, MailAttachment attachment, string outpath, AttachmentDownloadType downloadType = AttachmentDownloadType.Full, bool fileTypeIsPdf = false)
        {
            try
            {
                // The client comes from the message itself or from the session bound to it. The
                // metadata request's headers come from UnlockPasswordIfNeeded and may carry the
                // message's unique password.
                ZendaVoClient client = await message.GetClient();
                // This first request returns the metadata used below: FileSize for progress,
                // ChunkCount for the loop bound, and OriginalFileExtension.
                var download = await client.ExecuteTaskAsync(new GetAttachment()
                {
                    AttachmentGuid = attachment.AttachmentGuid
                }, RestSharp.Method.GET, System.Threading.CancellationToken.None, this.UnlockPasswordIfNeeded(message));

                long downloaded = 0;
                // FileMode.Create truncates any existing file at outpath, so a repeated download
                // overwrites the file instead of appending to it.
                using (var fs = new FileStream(outpath, FileMode.Create))
                {
                    // Writes go through EventStream so that each write raises BytesWritten, which
                    // updates the attachment's visible byte count while chunks arrive.
                    using (EventStream es = new EventStream(fs))
                    {
                        using (BinaryWriter wr = new BinaryWriter(es))
                        {
                            //start downloading the file
                            attachment.IsDownloading = true;
                            int offset = 0;
                            var getAttResp = download.Response;

                            // BytesDownloaded is clamped to the reported FileSize. For example,
                            // with FileSize 1000 and an event reporting 1200 bytes written, the
                            // attachment shows 1000.
                            es.BytesWritten += (s, e) =>
                            {
                                downloaded = e.BytesWritten;
                                if (downloaded > getAttResp.FileSize)
                                    attachment.BytesDownloaded = getAttResp.FileSize;
                                else
                                    attachment.BytesDownloaded = downloaded;
                            };


                            // Both extensions are lowercased and given a leading dot, so "PDF"
                            // becomes ".pdf" and ".Doc" becomes ".doc".
                            string convertedformat = getAttResp.OriginalFileExtension.ToLower();
                            string fileFormat = Path.GetExtension(outpath).ToLower();

                            convertedformat = convertedformat.StartsWith(".") ? convertedformat : $".{convertedformat}";
                            fileFormat = fileFormat.StartsWith(".") ? fileFormat : $".{fileFormat}";
                            int chunkCount = getAttResp.ChunkCount;

                            // Chunk numbers start at 1. For an e-signature the bound is
                            // int.MaxValue, so only the 801 break below ends the loop. Otherwise
                            // the loop stops after ChunkCount requests; for example, a ChunkCount
                            // of 4 means requests 1 through 4.
                            for (int i = 1; i <= (attachment.IsEsign ? int.MaxValue : chunkCount); i++)
                            {
                                //download all the file in chunks
                                byte[] bytes;
                                {
                                    try
                                    {
                                        // A PDF request adds DownloadFileType set to Pdf to the
                                        // chunk query; otherwise that field is left unset.
                                        // DownloadType is sent in both cases.
                                        if (fileTypeIsPdf)
                                        {
                                            bytes = await client.ExecuteTaskAsyncRaw(new DownloadAttachmentChunk
                                            {
                                                AttachmentGuid = attachment.AttachmentGuid,
                                                ChunkNumber = i,
                                                DownloadFileType = AttachmentDownloadFileType.Pdf.ToString(),
                                                DownloadType = downloadType.ToString()
                                            }, RestSharp.Method.GET, System.Threading.CancellationToken.None);
                                        }
                                        else
                                        {
                                            bytes = await client.ExecuteTaskAsyncRaw(new DownloadAttachmentChunk
                                            {
                                                AttachmentGuid = attachment.AttachmentGuid,
                                                ChunkNumber = i,
                                                DownloadType = downloadType.ToString()
                                            }, RestSharp.Method.GET, System.Threading.CancellationToken.None);
                                        }
                                    }
                                    catch (MelraRia.ClientLib.ZendaVoServicesException ex)
                                    {
                                        // This is possibly the last "chunk" of a document. 
                                        // 801-not found is caught to detect when we reach the end of an esign. 
                                        // During download we don't get any trailing information about pages a doc has or size.
                                        if (ex.Response.ErrorCode == "801" && attachment.IsEsign)
                                        {
                                            logger.Info("Reached last chunk.");
                                            attachment.DownloadProgress.Progress = 1;
                                            break; //break out the while loop
                                        }
                                        // Any other service error, or an 801 on an attachment that
                                        // is not an e-signature, leaves the loop here and reaches
                                        // the outer catch.
                                        throw;
                                    }
                                }

                                //append to the file
                                offset += bytes.Length;
                                wr.Write(bytes);
                                downloaded += bytes.Length;
                                // Once the counted bytes pass FileSize, progress switches to
                                // chunks done over ChunkCount. With FileSize 1000, ChunkCount 4
                                // and 1200 bytes counted after chunk 3, progress is 0.75 rather
                                // than 1.2. Otherwise it is bytes over FileSize, so 500 of 1000
                                // gives 0.5.
                                if (downloaded > getAttResp.FileSize)
                                {
                                    attachment.DownloadProgress.Progress = Convert.ToDouble(i)/Convert.ToDouble(getAttResp.ChunkCount);
                                }
                                else
                                {
                                    attachment.DownloadProgress.Progress = Convert.ToDouble(downloaded)/Convert.ToDouble(getAttResp.FileSize);
                                }
                            }
                            // The completed flag and final path are set only after the loop has
                            // written every chunk, while the file is still open inside the using
                            // blocks.
                            attachment.IsDownloaded = true;
                            attachment.FullPath = outpath;
                            // IsDownloading is cleared on a background task after a three-second
                            // pause, so the downloading state stays visible briefly after
                            // completion. The method does not wait for this task.
                            Task.Factory.StartNew(() =>
                            {
                                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(3));
                                attachment.IsDownloading = false;
                            });
                        }
                    }
                }
            }
            catch (MelraRia.ClientLib.ZendaVoServicesException ex)
            {
                // Only ZendaVoServicesException is handled here: the user sees its message, the
                // downloading flag is reset, and the exception is rethrown. Other exception types
                // propagate without the message or the flag reset.
                ToolbarMessage.ShowMessage(ex.Message, "Error", EMail2MsgBoxType.selretecOK);
                attachment.IsDownloading = false;
                throw;
            }
        }

        /// <summary>
        /// Yields the unlock password header if the message has a unique password.
        /// </summary>
        /// <returns>the headers to send with the request</returns>
        private IEnumerable<Tuple<string, string>> UnlockPasswordIfNeeded(SecureMessageViewModel message)
        {
            // The password is UTF-8 encoded, then Base64 encoded, into the x-sm-password header.
            // Without a unique password the sequence is empty and no header is added. The check
            // runs only when the caller enumerates the sequence.
            if (!string.IsNullOrEmpty(message.Options.FYEOUniquePassword))
            {
                yield return Tuple.Create<string, string>("x-sm-password", Convert.ToBase64String(Encoding.UTF8.GetBytes(message.Options.FYEOUniquePassword)));
            }
        }

        public static void ShowNoAccess(SecureMessageViewModel message, MailAttachment attachment)
        {
            // ESignatureAttachmentViewModel attachments get the e-signature text and title; every
            // other attachment gets the generic attachment text and title.
            if (attachment is ESignatureAttachmentViewModel)
            {
                ToolbarMessage.ShowMessage(
                    torvelia.Client.ToolbarUi.Resources.MelraRiaResources.Instance["*" + torvelia.Client.ToolbarUi.Resources.MelraRiaResourceKey.Pellemex.ESIGN_NO_ACCESS],
                    torvelia.Client.ToolbarUi.Resources.MelraRiaResources.Instance[torvelia.Client.ToolbarUi.Resources.MelraRiaResourceKey.Pellemex.ESIGN_NO_ACCESS_TITLE],
                    EMail2MsgBoxType.selretecOK);
            }
            else
            {
                ToolbarMessage.ShowMessage(
                    torvelia.Client.ToolbarUi.Resources.MelraRiaResources.Instance["*" + torvelia.Client.ToolbarUi.Resources.MelraRiaResourceKey.Pellemex.ATTACHMENT_NO_ACCESS],
                    torvelia.Client.ToolbarUi.Resources.MelraRiaResources.Instance[torvelia.Client.ToolbarUi.Resources.MelraRiaResourceKey.Pellemex.ATTACHMENT_NO_ACCESS_TITLE],
                    EMail2MsgBoxType.selretecOK);
            }
        }
    }

    /// <summary>
    /// Progress notification whose state is chosen by the constructor used: a completed download
    /// with its output path, a byte count, or an error. Properties belonging to the other states
    /// keep their default values.
    /// </summary>
    public class AttachmentDownloadProgressEventArgs : EventArgs
    {
        public long BytesDownloaded { get; private set; }
        public bool IsComplete { get; private set; }
        public string OutputPath { get; private set; }
        public Exception Error { get; private set; }

        internal AttachmentDownloadProgressEventArgs(string fullOutputPath)
        {
            IsComplete = true;
            OutputPath = fullOutputPath;
        }

        internal AttachmentDownloadProgressEventArgs(long bytesDownloaded)
        {
            BytesDownloaded = bytesDownloaded;
        }

        internal AttachmentDownloadProgressEventArgs(Exception err)
        {
            Error = err;
        }
    }
}

/*
 * Downloads a stored attachment from the messaging service to a local file one chunk at a time and
 * reports progress through the Progress event. DownloadAttachment first fetches the attachment's
 * metadata, optionally with a password header, and takes FileSize and ChunkCount from it. It then
 * requests numbered chunks and appends each one to the output file through a BinaryWriter layered
 * over an EventStream. Progress events carry a byte count capped at FileSize, then the output path
 * on success, or the service exception before it is rethrown. UnlockPasswordIfNeeded builds the
 * same password header from a message's options.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading.Tasks;
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using ZendaVo.Messaging.API.ServiceModel.Services;
using NLog;
using RestSharp;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using MelraRia.ClientLib.Attachments.Queue;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using AddinExpress.MSO;
using MelraRia.ClientLib;
using ServiceStack;

namespace galvadex.Client.COMAddin.OL.Implementation.SecureAttachments
{
    public class AttachmentRetriever
    {
        /// <summary>
        /// The output file is opened with FileMode.Create before any chunk arrives, so an existing
        /// file at outpath is overwritten. fileTypeIsPdf adds a PDF download file type to every
        /// chunk request, and isEsig replaces the metadata chunk count with reading until the
        /// service signals the end.
        /// </summary>
        public async Task DownloadAttachment(Guid attachmentGuid, ZendaVoClient client, string outpath, AttachmentDownloadType downloadType = AttachmentDownloadType.Attachment, bool fileTypeIsPdf = false, string fyeoPassword = null, bool isEsig = false)
        {
            try
            {
                // An empty header array is the default, so the call below has the same shape with
                // or without a password. Only null is checked, so an empty-string password still
                // produces a header.
                var headers = new Tuple<string, string>[0];
                if (fyeoPassword != null)
                {
                    headers = new[]
                    {
                        Tuple.Create("x-sm-password",
                            Convert.ToBase64String(Encoding.UTF8.GetBytes(fyeoPassword)))
                    };
                }

                var getAttResult = await client.ExecuteTaskAsync(new GetAttachment()
                {
                    AttachmentGuid = attachmentGuid,
                }, System.Threading.CancellationToken.None, headers: headers);
                
                var downloaded = (long)0;

                using (var f = new FileStream(outpath, FileMode.Create))
                {
                    using (var es = new EventStream(f))
                    {
                        using (var wr = new BinaryWriter(es))
                        {
                            var offset = 0;

                            var getAttResp = getAttResult.Response;
                            // Each write through the EventStream raises a count in e.BytesWritten,
                            // which the handler stores in downloaded and clamps to FileSize before
                            // raising Progress; for example, a count of 5000 against a FileSize of
                            // 4096 is reported as 4096.
                            es.BytesWritten += (s, e) =>
                            {
                                downloaded = e.BytesWritten;
                                if (downloaded > getAttResp.FileSize)
                                {
                                    this.Progress.RaiseEvent(this, new AttachmentDownloadProgressEventArgs(getAttResp.FileSize));
                                }
                                else
                                {
                                    this.Progress.RaiseEvent(this, new AttachmentDownloadProgressEventArgs(downloaded));
                                }
                            };

                            var currentExt = getAttResp.OriginalFileExtension.ToLower();
                            var ext = Path.GetExtension(outpath).ToLower();

                            currentExt = currentExt.StartsWith(".") ? currentExt : "." + currentExt;
                            ext = ext.StartsWith(".") ? ext : "." + ext;

                            var chunkCount = getAttResp.ChunkCount;
                            // Chunk numbers are 1-based: with ChunkCount 3 the loop requests
                            // chunks 1, 2 and 3. For e-signature documents the bound is
                            // int.MaxValue, so the loop ends only through the service error
                            // handled below or an exception.
                            for (int i = 1; i <= (isEsig ? int.MaxValue : chunkCount); i++)
                            {
                                byte[] bytes;
                                try
                                {
                                    if (fileTypeIsPdf)
                                    {
                                        bytes = await client.ExecuteTaskAsyncRaw(new DownloadAttachmentChunk()
                                        {
                                            AttachmentGuid = attachmentGuid,
                                            ChunkNumber = i,
                                            DownloadFileType = AttachmentDownloadFileType.Pdf.ToString(),
                                            DownloadType = downloadType.ToString(),
                                        }, RestSharp.Method.GET, System.Threading.CancellationToken.None);
                                    }
                                    else
                                    {
                                        bytes = await client.ExecuteTaskAsyncRaw(new DownloadAttachmentChunk()
                                        {
                                            AttachmentGuid = attachmentGuid,
                                            ChunkNumber = i,
                                            DownloadType = downloadType.ToString(),
                                        }, RestSharp.Method.GET, System.Threading.CancellationToken.None);
                                    }
                                }
                                catch (ZendaVoServicesException e)
                                {
                                    // This error counts as the end of data only in e-signature
                                    // mode. There, progress is forced to FileSize and the loop
                                    // exits without writing for this iteration; in any other mode
                                    // the error propagates to the outer handler.
                                    if (e.Response.ErrorCode == "801" && isEsig)//No more chunks
                                    {
                                        logger.Info("Reached last chunk.");
                                        this.Progress.RaiseEvent(this, new AttachmentDownloadProgressEventArgs(getAttResp.FileSize));
                                        break;
                                    }
                                    else
                                    {
                                        throw;
                                    }
                                }

                                offset += bytes.Length;

                                wr.Write(bytes);

                                downloaded += bytes.Length;
                                Progress.RaiseEvent(this, new AttachmentDownloadProgressEventArgs(Math.Min(downloaded, getAttResp.FileSize)));
                            }
                            // The path-carrying event marks completion and is raised only after
                            // the loop finishes, while the file is still open inside the using
                            // blocks.
                            Progress.RaiseEvent(this, new AttachmentDownloadProgressEventArgs(outpath));
                        }
                    }
                }
            }
            catch (ZendaVoServicesException e)
            {
                // Only service exceptions produce this failure event before being rethrown; other
                // exception types reach the caller without it.
                Progress.RaiseEvent(this, new AttachmentDownloadProgressEventArgs(e));
                throw;
            }
        }

        private NLog.Logger logger = LogManager.GetCurrentClassLogger();
        public event EventHandler<AttachmentDownloadProgressEventArgs> Progress;

        /// <summary>
        /// For attachment requests in a secure message where the sender unlocks the password in .FYEOUniquePassword, 
        /// this builds a password x-sm-password header to do the decryption.
        /// </summary>
        internal static IEnumerable<Tuple<string, string>> UnlockPasswordIfNeeded(SecureMessageViewModel message)
        {
            // A null or empty password yields an empty sequence, so the result can be passed
            // straight through as headers.
            if (!string.IsNullOrEmpty(message.Options.FYEOUniquePassword))
            {
                yield return Tuple.Create("x-sm-password",
                                Convert.ToBase64String(Encoding.UTF8.GetBytes(message.Options.FYEOUniquePassword)));
            }
        }
    }
}

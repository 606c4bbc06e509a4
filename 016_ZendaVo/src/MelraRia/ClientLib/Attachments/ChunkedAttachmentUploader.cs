using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using RestSharp;
using ServiceStack;
using MelraRia.ClientLib.Models;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Services;

namespace MelraRia.ClientLib.Attachments
{
    /// <summary>
    /// Progress of one attachment's upload: Position bytes of it are on the server.
    /// </summary>
    public class AttachmentUploadProgress : EventArgs
    {
        public MelraRiaAttachment Attachment { get; private set; }

        public long Position { get; private set; }

        public AttachmentUploadProgress(MelraRiaAttachment attachment, long position)
        {
            Attachment = attachment;
            Position = position;
        }
    }

    /// <summary>
    /// Uploads files to a message in chunks. The attachments are first pre-created on the server
    /// (PreCreateAttachments), which gives each its guid and the chunks to send; each chunk is then
    /// posted (UploadAttachmentChunk) with its bytes as the "upload" file. An e-signature document's
    /// type (UpdateAttachment) and deadline (SetESignatureDeadline) are sent after its pre-create.
    /// StartChunk lets an interrupted upload go on from the chunk where it stopped.
    /// </summary>
    public class ChunkedAttachmentUploader
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public event EventHandler<AttachmentUploadProgress> UploadStart;

        public event EventHandler<AttachmentUploadProgress> UploadProgress;

        /// <summary>
        /// With preCreateOnly the attachments are only pre-created (their guid and placeholder set,
        /// PreCreateAction run), and the bytes are left for the queue monitor to send.
        /// </summary>
        public async Task Upload(ZendaVoClient client, Guid messageGuid, List<MelraRiaAttachment> attachments, CancellationToken token, bool preCreateOnly = false)
        {
            await PreCreate(client, messageGuid, attachments, token);
            if (preCreateOnly)
                return;

            foreach (var attachment in attachments)
                await UploadChunks(client, attachment, token);
        }

        private async Task PreCreate(ZendaVoClient client, Guid messageGuid, List<MelraRiaAttachment> attachments, CancellationToken token)
        {
            var missing = attachments.Where(a => a.Placeholder == null).ToList();
            if (!missing.Any())
                return;

            var request = new PreCreateAttachments { MessageGuid = messageGuid };
            request.AttachmentPlaceholders.AddRange(missing.Select(a => new PreCreateAttachmentPlaceholder
            {
                FileName = a.FileName,
                TotalBytesLength = a.FileLength
            }));

            var result = await client.ExecuteTaskAsync(request, Method.POST, token, bypassCache: true, cacheResult: false);
            var placeholders = result?.Response?.AttachmentPlaceholders;
            if (placeholders == null || placeholders.Count != missing.Count)
                throw new InvalidOperationException($"Pre-create of {missing.Count} attachment(s) for message {messageGuid} gave {placeholders?.Count ?? 0} placeholder(s).");

            // The server answers in the order asked.
            for (var i = 0; i < missing.Count; i++)
            {
                missing[i].Placeholder = placeholders[i];
                missing[i].AttachmentGuid = placeholders[i].AttachmentGuid;
                missing[i].StartChunk = 0;
                missing[i].PreCreateAction?.Invoke(missing[i]);
                if (missing[i].AttachmentType != AttachmentTypeEnum.Attached)
                    await client.ExecuteTaskAsync(new UpdateAttachment { AttachmentGuid = missing[i].AttachmentGuid, Type = missing[i].AttachmentType.ToString() }, Method.PUT, token, bypassCache: true, cacheResult: false);
                if (missing[i].Deadline != null)
                    await client.ExecuteTaskAsync(new SetESignatureDeadline { AttachmentGuid = missing[i].AttachmentGuid, ESignatureDeadline = missing[i].Deadline }, Method.PUT, token, bypassCache: true, cacheResult: false);
            }
        }

        /// <summary>
        /// Sends the chunks from StartChunk on, advancing StartChunk after each one the server took.
        /// </summary>
        public async Task UploadChunks(ZendaVoClient client, MelraRiaAttachment attachment, CancellationToken token)
        {
            var chunks = attachment.Placeholder.Chunks.OrderBy(c => c.ChunkNumber).ToList();
            var position = chunks.Take(attachment.StartChunk).Sum(c => c.BytesSize);
            UploadStart?.Invoke(this, new AttachmentUploadProgress(attachment, position));

            using (var file = new FileStream(attachment.SourceFileFullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                for (var i = attachment.StartChunk; i < chunks.Count; i++)
                {
                    token.ThrowIfCancellationRequested();
                    var chunk = chunks[i];

                    var bytes = new byte[chunk.BytesSize];
                    file.Seek(chunk.ByteStartIndex, SeekOrigin.Begin);
                    var read = 0;
                    while (read < bytes.Length)
                    {
                        var n = file.Read(bytes, read, bytes.Length - read);
                        if (n == 0)
                            throw new EndOfStreamException($"{attachment.SourceFileFullPath} is shorter than its chunk {chunk.ChunkNumber}.");
                        read += n;
                    }

                    logger.Trace("Uploading chunk {0} of {1} ({2} bytes).", chunk.ChunkNumber, attachment.FileName, bytes.Length);
                    var response = await client.ExecuteTaskAsync(
                        new UploadAttachmentChunk { AttachmentGuid = attachment.AttachmentGuid, ChunkNumber = chunk.ChunkNumber },
                        Method.POST, token, new MemoryStream(bytes), attachment.FileName);
                    ZendaVoRestClient.ThrowIfErrors(response?.ResponseStatus, response);

                    position += chunk.BytesSize;
                    attachment.StartChunk = i + 1;
                    UploadProgress?.Invoke(this, new AttachmentUploadProgress(attachment, position));
                }
            }
        }
    }
}

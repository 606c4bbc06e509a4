/*
 * Keeps a process-wide record of attachments whose download workflow is still running. Entries are
 * keyed by the message GUID in "D" format plus the attachment id, and each is dropped when its
 * workflow raises Completed.
 */
using System;
using System.Collections.Concurrent;

namespace galvadex.Client.COMAddin.OL.Implementation.Workflow
{
    public static class ActiveAttachmentDownloads
    {
        private static ConcurrentDictionary<Tuple<string, int>, torvelia.Client.ToolbarUi.MailAttachment> downloadingAttachments =
            new ConcurrentDictionary<Tuple<string, int>, torvelia.Client.ToolbarUi.MailAttachment>();

        public static void Add(torvelia.Client.ToolbarUi.MailAttachment attachment, AttachmentDownloadWorkflow workflow)
        {
            // If the key already exists, TryAdd keeps the stored attachment, but this workflow's
            // completion still removes the key.
            downloadingAttachments.TryAdd(
                new Tuple<string, int>(attachment.MessageGuid.ToString("D"), attachment.Id),
                attachment);

            workflow.Completed += (downloadWorkflow, args) =>
            {
                torvelia.Client.ToolbarUi.MailAttachment _;
                // When the workflow is completed remove it from the in-progress set.
                downloadingAttachments.TryRemove(new Tuple<string, int>(attachment.MessageGuid.ToString("D"), attachment.Id), out _);
            };
        }

        public static bool TryGet(string messageGuid, int attachmentId, out torvelia.Client.ToolbarUi.MailAttachment attachment)
        {
            // messageGuid must use the same "D" format, lowercase with hyphens, because the tuple
            // key compares strings exactly.
            return downloadingAttachments.TryGetValue(new Tuple<string, int>(messageGuid, attachmentId), out attachment);
        }
    }
}

using System;
using System.Linq;
using System.Threading;
using MelraRia.ClientLib.Attachments;
using MelraRia.QueueMonitor.ViewModels;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;

namespace MelraRia.QueueMonitor.Utilities
{
    /// <summary>
    /// Keeps the pop-up's list (App.ViewModel.Files) in step with the uploads: a row appears when an
    /// upload starts and shows its progress; the queue runner removes a cancelled row.
    /// </summary>
    public static class DisplayUpdater
    {
        public static void Run(CancellationToken token)
        {
            EventHandler<AttachmentUploadProgress> handler = (s, p) =>
                App.CurrentApp.Dispatcher.BeginInvoke(new Action(() => Update(p)));

            AttachmentUploader.Progress += handler;
            token.Register(() => AttachmentUploader.Progress -= handler);
        }

        private static void Update(AttachmentUploadProgress progress)
        {
            var files = App.CurrentApp.ViewModel.Files;
            var attachment = progress.Attachment;
            var file = files.FirstOrDefault(f => f.AttachmentGuid == attachment.AttachmentGuid);

            if (file == null)
            {
                file = new UploadingFileViewModel
                {
                    AttachmentGuid = attachment.AttachmentGuid,
                    DisplayName = attachment.FileName,
                    FileSize = attachment.FileLength
                };
                files.Add(file);
            }

            // A row being cancelled keeps its Error status until the runner removes it.
            if (file.AttachmentStatus == AttachmentStatusEnum.Error)
                return;

            file.BytesUploaded = progress.Position;
            file.AttachmentStatus = progress.Position >= attachment.FileLength
                ? AttachmentStatusEnum.Uploaded
                : AttachmentStatusEnum.Uploading;
        }
    }
}

using System;
using torvelia.Client.ToolbarUi;
using MelraRia.QueueMonitor.Commands;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;

namespace MelraRia.QueueMonitor.ViewModels
{
    /// <summary>
    /// One upload in the pop-up. QueueRunner.CancelFile sets AttachmentStatus to Error, which is
    /// what lets the runner drop the row when the cancelled upload stops.
    /// </summary>
    public class UploadingFileViewModel : ViewModelBase
    {
        public UploadingFileViewModel()
        {
            CancelUploadCommand = new CancelUploadCommand(this);
        }

        public Guid AttachmentGuid { get; set; }

        public string DisplayName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public AttachmentStatusEnum AttachmentStatus
        {
            get { return Get(AttachmentStatusEnum.Pending); }
            set { Set(value); }
        }

        public long FileSize
        {
            get { return Get<long>(); }
            set { Set(value); }
        }

        public long BytesUploaded
        {
            get { return Get<long>(); }
            set { Set(value); }
        }

        public CancelUploadCommand CancelUploadCommand { get; private set; }
    }
}

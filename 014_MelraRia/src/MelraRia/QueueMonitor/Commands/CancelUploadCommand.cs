/*
 * Command tied to one file's view model; when executed, it asks the app's queue runner to cancel
 * that file's upload by its attachment GUID.
 */
using galvadex.client.OL.OutlookToolbar.Wpf;
using MelraRia.QueueMonitor.ViewModels;

namespace MelraRia.QueueMonitor.Commands
{
    public class CancelUploadCommand : BasicCommand
    {
        private UploadingFileViewModel file;

        public CancelUploadCommand(UploadingFileViewModel fileVm)
        {
            file = fileVm;
        }

        public override void OnExecute(object parameter)
        {
            App.CurrentApp.Runner.CancelFile(file.AttachmentGuid);
        }
    }
}

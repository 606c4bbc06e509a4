using System.Collections.ObjectModel;
using torvelia.Client.ToolbarUi;
using MelraRia.QueueMonitor.Commands;

namespace MelraRia.QueueMonitor.ViewModels
{
    /// <summary>
    /// The tray icon's model (App.xaml binds the NotifyIcon resource to it): the uploads shown in
    /// the pop-up, and the icon's commands. Files is changed on the UI thread only.
    /// </summary>
    public class NotifyIconViewModel : ViewModelBase
    {
        public NotifyIconViewModel()
        {
            Files = new ObservableCollection<UploadingFileViewModel>();
            ShowPopupCommand = new ShowPopupCommand();
            ExitApplicationCommand = new ExitApplicationCommand();
        }

        public ObservableCollection<UploadingFileViewModel> Files { get; private set; }

        public ShowPopupCommand ShowPopupCommand { get; private set; }

        public ExitApplicationCommand ExitApplicationCommand { get; private set; }
    }
}

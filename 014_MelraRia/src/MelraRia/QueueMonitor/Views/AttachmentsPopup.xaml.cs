using System.Windows.Controls;

namespace MelraRia.QueueMonitor.Views
{
    /// <summary>
    /// The tray icon's balloon listing the uploads (ShowPopupCommand shows and hides it).
    /// </summary>
    public partial class AttachmentsPopup : UserControl
    {
        public AttachmentsPopup()
        {
            InitializeComponent();
        }
    }
}

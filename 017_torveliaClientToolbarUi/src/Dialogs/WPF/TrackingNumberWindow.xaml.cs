using System.Windows;

namespace torvelia.Client.ToolbarUi.Dialogs.WPF
{
    /// <summary>
    /// Shows a sent message's tracking number and QR code (a MessageTrackingNumberViewModel as
    /// DataContext); copy puts the number on the clipboard, close runs the model's CancelCommand.
    /// </summary>
    public partial class TrackingNumberWindow : Window
    {
        public TrackingNumberWindow()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;

namespace galvadex.Client.COMAddin.OL.Dialogs.WPF
{
    /// <summary>
    /// The About dialog (an AboutViewModel as DataContext); its close button runs the model's
    /// CloseCommand, which the caller wires to close the window.
    /// </summary>
    public partial class AboutForm : Window
    {
        public AboutForm()
        {
            InitializeComponent();
        }
    }
}

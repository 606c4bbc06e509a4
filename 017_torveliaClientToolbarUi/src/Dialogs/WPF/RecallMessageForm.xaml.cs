using System.Windows;

namespace torvelia.Client.ToolbarUi.Dialogs.WPF
{
    /// <summary>
    /// Asks for the reason of a recall (a RecallMessageVm as DataContext). Recall ends the dialog
    /// with true, cancel with false.
    /// </summary>
    public partial class RecallMessageForm : Window
    {
        public RecallMessageForm()
        {
            InitializeComponent();
        }

        private void RecallButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}

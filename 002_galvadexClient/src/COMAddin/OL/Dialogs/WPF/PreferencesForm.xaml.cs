using System.Windows;

namespace galvadex.Client.COMAddin.OL.Dialogs.WPF
{
    /// <summary>
    /// The preferences dialog. Preferences is its model (and DataContext); OK ends the dialog
    /// with true so the caller commits the changes, cancel with false.
    /// </summary>
    public partial class PreferencesForm : Window
    {
        public PreferencesForm()
        {
            InitializeComponent();
        }

        public ViewModels.Preferences Preferences
        {
            get { return DataContext as ViewModels.Preferences; }
            set { DataContext = value; }
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}

using System.Windows;

namespace torvelia.Client.ToolbarUi.Dialogs.WPF
{
    /// <summary>
    /// Picks a date and time (an ExpiryDateViewModel as DataContext). The set button runs the
    /// model's CloseCmd, whose close handler ends the dialog with true; the remove button
    /// (cancel) ends it with false.
    /// </summary>
    public partial class ExpiryDateForm : Window
    {
        public ExpiryDateForm()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace torvelia.Client.ToolbarUi.Dialogs.Pages
{
    /// <summary>
    /// Shows the progress of a running job (a ProgressViewModel as DataContext) inside a page
    /// host; its cancel button runs the model's CloseCommand.
    /// </summary>
    public partial class ProgressPage : UserControl
    {
        public ProgressPage()
        {
            InitializeComponent();
        }
    }
}

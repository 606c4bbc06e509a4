using System.Windows;

namespace torvelia.Client.ToolbarUi.Dialogs.WPF
{
    /// <summary>
    /// The report-a-problem dialog (a ReportErrorVm as DataContext). The caller makes the contact
    /// command close it with true; cancel closes it with false.
    /// </summary>
    public partial class ReportErrorForm : Window
    {
        public ReportErrorForm()
        {
            InitializeComponent();
        }
    }
}

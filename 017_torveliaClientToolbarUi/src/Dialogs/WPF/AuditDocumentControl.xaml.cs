using System.Linq;
using System.Windows;
using System.Windows.Controls;
using torvelia.Client.ToolbarUi.ViewModels;

namespace torvelia.Client.ToolbarUi.Dialogs.WPF
{
    /// <summary>
    /// The document audit screen (an AuditDocumentViewModel as DataContext). A dropped file is
    /// audited through the model's AuditFileCommand with its path; the hash-code button switches
    /// to the form for a typed hash and back returns to the file form.
    /// </summary>
    public partial class AuditDocumentControl : UserControl
    {
        public AuditDocumentControl()
        {
            InitializeComponent();
        }

        private AuditDocumentViewModel Vm => DataContext as AuditDocumentViewModel;

        private void DropArea_OnDrop(object sender, DragEventArgs e)
        {
            var path = (e.Data.GetData(DataFormats.FileDrop) as string[])?.FirstOrDefault();
            var command = Vm?.AuditFileCommand;
            if (path != null && command?.CanExecute(path) == true)
            {
                command.Execute(path);
            }
        }

        private void AdvancedButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (Vm != null)
            {
                Vm.FormVisibility = Visibility.Collapsed;
                Vm.AdvancedFormVisibility = Visibility.Visible;
            }
        }

        private void BackButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (Vm != null)
            {
                Vm.AdvancedFormVisibility = Visibility.Collapsed;
                Vm.FormVisibility = Visibility.Visible;
            }
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace torvelia.Client.ToolbarUi.Dialogs.Pages
{
    /// <summary>
    /// Asks for the FYEO password twice (a FyeoConfirmPasswordVm as DataContext). Password boxes
    /// cannot be bound, so they write the model's Password and ConfirmPassword here; the model's
    /// commands check them.
    /// </summary>
    public partial class FyeoPasswordConfirmPage : UserControl
    {
        public FyeoPasswordConfirmPage()
        {
            InitializeComponent();
        }

        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is FyeoConfirmPasswordVm vm)
            {
                vm.Password = PasswordBox.Password;
            }
        }

        private void ConfirmPasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is FyeoConfirmPasswordVm vm)
            {
                vm.ConfirmPassword = ConfirmPasswordBox.Password;
            }
        }
    }
}

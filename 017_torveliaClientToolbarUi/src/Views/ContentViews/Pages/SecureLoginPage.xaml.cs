using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace torvelia.Client.ToolbarUi.Views.ContentViews.Pages
{
    /// <summary>
    /// The sign-in page pushed on a message's pane when its account needs logging in. Its
    /// DataContext is a RegistrationViewModel (made by CreateViewModel); the caller fills it and
    /// sets its RegisterCommand. The password boxes write the model's Password and
    /// ConfirmPassword, and are cleared when the model clears them.
    /// </summary>
    public partial class SecureLoginPage : UserControl
    {
        public SecureLoginPage()
        {
            InitializeComponent();
            DataContextChanged += SecureLoginPage_DataContextChanged;
        }

        /// <summary>Gives the page a new, empty RegistrationViewModel.</summary>
        public void CreateViewModel()
        {
            DataContext = new RegistrationViewModel();
        }

        public RegistrationViewModel GetVm()
        {
            return DataContext as RegistrationViewModel;
        }

        private void SecureLoginPage_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is RegistrationViewModel oldVm)
            {
                oldVm.PropertyChanged -= Vm_PropertyChanged;
            }

            if (e.NewValue is RegistrationViewModel newVm)
            {
                newVm.PropertyChanged += Vm_PropertyChanged;
            }
        }

        private void Vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var vm = GetVm();
            Dispatcher.Invoke(() =>
            {
                if (e.PropertyName == nameof(RegistrationViewModel.Password) && string.IsNullOrEmpty(vm?.Password))
                {
                    PasswordBox.Clear();
                }
                else if (e.PropertyName == nameof(RegistrationViewModel.ConfirmPassword) && string.IsNullOrEmpty(vm?.ConfirmPassword))
                {
                    ConfirmPasswordBox.Clear();
                }
            });
        }

        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            var vm = GetVm();
            if (vm != null && vm.Password != PasswordBox.Password)
            {
                vm.Password = PasswordBox.Password;
            }
        }

        private void ConfirmPasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            var vm = GetVm();
            if (vm != null && vm.ConfirmPassword != ConfirmPasswordBox.Password)
            {
                vm.ConfirmPassword = ConfirmPasswordBox.Password;
            }
        }
    }
}

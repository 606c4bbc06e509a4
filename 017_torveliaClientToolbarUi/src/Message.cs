using System.Windows.Input;

namespace torvelia.Client.ToolbarUi
{
    /// <summary>
    /// A question or notice shown in a message dialog or page: a title, a body and up to three
    /// buttons (confirm, alternate, cancel). The view sets the flag of the button pressed.
    /// </summary>
    public class Message : ViewModelBase
    {
        public string Title { get => Get<string>(); set => Set(value); }

        public string Body { get => Get<string>(); set => Set(value); }

        public string ConfirmButtonText { get => Get<string>(); set => Set(value); }

        public string AlternateButtonText { get => Get<string>(); set => Set(value); }

        public string CancelButtonText { get => Get<string>(); set => Set(value); }

        public string Version { get => Get<string>(); set => Set(value); }

        public bool IsConfirmVisible { get => Get(true); set => Set(value); }

        public bool IsCancelVisible { get => Get(true); set => Set(value); }

        public bool IsAlternateVisible { get => Get(false); set => Set(value); }

        public bool IsConfirmed { get => Get(false); set => Set(value); }

        public bool IsAlternate { get => Get(false); set => Set(value); }

        public bool IsCancelled { get => Get(false); set => Set(value); }

        public ICommand ConfirmCommand { get => Get<ICommand>(); set => Set(value); }

        public ICommand AlternateCommand { get => Get<ICommand>(); set => Set(value); }

        public ICommand CancelCommand { get => Get<ICommand>(); set => Set(value); }
    }
}

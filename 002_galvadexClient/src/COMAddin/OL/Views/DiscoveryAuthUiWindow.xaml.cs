using System.Windows;

namespace galvadex.Client.COMAddin.OL.Views
{
    /// <summary>
    /// A window holding an AuthenticationPage (AuthPage): the caller starts the page at the sign-in
    /// address once the window is loaded and handles its LogInComplete.
    /// </summary>
    public partial class DiscoveryAuthUiWindow : Window
    {
        public DiscoveryAuthUiWindow()
        {
            InitializeComponent();
        }
    }
}

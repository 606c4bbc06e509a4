using System.Windows;
using torvelia.Client.ToolbarUi.Resources;

namespace torvelia.Client.ToolbarUi.Dialogs.WPF
{
    /// <summary>
    /// Asks for a new user's member id (a ChallengeResponseAuthViewModel as DataContext); the
    /// caller makes the model's invite and close commands end the dialog.
    /// </summary>
    public partial class ChallengeResponseAuthForm : Window
    {
        public ChallengeResponseAuthForm()
        {
            InitializeComponent();
            Title = MelraRiaResources.Instance[MelraRiaAddinResourceKey.ChallengeResponseAuth.WindowTitle];
        }
    }
}

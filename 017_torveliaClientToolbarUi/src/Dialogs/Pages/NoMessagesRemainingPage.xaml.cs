using System.Windows.Controls;
using System.Windows.Input;
using torvelia.Client.ToolbarUi.Resources;
using Keys = torvelia.Client.ToolbarUi.Resources.MelraRiaAddinResourceKey.Sending.NoMessagesRemaining;

namespace torvelia.Client.ToolbarUi.Dialogs.Pages
{
    /// <summary>
    /// Tells the sender that the account has no secure messages left; the OK button runs the
    /// command the page was made with.
    /// </summary>
    public partial class NoMessagesRemainingPage : UserControl
    {
        public NoMessagesRemainingPage(ICommand okCommand)
        {
            InitializeComponent();
            TitleText.Text = MelraRiaResources.Instance[Keys.Title];
            MessageText.Text = MelraRiaResources.Instance[Keys.Message];
            OkButton.Content = MelraRiaResources.Instance[Keys.Ok];
            OkButton.Command = okCommand;
        }
    }
}

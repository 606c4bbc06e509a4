using System.Windows.Controls;
using System.Windows.Input;
using torvelia.Client.ToolbarUi.Resources;
using Keys = torvelia.Client.ToolbarUi.Resources.MelraRiaAddinResourceKey.Sending.OutOfInvitations;

namespace torvelia.Client.ToolbarUi.Dialogs.Pages
{
    /// <summary>
    /// Tells the sender that the message goes to more new users than the account has invitations
    /// left; the OK button runs the command the page was made with.
    /// </summary>
    public partial class OutOfInvitationsPage : UserControl
    {
        private int invitesRemaining;
        private int invitesRequested;

        public OutOfInvitationsPage(ICommand okCommand)
        {
            InitializeComponent();
            TitleText.Text = MelraRiaResources.Instance[Keys.Title];
            MessageText.Text = MelraRiaResources.Instance[Keys.Message];
            OkButton.Content = MelraRiaResources.Instance[Keys.Ok];
            OkButton.Command = okCommand;
        }

        public int InvitesRemaining
        {
            get { return invitesRemaining; }
            set
            {
                invitesRemaining = value;
                RemainingText.Text = string.Format(MelraRiaResources.Instance[Keys.InvitesRemaining], value);
            }
        }

        public int InvitesRequested
        {
            get { return invitesRequested; }
            set
            {
                invitesRequested = value;
                RequestedText.Text = string.Format(MelraRiaResources.Instance[Keys.InvitesRequested], value);
            }
        }
    }
}

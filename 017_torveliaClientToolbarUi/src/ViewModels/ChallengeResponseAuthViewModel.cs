using galvadex.client.OL.OutlookToolbar.Wpf;
using torvelia.Client.ToolbarUi.Dialogs;
using torvelia.Client.ToolbarUi.Resources;
using Keys = torvelia.Client.ToolbarUi.Resources.MelraRiaAddinResourceKey.ChallengeResponseAuth;

namespace torvelia.Client.ToolbarUi.ViewModels
{
    /// <summary>
    /// The challenge-response dialog shown when a message goes to a new user: the sender types
    /// the new user's member id twice. Invite closes the dialog with true once both entries are
    /// filled and equal; otherwise Status says what is wrong and the dialog stays open. Close
    /// ends it with false.
    /// </summary>
    public class ChallengeResponseAuthViewModel : ViewModelBase
    {
        public ChallengeResponseAuthViewModel()
        {
            InviteCommand = new InviteMemberCommand(this);
            CloseCommand = new CloseCommand(false);
        }

        /// <summary>The portal's text for the dialog.</summary>
        public string Caption { get { return Get<string>(); } set { Set(value); } }

        public string NewUserEmail { get { return Get<string>(); } set { Set(value); } }

        public string MemberId { get { return Get<string>(); } set { Set(value); } }

        public string MemberIdConfirm { get { return Get<string>(); } set { Set(value); } }

        /// <summary>Why the last invite was refused; null while there is nothing to say.</summary>
        public string Status { get { return Get<string>(); } set { Set(value); } }

        public BasicCommand InviteCommand { get; private set; }

        public BasicCommand CloseCommand { get; private set; }

        /// <summary>
        /// The status text for the entries (null when they can be sent).
        /// </summary>
        private string Validate()
        {
            if (string.IsNullOrWhiteSpace(MemberId))
            {
                return MelraRiaResources.Instance[Keys.StatusCannotBeBlank];
            }

            if (string.IsNullOrWhiteSpace(MemberIdConfirm))
            {
                return MelraRiaResources.Instance[Keys.StatusConfirmationEmpty];
            }

            if (MemberId != MemberIdConfirm)
            {
                return MelraRiaResources.Instance[Keys.StatusDoesNotMatch];
            }

            return null;
        }

        private class InviteMemberCommand : BasicCommand
        {
            private readonly ChallengeResponseAuthViewModel vm;

            public InviteMemberCommand(ChallengeResponseAuthViewModel vm)
            {
                this.vm = vm;
            }

            public override void OnExecute(object parameter)
            {
                vm.Status = vm.Validate();
                if (vm.Status == null)
                {
                    RaiseCloseRequested(true);
                }
            }
        }
    }
}

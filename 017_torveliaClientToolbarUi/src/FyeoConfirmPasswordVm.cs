/*
 * Backs a confirm-password dialog with two password fields, a localized title, message and button
 * caption, and confirm and cancel commands supplied from outside. Each field's setter recomputes
 * IsMatch against the other field. The reactions registered in the constructor clear both error
 * flags and toggle that field's placeholder label whenever the field changes. IsMatch has a
 * private setter, so it changes only through those two setters.
 */
using galvadex.client.OL.OutlookToolbar.Wpf;
using torvelia.Client.ToolbarUi.Resources;
using System.Windows.Input;
using static torvelia.Client.ToolbarUi.Resources.MelraRiaResourceKey.ViewCompose;

namespace torvelia.Client.ToolbarUi
{
    public class FyeoConfirmPasswordVm : ViewModelBase
    {
        public FyeoConfirmPasswordVm()
        {
            // Any edit hides earlier error messages, and the label shows only while the field is
            // null or empty.
            React(() => Password, () =>
            {
                ShowError = false;
                ShowEmptyError = false;
                ShowPasswordLabel = string.IsNullOrEmpty(Password);
            });

            React(() => ConfirmPassword, () =>
            {
                ShowError = false;
                ShowEmptyError = false;
                ShowConfirmLabel = string.IsNullOrEmpty(ConfirmPassword);
            });

            // Designer sample that leaves one field empty and one filled.
            if (ViewModelBase.IsInDesignModeStatic)
            {
                Password = "";
                ConfirmPassword = "Password";
            }
        }

        /// <summary>
        /// Plain auto-property outside the Get/Set store used by every other member, and nothing in
        /// this class writes it.
        /// </summary>
        public string ConfirmedPassword { get; set; }

        public string Password {
            get {
                // Defaults to empty while ConfirmPassword defaults to null, so they do not compare
                // equal: setting Password to empty first gives "" == null, and IsMatch stays false
                // until ConfirmPassword is also set.
                return Get(string.Empty);
            }
            set {
                Set(value);
                IsMatch = (value == ConfirmPassword);
            }
            }
        public bool ShowPasswordLabel {
            get { return Get(true); }
            set { Set(value); }
        }

        public bool ShowConfirmLabel {
            get { return Get(true); }
            set { Set(value); }
        }

        public string ConfirmButtonCaption {
            // Caption, message and title default to localized strings looked up under the FYEO
            // keys, and a setter can replace each of them.
            get { return Get(MelraRiaResources.Instance[FYEO.CONFIRM]); }
            set { Set(value); }
        }

        public string ConfirmationMessage {
            get { return Get(MelraRiaResources.Instance[FYEO.TEXT]); }
            set { Set(value); }
        }

        public string ConfirmationTitle {
            get { return Get(MelraRiaResources.Instance[FYEO.TITLE]); }
            set { Set(value); }
        }

        public string ConfirmPassword {
            get {
                return Get<string>((string)null);
            }
            set {
                Set(value);
                // Mirrors Password's setter so the order of entry does not matter: whichever field
                // is written last decides IsMatch.
                IsMatch = (value == Password);
            }
        }

        public ICommand ConfirmCommand {
            get { return Get<ICommand>((ICommand)null); }
            set { Set(value); }
        }

        public ICommand CancelCommand {
            get {
                return Get<ICommand>((ICommand)null);
            }
            set {
                Set(value);
            }
        }

        public bool IsMatch {
            get { return Get(false); }
            private set { Set(value); }
        }

        public bool ShowError {
            get { return Get(false); }
            set { Set(value); }
        }

        public bool ShowEmptyError {
            get { return Get(false); }
            set { Set(value); }
        }
    }
}

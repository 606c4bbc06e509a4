/*
 * Holds the bindable state of a dialog with up to three buttons: a title, an HTML message, two
 * header visibility flags, and for each of the accept, secondary and tertiary buttons a caption, a
 * visibility, a command and a default-button flag. Every property is stored and read through the
 * inherited Get and Set, so the owner fills in captions and commands after construction. The
 * constructor only decides which buttons start visible, so a caller must set the visibility of
 * each button it means to show.
 */
using torvelia.Client.ToolbarUi.Resources;
using System.Windows;
using System.Windows.Input;

namespace torvelia.Client.ToolbarUi.ViewModels {
    public class DialogViewModel : ViewModelBase {
        public DialogViewModel() {
            // In the designer all three buttons, the user header and sample texts are filled in so
            // the layout can be previewed; no commands are assigned there.
            if(IsInDesignModeStatic) {
                AcceptCaption = "Retry";
                AcceptVisibility = Visibility.Visible;

                SecondaryCaption = "Wait";
                SecondaryVisibility = Visibility.Visible;

                TertiaryCaption = "Stop";
                TertiaryVisibility = Visibility.Visible;

                Title = "Connection Problems";
                Message = "<html><body><p>The connection to the zendavo portal is unstable. Do you want to retry?</p></body></html>";

                UserHeaderVisibility = Visibility.Visible;
            }
            else {
                // At runtime every button starts collapsed even though its getter passes Visible
                // to Get; a button appears only once the caller sets its visibility.
                AcceptVisibility = Visibility.Collapsed;
                SecondaryVisibility = Visibility.Collapsed;
                TertiaryVisibility = Visibility.Collapsed;
            }
        }
        public string Message {
            get { return Get<string>(); }
            set { Set(value); }
        }
        public string Title {
            get { return Get<string>(); }
            set { Set(value); }
        }
        public Visibility ErrorHeaderVisibility {
            get { return Get(Visibility.Collapsed); }
            set { Set(value); }
        }
        public Visibility UserHeaderVisibility {
            get { return Get(Visibility.Collapsed); }
            set { Set(value); }
        }
        public Visibility AcceptVisibility {
            get { return Get(Visibility.Visible); }
            set { Set(value); }
        }
        public Visibility SecondaryVisibility {
            get { return Get(Visibility.Visible); }
            set { Set(value); }
        }
        public Visibility TertiaryVisibility {
            get { return Get(Visibility.Visible); }
            set { Set(value); }
        }
        public ICommand AcceptCommand {
            get { return Get<ICommand>(); }
            set { Set(value); }
        }
        public ICommand SecondaryCommand {
            get { return Get<ICommand>(); }
            set { Set(value); }
        }
        public ICommand TertiaryCommand {
            get { return Get<ICommand>(); }
            set { Set(value); }
        }
        public string AcceptCaption {
            get { return Get<string>(); }
            set { Set(value); }
        }
        public string SecondaryCaption {
            get { return Get<string>(); }
            set { Set(value); }
        }
        public string TertiaryCaption {
            get { return Get<string>(); }
            set { Set(value); }
        }
        /// <summary>
        /// Only the accept flag starts true, so unless changed the accept button is the one marked
        /// as default.
        /// </summary>
        public bool IsAcceptDefault
        {
            get { return Get(true); }
            set { Set(value); }
        }
        public bool IsSecondaryDefault
        {
            get { return Get(false); }
            set { Set(value); }
        }
        public bool IsTertiaryDefault
        {
            get { return Get(false); }
            set { Set(value); }
        }
    }
}

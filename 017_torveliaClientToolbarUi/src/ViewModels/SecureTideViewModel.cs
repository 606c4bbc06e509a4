/*
 * Holds sender, spam and malware check results for a message as a flag and a text each, plus a
 * report-spam command set by its owner; all three flags start false.
 */
using System.Windows.Input;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.Views;

namespace torvelia.Client.ToolbarUi.ViewModels {
    public class SecureTideViewModel : ViewModelBase {
        public bool IsSenderCleared {
            get { return Get(false); }
            set { Set(value); }
        }
        public string SenderText {
            get { return Get<string>(); }
            set { Set(value); }
        }
        public bool IsSpamFree {
            get { return Get(false); }
            set { Set(value); }
        }
        public string SpamText {
            get { return Get<string>(); }
            set { Set(value); }
        }
        public bool IsMalwareFree {
            get { return Get(false); }
            set { Set(value); }
        }
        public string MalwareText {
            get { return Get<string>(); }
            set { Set(value); }
        }
        /// <summary>
        /// Null until assigned, since nothing here creates it.
        /// </summary>
        public ICommand ReportSpamCommand { get; set; }

    }
}

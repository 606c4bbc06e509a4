/*
 * Holds the fields of a support-contact form: title and button text, the user's email and problem
 * description, a system message and a version string. Each is stored through the base Get and Set,
 * with fixed default arguments for the title, the button and the version. The two commands are
 * plain auto-properties that nothing in the class assigns. In design mode the constructor fills
 * sample text so the layout has content.
 */
using System.Linq.Expressions;
using System.Windows.Input;

namespace torvelia.Client.ToolbarUi
{
    public class ReportErrorVm : ViewModelBase
    {
        public ReportErrorVm()
        {
            // Sample values apply only in design mode; otherwise each field starts from the
            // default argument its getter passes to Get.
            if (ViewModelBase.IsInDesignModeStatic)
            {
                this.ReportTitle = "Contact Support";
                this.SystemMessage = "Cannot connect to Messaging Service. Please reboot!";
                this.EmailAddress = "user@mail.example";
                this.ProblemDescription = "The screen went blank as soon as I clicked 'send'.";
            }
        }
        public string ReportTitle
        {
            get { return Get(() => ReportTitle, "Contact Support"); }
            set { Set(value, () => ReportTitle); }
        }
        public string ActionButtonContent
        {
            get { return Get(() => ActionButtonContent, "Contact Support"); }
            set { Set(value, () => ActionButtonContent); }
        } 
        public string EmailAddress
        {
            get { return Get(() => EmailAddress, (string)null); }
            set { Set(value, () => EmailAddress); }
        }

        public string ProblemDescription
        {
            get { return Get(() => ProblemDescription, (string)null); }
            set { Set(value, () => ProblemDescription); }
        }

        public string SystemMessage
        {
            get { return Get(() => SystemMessage, (string)null); }
            set { Set(value, () => SystemMessage); }
        }

        public string Version
        {
            get { return Get(() => Version, "v 5.0 (5012.58392)"); }
            set { Set(value, () => Version); }
        }

        public ICommand ContactSupportCommand { get; set; }
        public ICommand ViewSupportInfoCommand { get; set; }
       
    }
   
}

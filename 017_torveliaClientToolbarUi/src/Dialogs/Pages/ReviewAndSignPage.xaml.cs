using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EO.WebBrowser;
using NLog;
using torvelia.Client.ToolbarUi.Utilities;

namespace torvelia.Client.ToolbarUi.Dialogs.Pages
{
    /// <summary>
    /// Shows the portal's review-and-sign page for a document. Close runs CloseCommand. The
    /// signing itself happens in the portal page, which closes its view when the user has signed
    /// or declined; then the page runs the signed callback (which reloads the document's
    /// signatures) once, and the close button stays the only other way out.
    /// </summary>
    public partial class ReviewAndSignPage : UserControl
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private Func<Task> signed;
        private Func<Task> declined;
        private bool finished;

        public ReviewAndSignPage()
        {
            BrowserUtil.AddLicenseAndInitialize();
            InitializeComponent();
            webControl.WebView.Closed += WebView_Closed;
        }

        public ICommand CloseCommand { get; set; }

        /// <summary>The key of the document's review state (message or portal and attachment).</summary>
        public string StateId { get; private set; }

        /// <summary>
        /// Loads the preview address. isSigned marks a document already signed; signed runs when
        /// the portal page ends the signing (declined when there is no signed callback).
        /// </summary>
        public void Start(string url, string stateId, string title, bool? isSigned, Func<Task> signed, Func<Task> declined = null)
        {
            StateId = stateId;
            this.signed = signed;
            this.declined = declined;
            TitleText.Text = title;
            SignedText.Visibility = isSigned == true ? Visibility.Visible : Visibility.Collapsed;
            webControl.WebView.LoadUrl(url);
        }

        private async void WebView_Closed(object sender, WebViewClosedEventArgs e)
        {
            if (finished)
            {
                return;
            }

            finished = true;
            try
            {
                var callback = signed ?? declined;
                if (callback != null)
                {
                    await callback();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Updating the document after signing failed.");
            }
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (finished)
            {
                return;
            }

            finished = true;
            if (CloseCommand?.CanExecute(null) == true)
            {
                CloseCommand.Execute(null);
            }
        }
    }
}

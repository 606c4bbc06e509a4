using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EO.WebEngine;
using torvelia.Client.ToolbarUi.Utilities;

namespace torvelia.Client.ToolbarUi.Views.ContentViews.Pages
{
    /// <summary>
    /// Opens the portal's e-signature designer for a document in a browser, in the account's own
    /// browser engine (its cookies). Done runs CloseCommand.
    /// </summary>
    public partial class DesignEsignaturePage : UserControl
    {
        public DesignEsignaturePage()
        {
            BrowserUtil.AddLicenseAndInitialize();
            InitializeComponent();
        }

        public ICommand CloseCommand { get; set; }

        /// <summary>
        /// Loads the designer address; engineName names the browser engine (one per account) and
        /// title is shown above the page.
        /// </summary>
        public void Start(string url, string engineName, string title)
        {
            TitleText.Text = title;
            webControl.WebView.Engine = Engine.FromName(engineName, true);
            webControl.WebView.LoadUrl(url);
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (CloseCommand?.CanExecute(null) == true)
            {
                CloseCommand.Execute(null);
            }
        }
    }
}

using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using torvelia.Client.ToolbarUi.Utilities;
using galvadex.client.OL.OutlookToolbar.Wpf;

namespace galvadex.Client.COMAddin.OL.Views
{
    /// <summary>
    /// Shows a page of the portal's web application (single mode, "sm=1") in a browser window.
    /// Show opens one window per name and, when that window is still open, loads the address in
    /// it again instead of opening another.
    /// </summary>
    public partial class SingleModeWebLinkPage : UserControl
    {
        /// <summary>Where the page is shown from.</summary>
        public enum Mode
        {
            /// <summary>From the Outlook explorer: the window belongs to the explorer.</summary>
            Explorer
        }

        private static readonly Dictionary<string, Window> openWindows = new Dictionary<string, Window>();

        public SingleModeWebLinkPage()
        {
            BrowserUtil.AddLicenseAndInitialize();
            InitializeComponent();
        }

        public void Navigate(string url)
        {
            webControl.WebView.LoadUrl(url);
        }

        public static void Show(string url, Mode mode, string name)
        {
            if (!openWindows.TryGetValue(name, out var window))
            {
                window = new Window
                {
                    Title = name,
                    Width = 1000,
                    Height = 800,
                    Content = new SingleModeWebLinkPage()
                };
                if (mode == Mode.Explorer)
                {
                    window.SetOwnerToMainWindow();
                }

                window.Closed += (s, e) => openWindows.Remove(name);
                openWindows[name] = window;
                window.Show();
            }

            ((SingleModeWebLinkPage)window.Content).Navigate(url);
            window.Activate();
        }
    }
}

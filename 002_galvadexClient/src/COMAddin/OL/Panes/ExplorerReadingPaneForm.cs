/*
 * Two pooled or hosted views back the reading pane and the docked content pane.
 * PelleMexControlCache recycles ReadingPelleMex controls through a LIFO stack.
 * ExplorerReadingPaneForm hosts a WebBrowser whose content is replaced whenever Html is assigned.
 * DockContentPaneForm wraps a WPF ContentViewPanel in an ElementHost and keeps the pane's
 * visibility in step with it: pushing a page onto a hidden pane shows it, and emptying the panel
 * hides it. Before the docked pane shows, it may instead open a single-mode web page when a secure
 * account binding exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AddinExpress.OL;
using torvelia.Client.ToolbarUi.Views.PelleMexViews;
using NLog;
using Application = System.Windows.Forms.Application;

namespace galvadex.Client.COMAddin.OL.Panes
{
    /// <summary>
    /// Pool of reusable pellemex controls shared across the process; it holds at most five
    /// idle instances, and a slip is handed to one caller at a time by removing it from the pool.
    /// </summary>
    public static class PelleMexControlCache
    {
        /// <summary>
        /// Hands out the most recently returned slip if the pool holds any, so the same instance is
        /// never given to two callers while it stays out of the pool.
        /// </summary>
        public static ReadingPelleMex GetSlip()
        {
            if (slips.Any())
            {
                return slips.Pop();
            }

            // With an empty pool every call builds a fresh control; nothing here limits how many
            // are created.
            return new ReadingPelleMex();
        }

        /// <summary>
        /// Gives a slip back for reuse; the caller should stop using it after this call.
        /// </summary>
        public static void ReturnSlip(ReadingPelleMex slip)
        {
            // Once five slips are pooled, further returns are simply dropped and not kept or
            // disposed here. For example, returning a sixth slip leaves Count at 5.
            if (slips.Count < 5)
            {
                slips.Push(slip);
            }
        }

        /// <summary>
        /// Stack order means the last slip returned is the first handed out by GetSlip.
        /// </summary>
        private static Stack<ReadingPelleMex> slips = new Stack<ReadingPelleMex>();
    }
    public class ExplorerReadingPaneForm : ADXOlForm
    {
        public ExplorerReadingPaneForm()
        {
            // Visual styles are enabled before InitializeComponent so the WebBrowser created there
            // is built with them.
            Application.EnableVisualStyles();
            InitializeComponent();
        }

        private WebBrowser explorerReadingPaneBrowser;

        private void InitializeComponent()
        {
            this.explorerReadingPaneBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // explorerReadingPaneBrowser
            // 
            this.explorerReadingPaneBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.explorerReadingPaneBrowser.Location = new System.Drawing.Point(0, 0);
            this.explorerReadingPaneBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.explorerReadingPaneBrowser.Name = "explorerReadingPaneBrowser";
            this.explorerReadingPaneBrowser.Size = new System.Drawing.Size(292, 266);
            this.explorerReadingPaneBrowser.TabIndex = 0;

            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.explorerReadingPaneBrowser);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ExplorerReadingPaneForm";
            this.ADXAfterFormShow += ExplorerReadingPaneForm_ADXAfterFormShow;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Navigates to about:blank and writes an empty string into any current document before
        /// assigning DocumentText, so the new markup replaces the page instead of being merged into
        /// the old one.
        /// </summary>
        private void DisplayHtml(string html)
        {
            this.explorerReadingPaneBrowser.Navigate("about:blank");
            if (this.explorerReadingPaneBrowser.Document != null)
            {
                this.explorerReadingPaneBrowser.Document.Write(string.Empty);
            }
            this.explorerReadingPaneBrowser.DocumentText = html;
        }

        /// <summary>
        /// This initial markup is only the getter's value until Html is first set; the constructor
        /// never passes it to DisplayHtml.
        /// </summary>
        private string html = @"<html></html>";
        public string Html
        {
            get => html;
            // Each assignment, even of the same string, reloads the browser through DisplayHtml.
            set
            {
                html = value;
                DisplayHtml(value);
            }
        }

        private void ExplorerReadingPaneForm_ADXAfterFormShow()
        {
            // Reads OutlookAppObj and throws the value away, so the getter runs once each time the
            // form has been shown.
            _ = OutlookAppObj;
        }
    }

    /// <summary>
    /// A single docked pane that stacks WPF pages in contentViewPanel1 and hides itself whenever
    /// that panel has nothing to show.
    /// </summary>
    public class DockContentPaneForm : ADXOlForm, torvelia.Client.ToolbarUi.Views.ContentViews.Pages.IContentViewPage
    {
        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// It is "anchored" to the torveliaId so it gets written in the content pane cache directly.
        /// </summary>
        public string ItemTorveliaId { get; private set; }

        public System.Windows.FrameworkElement CurrentPage => this.contentViewPanel1.CurrentPage;

        public DockContentPaneForm()
        {
            InitializeComponent();
        }


        private void WebViewContentPaneForm_ADXAfterFormShow()
        {
        }

        /// <summary>
        /// When there is no active explorer, the handler returns early and leaves the pane as it
        /// is.
        /// </summary>
        private void WebViewContentPaneForm_ADXBeforeFormShow()
        {
            EnableHeader = false;

            if (Implementation.CMailItemEventHandlerCollection.Instance.ActiveExplorer == null)
            {
                return;
            }


                var acct = Client.COMAddin.OL.Implementation.Accounts.SecureAccountBinding.Default;
                if (acct != null)
                {
                    // If WebAppLink is "A", the page opens "A/secure?sm=1" in Explorer mode. The
                    // return skips the empty-panel hide below.
                    Client.COMAddin.OL.Views.SingleModeWebLinkPage.Show(string.Format("{0}/secure?sm=1", acct.ServiceSettings.WebAppLink), Client.COMAddin.OL.Views.SingleModeWebLinkPage.Mode.Explorer, "PrimeTime");
                    return;
                }

            // With no pages and no secure account, hiding keeps an empty pane off screen.
            if (this.contentViewPanel1.Empty)
            {
                this.Hide();
            }
        }

        private void WebViewContentPaneForm_ADXSelectionChange()
        {
            EnableHeader = false;
        }

        public void Push(System.Windows.FrameworkElement page, bool preserve = false)
        {
            // Visibility is read before the push so only a pane that was hidden gets shown and
            // activated.
            bool visible = Visible;
            this.contentViewPanel1.Push(page, preserve);

            if (!visible)
            {
                EnableHeader = false;
                this.Show();
                this.Activate();
            }
        }
        public void Invoke(Action callback)
        {
            // Runs the callback synchronously on the WPF panel's dispatcher thread and blocks
            // until it returns.
            this.contentViewPanel1.Dispatcher.Invoke(callback);
        }
        public void Pop(ref System.Windows.FrameworkElement page)
        {
            // A lambda cannot capture a ref parameter, so the value goes through a local and is
            // copied back after the pop.
            var p = page;
            PopInternal(() => this.contentViewPanel1.Pop(ref p));
            page = p;
        }

        public void Pop()
        {
            PopInternal(() => this.contentViewPanel1.Pop());
        }

        /// <summary>
        /// Does nothing when no page is current. If the pop leaves no current page, the pane hides.
        /// </summary>
        private void PopInternal(Action popper)
        {
            if (this.contentViewPanel1.CurrentPage == null) return;
            popper();

            if (this.contentViewPanel1.CurrentPage == null)
            {
                this.Hide();
            }
        }

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// The sequential layout gives the field order Win32 expects when GetWindowRect fills this
        /// struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;        // x position of upper-left corner
            public int Top;        // y position of upper-left corner
            public int Right;       // x position of lower-right corner
            public int Bottom;        // y position of lower-right corner
        }

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        public static DockContentPaneForm ActiveExplorerContentPane()
        {
            return AddinModule.CurrentInstance.GetWebViewPane();
        }


        /// <summary>
        /// Static, so it is shared by every DockContentPaneForm and lets InitialHide succeed once
        /// per process.
        /// </summary>
        private static bool firstLoad = true;
        public void Clear()
        {
            this.contentViewPanel1.Clear();
            if (this.contentViewPanel1.Empty)
            {
                this.Hide();
            }
        }

        private void WebViewContentPaneForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// On the first call only, the pane is shown, activated and hidden again, and the method
        /// returns true. Later calls return false and do nothing.
        /// </summary>
        public bool InitialHide()
        {
            if (!firstLoad)
            {
                return false;
            }

            firstLoad = false;

            EnableHeader = false;
            this.Show();
            this.Activate();
            this.Hide();

            return true;
        }

        private void DockContentPaneForm_ADXFolderSwitch(object sender, ADXFolderSwitchEventArgs args)
        {
            logger.Info("Test");
        }
        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private torvelia.Client.ToolbarUi.Views.ContentViews.ContentViewPanel contentViewPanel1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DockContentPaneForm));
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.contentViewPanel1 = new torvelia.Client.ToolbarUi.Views.ContentViews.ContentViewPanel();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.elementHost1, "elementHost1");
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Child = this.contentViewPanel1;
            // 
            // DockContentPaneForm
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.Controls.Add(this.elementHost1);
            this.Name = "DockContentPaneForm";
            this.ADXBeforeFormShow += new ADXOlForm.BeforeFormShow_EventHandler(this.WebViewContentPaneForm_ADXBeforeFormShow);
            this.ADXAfterFormShow += new ADXOlForm.AfterFormShow_EventHandler(this.WebViewContentPaneForm_ADXAfterFormShow);
            this.ADXSelectionChange += new ADXOlForm.SelectionChange_EventHandler(this.WebViewContentPaneForm_ADXSelectionChange);
            this.ADXFolderSwitch += new ADXOlForm.ADXFolderSwitchEventHandler(this.DockContentPaneForm_ADXFolderSwitch);
            this.Load += new System.EventHandler(this.WebViewContentPaneForm_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

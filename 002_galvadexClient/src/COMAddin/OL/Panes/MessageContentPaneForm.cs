/*
 * Per-window Outlook panes stack WPF pages for one secure message. MessageContentPaneForm keeps a
 * weak reference to its SecureMessageViewModel so that the static finders can match a pane to a
 * message without keeping the message alive. On before-show and on selection change, it reads the
 * torvelia id of a single selected mail item, or the inspector's current item, skipping the step
 * in the Outbox. The static accessors get Outlook's active explorer, inspector or window inside a
 * CComContainer, then ask AddinModule for the matching pane. As in the docked pane, pushing a page
 * shows a hidden pane, and popping or clearing the last page hides it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using AddinExpress.OL;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Views;
using Microsoft.Office.Interop.Outlook;
using NLog;
using _Explorer = Microsoft.Office.Interop.Outlook._Explorer;
using _Inspector = Microsoft.Office.Interop.Outlook._Inspector;
using Application = System.Windows.Forms.Application;
using Size = System.Drawing.Size;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation;
using MelraRia.ClientLib.Utilities;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;

namespace galvadex.Client.COMAddin.OL.Panes
{
    /// <summary>
    /// Parameterless exception type that carries no data of its own.
    /// </summary>
    public class RetryConfigureException : System.Exception
    {
        public RetryConfigureException()
        {
        }
    }
    /// <summary>
    /// Per-window pane that stacks WPF pages for one secure message and records the selected item's
    /// torvelia id.
    /// </summary>
    public class MessageContentPaneForm : ADXOlForm, torvelia.Client.ToolbarUi.Views.ContentViews.Pages.IContentViewPage
    {
        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Held weakly so the pane does not keep its view model alive. It stays null until
        /// SetMessageViewModel is called.
        /// </summary>
        private WeakReference<SecureMessageViewModel> message;
        /// <summary>
        /// It is "anchored" to the torveliaId so it gets written in the content pane cache directly.
        /// </summary>
        public string ItemTorveliaId { get; private set; }

        public System.Windows.FrameworkElement CurrentPage => this.contentViewPanel1.CurrentPage;
        public MessageContentPaneForm()
        {
            InitializeComponent();
        }

        private void MessageContentPaneForm_ADXAfterFormShow()
        {
        }

        private void MessageContentPaneForm_ADXBeforeFormShow()
        { 
            EnableHeader = false;


            if (Implementation.CMailItemEventHandlerCollection.Instance.ActiveExplorer == null)
            {
                return;
            }

            // The id is refreshed only when the active explorer is not the Outbox. Otherwise any
            // previous ItemTorveliaId is kept.
            if (!Implementation.CMailItemEventHandlerCollection.Instance.ActiveExplorer.IsOutbox)
            {
                SetTorveliaId();
            }

            if (this.contentViewPanel1.Empty)
            {
                this.Hide();
            }
        }

        private void MessageContentPaneForm_ADXSelectionChange()
        {
            this.EnableHeader = false;
            if (Implementation.CMailItemEventHandlerCollection.Instance.ActiveExplorer == null)
            {
                return;
            }

            if (!Implementation.CMailItemEventHandlerCollection.Instance.ActiveExplorer.IsOutbox)
            {
                SetTorveliaId();
            }
        }

        private void SetTorveliaId()
        {
            // COM objects passed to firewall.Add are registered with this container, which is
            // disposed when the using block ends.
            using (var firewall = new CComContainer())
            {
                Explorer explorer = this.ExplorerObj as Explorer;
                Inspector inspector = this.InspectorObj as Inspector;
                MailItem mailItem = null;
                if (explorer != null)
                {
                    // The explorer path reads an id only when exactly one item is selected. With
                    // zero or several selected, ItemTorveliaId keeps its old value.
                    if (firewall.Add(explorer.Selection, "SetTorveliaId").Count == 1)
                    {
                        // Outlook's Selection is 1-based. A selected item that is not a MailItem
                        // becomes null through the cast and sets no id.
                        mailItem = firewall.Add(explorer.Selection[1] as MailItem, "SetTorveliaId");
                    }
                }
                else
                {
                    // With no explorer, the pane belongs to an inspector, and its current item is
                    // used instead.
                    mailItem = inspector.CurrentItem as MailItem;
                }

                if (mailItem != null)
                {
                    this.ItemTorveliaId = mailItem.GetTorveliaItemId();
                }
            }
        }
        public void Push(System.Windows.FrameworkElement page, bool preserve = false)
        {
            bool visible = Visible;
            this.contentViewPanel1.Push(page, preserve);

            if (!visible)
            {
                EnableHeader = false;
                this.Show();

                //It is possible that when this is called we are running another OutlookTransaction.
                var transaction = MelraRia.ClientLib.Utilities.ZendaVoTransaction<OutlookTransaction>.Suspend();

                this.Activate();

                OutlookTransaction.Continue(transaction);
            }
        }
        public void Invoke(System.Action callback)
        {
            this.contentViewPanel1.Dispatcher.Invoke(callback);
        }

        public void Pop(ref System.Windows.FrameworkElement page)
        {
            var p = page;
            PopInternal(() => this.contentViewPanel1.Pop(ref p));
            page = p;
        }

        public void Pop()
        {
            PopInternal(() => this.contentViewPanel1.Pop());
        }

        private void PopInternal(System.Action popper)
        {
            if (this.contentViewPanel1.CurrentPage == null) return;
            popper();

            if (this.contentViewPanel1.CurrentPage == null)
            {
                this.Hide();
            }
        }

        public static MessageContentPaneForm FindContentPane(System.Windows.FrameworkElement p)
        {
            return AddinModule.CurrentInstance.FindContentPane(p);
        }

        public static MessageContentPaneForm FindContentPane(SecureMessageViewModel msg)
        {
            return AddinModule.CurrentInstance.FindContentPane((mcpf) =>
            {
                SecureMessageViewModel vm = null;
                // A match needs the weak reference to be set and still alive, with its target
                // equal to msg under ==. A collected or unset model never matches.
                if (mcpf.message?.TryGetTarget(out vm) == true && vm == msg) return true;

                return false;
            });
        }

        public static MessageContentPaneForm FindBottomContentPane(SecureMessageViewModel msg)
        {
            // The predicate is the same as in FindContentPane, but the lookup goes through
            // AddinModule's bottom-pane search.
            return AddinModule.CurrentInstance.FindBottomContentPane((mcpf) =>
            {
                SecureMessageViewModel vm = null;
                if (mcpf.message?.TryGetTarget(out vm) == true && vm == msg) return true;

                return false;
            });
        }

        public static MessageContentPaneForm ActiveExplorerContentPane()
        {
            using (var firewall = new CComContainer())
            {
                var active = firewall.Add(AddinModule.CurrentInstance.outlookApp.ActiveExplorer(), "ActiveExplorerContentPane");
                // Returns null and logs when no explorer window is open.
                if (active == null)
                {
                    logger.Info("No Explorer open...Can't get active content pane.");
                    return null;
                }
                return AddinModule.CurrentInstance.GetContentPane(active);
            }
        }

        public static MessageContentPaneForm ActiveInspectorPane()
        {
            using (var firewall = new CComContainer())
            {
                var active = firewall.Add(AddinModule.CurrentInstance.outlookApp.ActiveInspector(), "ActiveInspectorPane");
                if (active == null)
                {
                    logger.Info("No inspector open...Can't get active content pane.");
                    return null;
                }

                return AddinModule.CurrentInstance.GetContentPane(active);
            }
        }

        /// <summary>
        /// The active window is tried first, then the explorer or inspector when exactly one of
        /// them exists.
        /// </summary>
        public static MessageContentPaneForm ActiveContentPane()
        {
            using (var firewall = new CComContainer())
            {
                var window = firewall.Add(AddinModule.CurrentInstance.outlookApp.ActiveWindow(), "ActiveContentPane");

                if (window == null)
                {
                    logger.Info("Available Window is null, will try Explorer/Inspector.");
                    //Try the inspector/explorer
                    var exp = firewall.Add(AddinModule.CurrentInstance.outlookApp.ActiveExplorer(), "ActiveContentPane");
                    var ins = firewall.Add(AddinModule.CurrentInstance.outlookApp.ActiveInspector(), "ActiveContentPane");
                    if (exp != null && ins == null)
                    {
                        logger.Info("Available Explorer selected. Outlook is probably just starting up.");
                        window = exp; // sometimes onInspectorComponentCommand gets called before Inspector is ready
                    }
                    else if (ins != null && exp == null)
                    {
                        logger.Info("Available Inspector selected. There is no explorer.");
                        window = ins; // sometimes onInspectorComponentCommand gets called before Inspector is ready
                    }
                    else if (ins != null && exp != null)
                    {
                        // When both or neither exist, window stays null and is still passed to
                        // GetContentPane.
                        logger.Error("Available Inspector & Explorer are not null but ActiveWindow is null. Impossible to decide.");
                    }
                    else
                    {
                        logger.Error("ActiveExplorer, ActiveInspector and ActiveWindow are all null. Nothing can be done.");
                    }
                }

                return AddinModule.CurrentInstance.GetContentPane(window);
            }
        }

        /// <summary>
        /// Static, like DockContentPaneForm's own separate flag, so InitialHide returns true for
        /// only one MessageContentPaneForm per process.
        /// </summary>
        private static bool firstLoad = true;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private torvelia.Client.ToolbarUi.Views.ContentViews.ContentViewPanel contentViewPanel1;
        public void Clear()
        {
            this.contentViewPanel1.Clear();
            if (this.contentViewPanel1.Empty)
            {
                this.Hide();
            }
        }

        /// <summary>
        /// Clears all stacked pages before binding the new message, so no pages from a previous
        /// message stay under it.
        /// </summary>
        public void SetMessageViewModel(SecureMessageViewModel msg)
        {
            this.contentViewPanel1.Clear();
            this.message = new WeakReference<SecureMessageViewModel>(msg);
        }

        private void MessageContentPaneForm_Load(object sender, EventArgs e)
        {

        }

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
        #region Windows Form Designer generated code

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageContentPaneForm));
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
            // MessageContentPaneForm
            // 
            this.BackColor = System.Drawing.SystemColors.ActiveCaption;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.elementHost1);
            this.Name = "MessageContentPaneForm";
            this.ADXBeforeFormShow += new ADXOlForm.BeforeFormShow_EventHandler(this.MessageContentPaneForm_ADXBeforeFormShow);
            this.ADXAfterFormShow += new ADXOlForm.AfterFormShow_EventHandler(this.MessageContentPaneForm_ADXAfterFormShow);
            this.ADXSelectionChange += new ADXOlForm.SelectionChange_EventHandler(this.MessageContentPaneForm_ADXSelectionChange);
            this.Load += new System.EventHandler(this.MessageContentPaneForm_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

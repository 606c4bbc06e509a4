/*
 * Hosts the pane of one opened mail, whose WPF control is built on first read of Implementation;
 * nearly every public member forwards to that control. On the first ADXBeforeFormShow that finds
 * the session loaded and a mail item in the inspector, the form marks itself configured, hands the
 * item to the control and starts selection handling with a token it keeps. The after-show and
 * size-change events go to the control only once it exists, so they never build it. Dispose
 * cancels that token and releases the control before the base form is disposed.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Panes.Views.WPF;

namespace galvadex.Client.COMAddin.OL
{
    /// <summary>
    /// The pellemex pane of an inspector (an opened mail): the inspector twin of olfrmExplorerDS.
    /// It hosts the WPF pellemex control and configures it for the inspector's item when the pane
    /// is first shown.
    /// </summary>
    public partial class olfrmInspectorDS : AddinExpress.OL.ADXOlForm, IPelleMexForm
    {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Null until the Implementation getter first builds it; handlers that read this field
        /// directly skip their work rather than create the control.
        /// </summary>
        private IPelleMexFormImpl implementation;
        /// <summary>
        /// Created by the first successful configuration and cancelled in Dispose, so work started
        /// by ContinueSelectionChange can be stopped when the pane goes away.
        /// </summary>
        private CancellationTokenSource configureTokenSource;
        /// <summary>
        /// Becomes true only once a mail item was found, so a show whose inspector item is not a
        /// mail item leaves it false and the next show tries again.
        /// </summary>
        private bool configured;

        public olfrmInspectorDS()
        {
            InitializeComponent();
            logger.Info("olfrmInspectorDS:: New instance created");
        }

        /// <summary>
        /// Builds the WPF pellemex control on the UI thread on first use. Null while no runner
        /// exists yet.
        /// </summary>
        internal IPelleMexFormImpl Implementation
        {
            get
            {
                // Runs on every read of the property, before the runner check.
                AnyConverterFunctions.Initialize();
                // CurrentInstance is read without a null check, so the add-in module must exist
                // before any member of this form is used.
                if (AddinModule.CurrentInstance.Runner == null) return null;
                return AddinModule.CurrentInstance.Runner.RunAndWaitForUIThread(() =>
                {
                    if (implementation == null)
                    {
                        // The control is built for InspectorObj, the inspector this pane belongs
                        // to.
                        implementation = new Panes.WpfPelleMexControl(PelleMexParentType.Inspector, InspectorObj);
                        // The implementation must derive from Control, since the result of this
                        // cast is used without a null check.
                        Control control = implementation as Control;
                        control.Dock = DockStyle.Fill;
                        Controls.Add(control);
                        Dock = DockStyle.Fill;
                    }
                    return implementation;
                });
            }
        }

        /// <summary>
        /// Null while no runner exists or when the implementation is not a WpfPelleMexControl.
        /// </summary>
        public SecureMessageViewModel GetViewModel() => (Implementation as Panes.WpfPelleMexControl)?.GetViewModel();

        /// <summary>
        /// Unlike GetViewModel, these forwarders dereference Implementation directly, so they throw
        /// while no runner exists.
        /// </summary>
        public SecureMessageViewModel Message => Implementation.Message;

        public olfrmExplorerDS.ExplorerPaneMode Mode { get => Implementation.Mode; set => Implementation.Mode = value; }

        public void ConfigureDSasE1M() => Implementation.ConfigureDSasE1M();

        public void CompleteConfigEditingPane() => Implementation.CompleteConfigEditingPane();

        public void ConfigureDS(_MailItem mailItem, SecureMessageViewModel message, Action<_MailItem> retryAction, CE2mItem selretecItem, EInspectorAction eAction, CancellationToken token, int preCreateMsgId = -1)
        {
            // Passing the enum's zero value lets the mail item report its own action; mailItem
            // must then be non-null.
            if (eAction == default) eAction = mailItem.GetAction();
            Implementation.ConfigureDS(mailItem, message, retryAction, selretecItem, eAction, token, preCreateMsgId);
        }

        public bool UpdateWidth() => Implementation.UpdateWidth();

        public void RefreshSelectedItem(int iInterval) => Implementation.RefreshSelectedItem(iInterval);

        /// <summary>
        /// The first show configures the pane for the inspector's mail item (read, compose, reply or
        /// draft, as the item says); later shows only pass the event on.
        /// </summary>
        private void olfrmInspectorDS_ADXBeforeFormShow()
        {
            // Outlook started without an explorer leaves the configuration to the first inspector shown.
            if (!COlState.email2Loaded) AddinModule.CurrentInstance.InitializeSessionIfNotReady();
            // Still not loaded after the attempt: nothing is built or configured, and a later show
            // tries again.
            if (!COlState.email2Loaded) return;
            logger.Info("olfrmInspectorDS_ADXBeforeFormShow :: Called");
            var impl = Implementation;
            if (impl == null) return;
            // Forwarded on every show, before the configured check.
            impl.AdxBeforeFormShow();
            if (configured) return;

            try
            {
                // Paired with EnableSecWarning in the finally block, so the warning is switched
                // back on even after an early return or an exception.
                COlState.DisableSecWarning();
                using (var cc = new CComContainer())
                {
                    var inspector = InspectorObj as _Inspector;
                    // An inspector object that is not an _Inspector, or a current item that is not
                    // a MailItem, gives null and ends the method.
                    var mailItem = inspector == null ? null : cc.Add(inspector.CurrentItem) as MailItem;
                    if (mailItem == null)
                    {
                        logger.Info("olfrmInspectorDS_ADXBeforeFormShow :: inspector item is not a mail item.");
                        return;
                    }
                    // Set before the calls below, so if either throws, the exception is logged and
                    // the pane is not configured again on a later show.
                    configured = true;
                    impl.SetCurrentItem(mailItem);
                    configureTokenSource = new CancellationTokenSource();
                    impl.ContinueSelectionChange(mailItem, configureTokenSource.Token);
                }
            }
            catch (System.Exception ex)
            {
                // Logged at Info and swallowed, so the pane is still shown.
                logger.Info(ex, "olfrmInspectorDS_ADXBeforeFormShow");
            }
            finally
            {
                COlState.EnableSecWarning();
            }
        }

        private void olfrmInspectorDS_ADXAfterFormShow()
        {
            // Reads the field, not the property, so this event never builds the control or calls
            // the runner.
            if (implementation != null)
                implementation.AdxAfterFormShow();
        }

        private void olfrmInspectorDS_ClientSizeChanged(object sender, EventArgs e)
        {
            implementation?.OnSizeChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Cancelled before the control releases its resources.
                configureTokenSource?.Cancel();
                if (implementation != null)
                {
                    implementation.DisposeResources(disposing);
                    // The field is cleared after removal, so later show or size events find
                    // nothing to forward to.
                    Controls.Remove(implementation as Control);
                    implementation = null;
                }
                // InitializeComponent never assigns components, hence the null check.
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // olfrmInspectorDS
            // 
            this.ClientSize = new System.Drawing.Size(254, 500);
            this.Name = "olfrmInspectorDS";
            this.Text = "PelleMex";
            this.ADXBeforeFormShow += this.olfrmInspectorDS_ADXBeforeFormShow;
            this.ADXAfterFormShow += this.olfrmInspectorDS_ADXAfterFormShow;
            this.ClientSizeChanged += new System.EventHandler(this.olfrmInspectorDS_ClientSizeChanged);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

/*
 * Hosts the Outlook explorer-side pane for the selected mail item, and forwards nearly every
 * public member to a lazily built implementation object that holds the real UI. Selection changes
 * arrive through ExplorerSelectionChange, which drops repeats by item id. It then either hands the
 * item straight to ContinueSelectionChange or arms a timer whose tick runs DoSelectionChange,
 * which runs its own checks first. ContinueSelectionChange, DoInlineResponse and DoInlineDraft
 * share one cancellation source, so starting any of them cancels the work the previous one handed
 * to the implementation. Closing an inline response stores draft information in the account's
 * session and copies the view model onto a matching pop-out view model. Outlook access is
 * bracketed by DisableSecWarning and EnableSecWarning, and COM objects are added to a
 * CComContainer that is disposed at the end of each using block.
 */
using AddinExpress.OL;
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Implementation;
using galvadex.Client.COMAddin.OL.Implementation.Drafts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Sending;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Panes.Views.WPF;
using Microsoft.Office.Interop.Outlook;
using NLog;

using MelraRia.ClientLib;
using ZendaVo.Messaging.API.ServiceModel.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace galvadex.Client.COMAddin.OL
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "This was originally auto-generated code.")]
    public partial class olfrmExplorerDS : AddinExpress.OL.ADXOlForm, IPelleMexForm
    {
        private IContainer components;
        private PictureBox picExpandDisabled;
        private PictureBox picCollapse;
        private PictureBox picExpandEnabled;
        /// <summary>
        /// Drives the deferred selection path: ExplorerSelectionChange arms it at 400 ms when the
        /// new-UI setting is off, and the tick re-arms it at 90 ms when DoSelectionChange reports
        /// that more work is needed.
        /// </summary>
        private System.Windows.Forms.Timer tmrSelection;
        public ImageList imlArrows;

        /// <summary>
        /// Reads the backing field rather than the Implementation property, so checking
        /// availability never builds the pane as a side effect.
        /// </summary>
        private bool IsImplementationAvailable => implementation != null;
        /// <summary>
        /// Holds the useNewUI value in force when the implementation was last built; it is null
        /// until the first build. The getter compares against it to detect that the setting has
        /// changed.
        /// </summary>
        private bool? usingWPF = null;
        private IPelleMexFormImpl implementation;
        internal IPelleMexFormImpl Implementation
        {
            // Lazily builds the WPF pellemex on the UI thread through the runner, so callers
            // on other threads get the same instance. Returns null when no runner exists yet;
            // callers that dereference the result then throw.
            get
            {
                // Runs on every access, including the accesses where the method then returns null
                // because no runner exists.
                AnyConverterFunctions.Initialize();
                
                if (AddinModule.CurrentInstance.Runner == null) return null;
                return AddinModule.CurrentInstance.Runner.RunAndWaitForUIThread(() =>
                {

                    var useNewUi = CConfig.settings.useNewUI;
                    // When the setting has flipped since the last build, the hosted controls are
                    // cleared and the field is dropped, so the block below builds a fresh
                    // instance. Either value of the setting yields a WpfPelleMexControl; the
                    // setting only decides whether a rebuild happens.
                    if (implementation != null && useNewUi != usingWPF)
                    {
                        Controls.Clear();
                        implementation = null;
                    }
                    if (implementation == null)
                    {
                        usingWPF = useNewUi;
                        // currExplorer yields null when ExplorerObj is missing or its access
                        // throws, so the control can be built without an explorer.
                        implementation = new galvadex.Client.COMAddin.OL.Panes.WpfPelleMexControl(PelleMexParentType.Explorer, currExplorer);
                        (implementation as Panes.WpfPelleMexControl).FullRefresh += (object sender, galvadex.Client.COMAddin.OL.Panes.FullRefreshEventArgs args) =>
                        {
                            COlState.explorerSelectedItem = "";
                            DoSelectionChange(args.MailItem);
                        };

                        using (var cleanup = new CComContainer())
                        {
                            // A selection that is not a MailItem becomes null through the as cast,
                            // so the pane starts with no current item and an empty second
                            // argument.
                            implementation.SetCurrentItem(cleanup.Add(COlUIHandler.GetExplorerSelectedItem(ExplorerObj as _Explorer)) as MailItem, "");
                        }

                        // Gives the implementation a way to ask for the current folder on demand,
                        // instead of handing it a folder object that could go out of date.
                        implementation.GetFolderFunc = GetFolder;
                        // After the implementation refreshes, DoSelectionChange runs with null and
                        // reads the selection from the explorer itself.
                        implementation.AfterRefresh += (object sender, EventArgs args) =>
                        {
                            DoSelectionChange(null);
                        };

                        // The implementation must derive from Control. The as cast would otherwise
                        // give null, and setting Dock would throw.
                        Control control = implementation as Control;
                        control.Dock = DockStyle.Fill;
                        Controls.Add(control);
                        // The form also fills its host, so the docked pane takes all of the space
                        // Outlook gives the form region.
                        Dock = DockStyle.Fill;
                    }
                    

                    // Finally and always
                    return implementation;
                });
            }
            // A null value clears the hosted controls and drops the field without disposing it. A
            // non-null value gets the current item, the folder delegate and the AfterRefresh
            // handler. Unlike the getter, the setter does not add the value to Controls, subscribe
            // FullRefresh or record usingWPF.
            set
            {
                if (value == null)
                {
                    Controls.Clear();
                    implementation = null;
                    return;
                }
                implementation = value;

                using (var cleanup = new CComContainer())
                {
                    implementation.SetCurrentItem(cleanup.Add(COlUIHandler.GetExplorerSelectedItem(ExplorerObj as _Explorer)) as MailItem, "");
                }

                implementation.GetFolderFunc = GetFolder;
                implementation.AfterRefresh += (object sender, EventArgs args) =>
                {
                    DoSelectionChange(null);
                };
            }
        }
        /// <summary>
        /// Uses the application's active explorer rather than this form's ExplorerObj. The explorer
        /// goes into the container, and its CurrentFolder is returned to the caller.
        /// </summary>
        private object GetFolder()
        {
            using (var cleanup = new CComContainer())
            {
                return cleanup.Add(AddinModule.CurrentInstance.outlookApp.ActiveExplorer()).CurrentFolder;
            }
        }
        public EInspectorAction currentAction { get; set; }
        /// <summary>
        /// Both accessors go through the Implementation property, so reading or writing the id can
        /// trigger the lazy build, and they throw while no runner exists.
        /// </summary>
        public int explorerID
        {
            get => Implementation.explorerID;
            set
            {
                Implementation.explorerID = value;
            }
        }
        /// <summary>
        /// Id of the last selection ExplorerSelectionChange processed. It starts empty, and
        /// ResetPreviousItem does not clear it.
        /// </summary>
        private string previousId = string.Empty;

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        public olfrmExplorerDS()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            InitializeComponent();

            logger.Info("olfrmExplorerDS:: New instance created");
            //This below is safe to call multiple times
            CMailItemEventHandlerCollection.AttachPelleMexToSelectionChange(this);
        }
        
        /// <summary>
        /// Uses the field rather than the property, so disposing never builds a pane just to tear
        /// it down. The implementation releases its resources and leaves Controls before the base
        /// form disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (implementation != null)
                {
                    implementation.DisposeResources(disposing);
                    Controls.Remove(implementation as Control);
                    implementation = null;
                }

            }
            base.Dispose(disposing);
        }


        private void OlfrmExplorerDS_ADXFolderSwitch(object sender, ADXFolderSwitchEventArgs args)
        {
            return;
        }

        /// <summary>
        /// The security warning is re-enabled in the finally block on every exit, including the
        /// early null returns. Any selection that is not a _MailItem yields null. The returned
        /// object is not added to a container, so its lifetime rests with the caller.
        /// </summary>
        private object GetCurrentMailItem()
        {
            try
            {
                COlState.DisableSecWarning();
                if (ExplorerObj == null) return null;
                object o = COlUIHandler.GetExplorerSelectedItem(ExplorerObj as _Explorer);
                if (o == null) return null;

                if (!(o is _MailItem))
                    return null;

                return o;
            }
            finally
            {
                COlState.EnableSecWarning();
            }
        }

        /// <summary>
        /// The action gets null when there is no explorer or the selection is not a MailItem. The
        /// item is held by the container, so the action must not keep it beyond the call.
        /// </summary>
        private void ActOnCurrentItem(Action<MailItem> action)
        {
            using (var cleanup = new CComContainer())
            {
                try
                {
                    COlState.DisableSecWarning();
                    MailItem mi = null;
                    if (ExplorerObj == null)
                    {
                        action(null);
                    }
                    else
                    {
                        mi = cleanup.Add(COlUIHandler.GetExplorerSelectedItem(ExplorerObj as _Explorer)) as MailItem;
                        action(mi);
                    }
                }
                finally
                {
                    COlState.EnableSecWarning();
                }
            }
        }

        /// <summary>
        /// Gives null both when ExplorerObj is missing and when reading it throws; either case is
        /// logged at Info level rather than rethrown.
        /// </summary>
        private _Explorer currExplorer
        {
            get
            {
                try
                {
                    if (ExplorerObj == null)
                    {
                        logger.Info("olfrmExplorerDs::currExplorer :: this.ExplorerObj returned a null reference");
                        return null;
                    }
                    return ExplorerObj as _Explorer;
                }
                catch (System.Exception ex)
                {
                    logger.Info(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Builds the same shape as the COlState full folder names it is compared with: a leading
        /// double backslash plus the lowercased full name. For example, a full name of "Box\Inbox"
        /// becomes "\\box\inbox". The property gives an empty string on a missing folder or an
        /// exception.
        /// </summary>
        public string currFolder
        {
            get
            {
                try
                {
                    if (FolderObj == null)
                    {
                        logger.Info("olfrmExplorerDs::currFolder :: this.FolderObj returned a null reference");
                        return "";
                    }
                    return @"\\" + MapiHelper.GetFullFolderName((Microsoft.Office.Interop.Outlook.MAPIFolder)FolderObj).ToLower();
                }
                catch (System.Exception ex)
                {
                    logger.Info(ex);
                    return ""; 
                }
            }
        }

        public void ConfigureDSasE1M()
        {
            Implementation.ConfigureDSasE1M();
        }
        /// <summary>
        /// As of Outlook 2013 CU (v15.81), the dlpPolicyTip adds an "X." prefix to the recipient list
        /// That will make us fail to find the exact ToList and CcList values we expect
        /// need to remove the recipients the user is not supposed to send to (but that we're not expecting in the To or Cc fields)
        /// and add those missing ones back in.
        /// </summary>
        void ReplaceRecipients(string sSource, Microsoft.Office.Interop.Outlook.Recipients recipientList, string sMsgGuid, string sToList, string sCcList)
        {
            Microsoft.Office.Interop.Outlook.Recipient r = null;

            logger.Info($"InspectorDS.ReplaceRecipients :: msg: '{sMsgGuid}'; toList: '{sToList}'; ccList: '{sCcList}'; source: '{sSource}'");
            // Null or empty lists become empty strings so the Contains and Split calls below work.
            // Non-empty lists are lowercased to match the lowercased SMTP addresses.
            if (string.IsNullOrEmpty(sToList))
            {
                sToList = "";
            }
            else
            {
                sToList = sToList.ToLower();
            }
            if (string.IsNullOrEmpty(sCcList))
            {
                sCcList = "";
            }
            else
            {
                sCcList = sCcList.ToLower();
            }
            try
            {
                // Indices are stacked so they pop highest first. If recipients 2 and 5 must go, 5
                // is removed before 2, so removing one never shifts the position of another still
                // waiting.
                Stack<int> toRemove = new Stack<int>();
                List<string> recipientsFound = new List<string>();
                // Outlook's Recipients collection is indexed from 1 to Count inclusive.
                for (int i = 1; i <= recipientList.Count; i++)
                {
                    try
                    {
                        r = recipientList[i];
                        if (!r.Resolved)
                        {
                            r.Resolve();
                        }
                        // The resolved address is lowercased before the SMTP lookup, and the
                        // result is lowercased again before matching.
                        string sRecipientSMTPEmailAddress = COlUtils.GetSMTPEmailAddress(r.Address.ToLower(), COlState.exchangeModeLive);
                        if (string.IsNullOrEmpty(sRecipientSMTPEmailAddress))
                        {
                            logger.Info($"InspectorDS.ReplaceRecipients :: Cannot find SMTP email address for a given recipient. Source: {r.Address.ToLower()}");
                            // A recipient without a resolvable SMTP address is skipped, and the
                            // scan goes on with the next one.
                            continue;
                        }
                        else
                        {
                            sRecipientSMTPEmailAddress = sRecipientSMTPEmailAddress.ToLower();
                        }
                        // The test looks for the address anywhere in the whole lowercased list
                        // string, not entry by entry. Recipients found in neither list are queued
                        // for removal.
                        if (!sToList.Contains(sRecipientSMTPEmailAddress) && !sCcList.Contains(sRecipientSMTPEmailAddress))
                        {
                            toRemove.Push(i);
                            logger.Info($"InspectorDS.ReplaceRecipients :: Found and removed address '{sRecipientSMTPEmailAddress}' not pre-approved for msg '{sMsgGuid}' (source '{sSource}')");
                            continue;
                        }
                        else
                        {
                            // Kept for the exact per-entry comparison below, which decides which
                            // pre-approved addresses still have to be added.
                            recipientsFound.Add(sRecipientSMTPEmailAddress);
                        }
                    }
                    finally
                    {
                        // Each recipient is released and the variable nulled at the end of its own
                        // iteration, so one failing recipient does not keep an earlier one alive.
                        if (r != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(r);
                            r = null;
                        }
                    }
                }

                while(toRemove.Count > 0)
                {
                    recipientList.Remove(toRemove.Pop());
                }

                if (!string.IsNullOrEmpty(sToList))
                {
                    // The list is split on commas and semicolons without trimming, so a space
                    // after a separator stays part of the entry. An entry is added only when it is
                    // non-empty and not already among the recipients found.
                    string[] addrs = sToList.Split(new char[]{ ',', ';' });
                    if (addrs != null && addrs.Length > 0)
                    {
                        foreach (string a in addrs)
                        {
                            if (!string.IsNullOrEmpty(a) && !recipientsFound.Contains(a))
                            {
                                logger.Info($"InspectorDS.ReplaceRecipients :: Adding missing pre-approved TO address '{a}' to msg '{sMsgGuid}' (source '{sSource}')");
                                recipientList.Add(a);
                            }
                        }
                    }
                }
                if (!string.IsNullOrEmpty(sCcList))
                {
                    string[] addrs = sCcList.Split(new char[]{ ',', ';' });
                    if (addrs != null && addrs.Length > 0)
                    {
                        foreach (string a in addrs)
                        {
                            if (!string.IsNullOrEmpty(a) && !recipientsFound.Contains(a))
                            {
                                logger.Info($"InspectorDS.ReplaceRecipients :: Adding missing pre-approved CC address '{a}' to msg '{sMsgGuid}' (source '{sSource}')");
                                recipientList.Add(a);
                            }
                        }
                    }
                }
            }
            finally
            {
                if (r != null)
                {
                    Marshal.ReleaseComObject(r);
                }
            }
        }

        /// <summary>
        /// Reads the field directly, so the implementation must already exist; this call does not
        /// build it.
        /// </summary>
        public void CompleteConfigEditingPane() => implementation.CompleteConfigEditingPane();
        /// <summary>
        /// Events raised from code are cancelled to stop the handler from re-entering itself. A
        /// user change is stored in the settings and saved, and checking the box also recomputes
        /// the pane width.
        /// </summary>
        private void chkHidePaneForNewE1M_CheckedChangedEx(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
        {
            if (e.EventSource == DevComponents.DotNetBar.eEventSource.Code) //Prevent recursive event calls
            {
                e.Cancel = true;
                return;
            }

            CConfig.settings.hidePaneForNewE1M = e.NewChecked.Checked;
            CConfig.SaveSettings(null);
            if (e.NewChecked.Checked) UpdateWidth();
        }

        /// <summary>
        /// Goes through the Implementation property, so reading it can build the pane.
        /// </summary>
        private string inlineResponseDraftId { get => Implementation.inlineResponseDraftId; }

        /// <summary>
        /// Does nothing until COlState.email2Loaded is set. Otherwise it re-attaches to selection
        /// changes and tells the implementation the form is about to show. It then checks the
        /// destination folder: a missing folder or the drafts, outbox or deleted-items folder only
        /// triggers UpdateWidth.
        /// </summary>
        private void olfrmExplorerDS_ADXBeforeFormShow()
        {
            // This return comes before SuspendLayout, so skipping the method leaves layout calls
            // balanced.
            if (!COlState.email2Loaded) return;

            // SuspendLayout is matched by the ResumeLayout in the finally block below.
            this.SuspendLayout();

            logger.Info("olfrmExplorerDS_ADXBeforeFormShow :: Called");

            // On a restart, CMailItemEventHandlerColleciton only gets initialized on PelleMex instantiation, which we accidentally had enabled in DesignMode.
            // So the Instance collection was getting initialized with Explorer events only and never updated.
            CMailItemEventHandlerCollection.AttachPelleMexToSelectionChange(this);
            Implementation.AdxBeforeFormShow();

            MAPIFolder f = null;
            try
            {
                COlState.DisableSecWarning();
                if (FolderObj != null)
                {
                    f = (MAPIFolder)FolderObj;
                }
                if (f == null)
                {
                    logger.Info("olfrmExplorerDS_ADXBeforeFormShow :: OLForm FolderSwitch event didn't get a valid destination folder");
                    UpdateWidth();
                    return;
                }
                // Built in the same format as currFolder, so it compares directly with the
                // COlState full folder names.
                string folder = @"\\" + MapiHelper.GetFullFolderName(f).ToLower();
                if (folder == COlState.draftsFullFoldername || folder == COlState.outboxFullFoldername || folder == COlState.deletedItemsFullFoldername)
                {
                    logger.Info("olfrmExplorerDS_ADXBeforeFormShow :: Destination folder is a banned");
                    UpdateWidth();
                    return;
                }
            }
            catch (System.Exception ex)
            {
                logger.Info(ex);
            }
            finally
            {
                COlState.EnableSecWarning();
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// The result comes from the implementation; the timer tick uses a true result to shrink
        /// the form to a width of 1.
        /// </summary>
        public bool UpdateWidth()
        {
            return Implementation.UpdateWidth();
        }
        private void picExpand_MouseEnter(object sender, EventArgs e)
        {
            // Hover highlight: only the blue component changes, 140 on enter against 128 on leave.
            picExpandEnabled.BackColor = System.Drawing.Color.FromArgb(4, 66, 140);
            return;
        }

        private void picExpand_MouseLeave(object sender, EventArgs e)
        {
            picExpandEnabled.BackColor = System.Drawing.Color.FromArgb(4, 66, 128);
            return;
        }

        private void picExpand_Click(object sender, EventArgs e)
        {
            // paneIsVisible is shared state that UpdateWidth reads, so it is set before the width
            // is recomputed; collapsing works the same way with false.
            COlState.paneIsVisible = true;
            UpdateWidth();
            return;
        }

        private void picCollapse_Click(object sender, EventArgs e)
        {
            COlState.paneIsVisible = false;
            UpdateWidth();
            return;
        }

        /// <summary>
        /// Holds the id of the last item handed on, a fresh random GUID for an empty selection, or
        /// null after ResetPreviousItem.
        /// </summary>
        private string previousHash { get; set; }

        /// <summary>
        /// Called through the registration made with CMailItemEventHandlerCollection. It exits
        /// early while an inline response is active and stops on a repeat of the previous id. In
        /// the new UI it passes the item straight to ContinueSelectionChange; otherwise it arms
        /// tmrSelection so DoSelectionChange runs later.
        /// </summary>
        public void ExplorerSelectionChange(object selection)
        {
            logger.Info("Explorer::SelectionChange event started.");

            //Signal DS to clear currently selected item to redraw DS
            Implementation.SelectionChanging();

            using (var cleanup = new CComContainer())
            {
                if (CMailItemEventHandlerCollection.Instance.ActiveType == CMailItemEvents.EAttachedTo.InlineResponse)
                {
                    logger.Info("ActiveType is InlineResponse. Exiting.");
                    return;
                }
                logger.Info($"ExplorerSelectionChange: ActiveType == {CMailItemEventHandlerCollection.Instance.ActiveType}");

                //First detect inline response and return no work if it is.
                if (AddinModule.CurrentInstance.HostMajorVersion >= COlInspector.Win32VersionNumberForOutlook2013)
                {
                    dynamic activeExplorer = cleanup.Add(AddinModule.CurrentInstance.outlookApp.ActiveExplorer());
                    if (cleanup.Add(activeExplorer.ActiveInlineResponse) is _MailItem)
                    {
                        logger.Info("Explorer::SelectionChange - Explorer has an inline-response item but this is a selection change event. Exiting selection change handler assuming an inline-reply is showing. Exiting.");
                        return;
                    }
                }

                logger.Info("olfrmExplorerDS_ADXSelectionChange :: Called");
                _MailItem selItem = null;
                var explorerSelection = cleanup.Add(currExplorer.Selection);
                // Only a single selection is used; selecting several items leaves selItem null,
                // the same as selecting nothing. The selection collection is indexed from 1.
                if (explorerSelection.Count == 1)
                {
                    selItem = explorerSelection[1] as _MailItem;
                }
                // GetTorveliaItemId is called on a possibly null selItem, so it has to cope with
                // null. The id from the null case becomes previousId, so a second null selection
                // also stops early.
                var msgId = selItem.GetTorveliaItemId();
                if (msgId == previousId)
                {
                    logger.Debug("Previous msg matches current message so stopping selection change early.");
                    return;
                }
                previousId = msgId;

                // Set instance for the whole SC action
                OutlookTransaction.Start("SC", $"Explorer changing selection, new message subject {selItem?.Subject}");

                // With nothing selected, previousHash becomes a fresh GUID that no item id
                // matches, and the pane is cleared in both UI modes; in the old UI the timer below
                // is armed as well.
                if (selItem == null)
                {
                    previousHash = Guid.NewGuid().ToString();
                    logger.Debug("CurrentItem is null. Nothing to do. Exiting.");
                    ContinueSelectionChange(null);
                }
                else
                {
                    string msghash = selItem.GetTorveliaItemId();
                    previousHash = msghash;

                    // In the old UI a mail item is not handed on here; the timer tick reads the
                    // selection again and processes it through DoSelectionChange.
                    if (CConfig.settings.useNewUI)
                    {
                        ContinueSelectionChange(selItem);
                    }
                }

                if (!CConfig.settings.useNewUI)
                {
                    logger.Debug("Explorer::SelectionChange - Using timer to call ContinueSelectionChange.");
                    tmrSelection.Interval = 400;
                    tmrSelection.Enabled = true;
                }
                

                //Everything is done. leaving the event.
                logger.Debug("Explorer::SelectionChange event leaving normally.");
            }
        }


        /// <summary>
        /// While an inline response is active the tick returns before stopping the timer, so it
        /// keeps firing at its current interval until that ends.
        /// </summary>
        private void tmrSelection_Tick(object sender, EventArgs e)
        {
            if (CMailItemEventHandlerCollection.Instance.ActiveType == CMailItemEvents.EAttachedTo.InlineResponse) return;

            tmrSelection.Stop();
            tmrSelection.Enabled = false;
            logger.Info("tmrSelection_Tick :: Called");
            // A true result from UpdateWidth shrinks the form to a width of 1 before the selection
            // is processed.
            if (UpdateWidth())
            {
                Width = 1;
            }
            try
            {
                COlState.DisableSecWarning();
                // DoSelectionChange runs with the security warning disabled, and the warning is
                // restored in the finally block even when the call throws.
                if (DoSelectionChange()) //We need selection process to continue
                {
                    tmrSelection.Interval = 90;
                    tmrSelection.Enabled = true;
                }
            }
            finally
            {
                COlState.EnableSecWarning();
            }
        }


        /// <summary>
        /// Uses a default interval of 400, the same delay the old-UI selection timer starts with.
        /// </summary>
        public void RefreshSelectedItem()
        {
            RefreshSelectedItem(400);
        }
        public void RefreshSelectedItem(int iInterval)
        {
            Implementation.RefreshSelectedItem(iInterval);
        }

        /// <summary>
        /// An explicit item is used as given; a null item is read from the explorer. The checks run
        /// in order: inline response active, new install, not a mail item, outbox folder, same
        /// EntryID as before. Each ends with the pane reconfigured or unchanged, and only an item
        /// that passes them all reaches ContinueSelectionChange after CleanUpDS.
        /// </summary>
        private bool DoSelectionChange(object selItem = null)
        {
            using (var cleanup = new CComContainer())
            {
                if (AddinModule.CurrentInstance.HostMajorVersion >= COlInspector.Win32VersionNumberForOutlook2013)
                {
                    dynamic activeExplorer = cleanup.Add(AddinModule.CurrentInstance.outlookApp.ActiveExplorer());
                    if (cleanup.Add(activeExplorer.ActiveInlineResponse) is _MailItem)
                    {
                        //Current explorer is displaying an inline response don't do any work and exit.
                        logger.Info("Explorer has an inline-response item but this is a selection change event. Exiting selection change handler assuming an inline-reply is showing.");
                        return false;
                    }
                }

                Implementation.SelectionChanging();


                // The item recorded in COlState is only used to decide whether
                // COlState.SelectedItem must be cleared when the new selection is not a mail item.
                _MailItem selretecItem = cleanup.Add(COlState.GetSelectedItem());
                try
                {
                    _Explorer exPlorer = ExplorerObj as _Explorer;
                    
                    // During a new install the handler subscribes to onNewInstallCompleted, which
                    // runs DoSelectionChange again once the install completes.
                    if (CConfig.isNewInstall)
                    {
                        //We have little interest in the initial load event.
                        logger.Info("System warning. IsNewInstall :: Skipping this action for now");
                        COlState.explorerSelectedItem = "";
                        CConfig.onNewInstallCompleted += CConfig_onNewInstallCompleted;
                        ConfigureDSasE1M();
                        return false;
                    }

                    //Get selected item and store it as COlState.e1mSelectedItem

                    if (selItem == null)
                    {
                        selItem = cleanup.Add(COlUIHandler.GetExplorerSelectedItem(exPlorer));
                    }
                    // A missing or non-mail selection clears the recorded selection state and
                    // resets the pane through ConfigureDSasE1M.
                    if (selItem == null || !(selItem is _MailItem))
                    {
                        logger.Info("System warning. DoSelectionChange :: GetExplorerSelectedItem returned null (or not e1m). This would imply the user switched folder");
                        if (selretecItem != null)
                        {
                            logger.Info("DoSelectionChange :: COlState.e1mSelectedItem is available");
                            COlState.SelectedItem = null;
                        }
                        COlState.explorerSelectedItem = "";
                        ConfigureDSasE1M();
                        return false;
                    }
                    else
                    {
                        //Yes, e1m
                        selretecItem = selItem as _MailItem;
                        if (selretecItem == null)
                        {
                            COlState.explorerSelectedItem = "";
                            ConfigureDSasE1M();
                            return false;
                        }

                        // Uses this form's folder, not the active explorer's, in the same
                        // double-backslash lowercase format as outboxFullFoldername.
                        string currFolder = this.currFolder;
                        if (currFolder == COlState.outboxFullFoldername)
                        {
                            logger.Info("olfrmExplorerDS_ADXSelectionChange :: found Outbox (nothing wrong, just avoid treating it as selretec)");
                            COlState.explorerSelectedItem = "";
                            ConfigureDSasE1M();
                            return false;
                        }

                        // check we need to refresh at all - we shouldn't if we have the same item selected
                        if (COlState.explorerSelectedItem == selretecItem.EntryID)
                        {
                            //selItem hasn't changed so do nothing
                            UpdateWidth();
                            return false;
                        }

                        //Kill old DS message if we are switching to a new Item
                        implementation.CleanUpDS();



                        ContinueSelectionChange(selretecItem);
                        return false; //Will flow through to complete on its own.
                    }
                }
                catch (System.Exception ex)
                {
                    // Any exception is logged and swallowed, and the method falls through to
                    // return false.
                    logger.Info(ex,"tmrSelection_Tick");
                    
                    // Do Nothing
                    
                }
                finally
                { 
                    logger.Info("Exiting DoSelectionChange.");
                }

                return false;
            }
        }


        /// <summary>
        /// Incremented atomically each time a new selection or inline item is handed to the
        /// implementation.
        /// </summary>
        long currentSelection = 0;

        // Cancel the current task, if any
        CancellationTokenSource selectionChangeTokenSource = null;

        /// <summary>
        /// Cancels the token given to the previous selection before creating a new source, so
        /// earlier work on the implementation can stop when the user moves to another item.
        /// </summary>
        private void ContinueSelectionChange(_MailItem e1mItem)
        {
            if (selectionChangeTokenSource != null)
            {
                selectionChangeTokenSource.Cancel();
            }
            selectionChangeTokenSource = new CancellationTokenSource();

            Interlocked.Increment(ref currentSelection);
            var token = selectionChangeTokenSource.Token;
            Implementation.ContinueSelectionChange(e1mItem, token);
        }

        /// <summary>
        /// The event may be raised off the UI thread, so the call is marshalled with Invoke, which
        /// waits until DoSelectionChange has finished on the form's thread.
        /// </summary>
        private void CConfig_onNewInstallCompleted(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    DoSelectionChange();
                }));
                return;
            }
            DoSelectionChange();
        }

        private void olfrmExplorerDS_ADXAfterFormHide(object sender, ADXAfterFormHideEventArgs e)
        {
            return;
        }


        private void olfrmExplorerDS_Activated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only calls through when the pane already exists, so showing the form never builds it.
        /// </summary>
        private void olfrmExplorerDS_ADXAfterFormShow()
        {
            if (IsImplementationAvailable)
                Implementation.AdxAfterFormShow();
        }

        private void olfrmExplorerDS_ADXPostMessageReceived(object sender, ADXPostMessageReceivedEventArgs e)
        {
            return;
        }

        /// <summary>
        /// Cancels any running selection work and clears the previous-item state so the next
        /// selection is not skipped. It reads the field directly, so the implementation must
        /// already exist. previousHash is set after the handoff, or becomes null for a null item.
        /// </summary>
        public void DoInlineResponse(MailItem e1mItem)
        {
            if (selectionChangeTokenSource != null)
            {
                selectionChangeTokenSource.Cancel();
            }
            selectionChangeTokenSource = new CancellationTokenSource();

            Interlocked.Increment(ref currentSelection);
            logger.Debug("Inline Response opening - Incrementing currentSelection to prevent overwrite with selection change.");
            ResetPreviousItem();

            implementation.DoInlineResponse(e1mItem, selectionChangeTokenSource.Token);
            previousHash = (e1mItem == null ? null : (e1mItem as _MailItem).GetTorveliaItemId());
        }
        /// <summary>
        /// Same sequence as DoInlineResponse, except that it goes through the property, which
        /// builds the pane if needed, and leaves previousHash at the null set by ResetPreviousItem.
        /// </summary>
        public void DoInlineDraft(_MailItem e1mItem)
        {
            if (selectionChangeTokenSource != null)
            {
                selectionChangeTokenSource.Cancel();
            }
            selectionChangeTokenSource = new CancellationTokenSource();

            Interlocked.Increment(ref currentSelection);
            logger.Debug("Inline Draft opening - Incrementing currentSelection to prevent overwrite with selection change.");
            ResetPreviousItem();

            Implementation.DoInlineDraft(e1mItem, selectionChangeTokenSource.Token);
        }
        public ExplorerPaneMode Mode { get => Implementation.Mode; set => Implementation.Mode = value;}

        /// <summary>
        /// The nullable flag encodes three outcomes. Null means reading the mail item threw, so the
        /// draft is treated as discarded. True means the message is a draft, which is stored and
        /// copied to any pop-out. False covers an editing secure message, which is saved only when
        /// its pen activation and new-message details exist.
        /// </summary>
        internal void DoCloseInlineResponse()
        {
            ResetPreviousItem();

            // Simple attempt to save to drafts - the implementation also responds to this event
            // This morphs the inline response in to a real MailItem
            var vm = Implementation.Message;
            if (vm != null)
            {
                bool? isDraft;
                try
                {
                    using (var container = new CComContainer())
                    {
                        string subject = vm.GetMailItem(container).Subject; // Test to make sure it still exists so we don't save empty old draftkeys.
                    }
                    isDraft = DraftKey.IsDraft(vm);
                }
                catch
                {
                    isDraft = null; // Draft was discarded instead of saved so don't save it again.
                }

                if (isDraft == null)
                {
                    logger.Debug("Draft was discarded.");
                    return;
                }
                else
                {
                    if (isDraft == true)
                    {
                        // Ensure the key stored on the model is compatible with one made from our cached information
                        DraftKey k = DraftKey.FromMessage(vm, false);
                        // replace the key information on the message with this key, basically we store Subject and To here and this is the best recent data
                        if (vm.NewMessageDetails != null)
                            vm.NewMessageDetails.DraftKey = k;

                        // The session is chosen by the pen's binding; without a session the draft
                        // info is built but neither stored nor saved.
                        var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(vm.PenInfo.Binding);
                        // Without NewMessageDetails no draft info is built and nothing is stored.
                        var info = vm.NewMessageDetails != null ? new SecureMessageDraftInfo(vm.NewMessageDetails.ParentMessageGuid) : null;
                        info?.Extract(vm);
                        if (session != null && info != null)
                        {
                            session.Store(k, info);

                            // this can be called twice for message popout, OnPopoutClose.  Can it still be open?  
                            // We are trying to find that viewmodel and fix the "closed" drafts.
                            using (var container = new CComContainer())
                            {
                                _MailItem draftMail = vm.GetMailItem(container);
                                // Writes the key onto the mail item and copies its body and
                                // recipients into NewMessageDetails before the save starts on the
                                // thread pool; the method does not wait for that save.
                                k.ToMailItem(draftMail, false);
                                bool documentModified; // dummy variable
                                MessageExtractor.ExtractBodyInto(draftMail, vm.NewMessageDetails, out documentModified);

                                MessageExtractor.ExtractRecipientsInto(draftMail, vm.NewMessageDetails);

                                Task.Run(async () =>
                                {
                                    // Looking at client code, this internally stores the message any time it's saved without any other code needed afaict
                                    var client = await session.GetClient();
                                    return await DraftExtensions.SaveMessage(client, vm);
                                });
                            }
                            
                        }
                        else
                        {
                            logger.Warn("Cannot find session so not saving draft.");
                        }
                        // The view model is marked as a draft and hidden whether or not a session
                        // was found.
                        vm.State = PelleMexState.Draft;
                        vm.SetHidden();

                        // Try and find inspectors and update the viewmodel we have on them from the saves we just did
                        foreach (CMailItemEvents selretec in CMailItemEventHandlerCollection.Instance)
                        {
                            if (selretec.CurrentViewModel != null && selretec.CurrentViewModel.NewMessageDetails != null)
                            {
                                DraftKey dk2 = selretec.CurrentViewModel.NewMessageDetails.DraftKey as DraftKey;
                                if (k.Equals(dk2) && selretec.CurrentViewModel != vm)
                                {
                                    logger.Info("Detected a pop-out, transfering vm to pop-out.");
                                    vm.CopyTo(selretec.CurrentViewModel);
                                }
                            }
                        }
                    }
                    else if (vm.IsEditing && vm.IsSecure)
                    {
                        // At this point the drafts got saved (in saved drafts folder) but the data on the model
                        // does not look up to date.  So saving it here isn't trivial.
                        if (vm.PenInfo?.ActivationGuid != null && vm.NewMessageDetails != null)
                        {
                            // Ensure the key stored on the model is compatible with one made from our cached information
                            DraftKey k = new DraftKey(vm.MessageGuid, vm.PenInfo.PenGuid, vm.PenInfo.AccountEmailAddress);
                            if (vm.NewMessageDetails != null)
                                vm.NewMessageDetails.DraftKey = k;

                            var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(vm.PenInfo.Binding);
                            var info = new SecureMessageDraftInfo(vm.NewMessageDetails.ParentMessageGuid);
                            info.Extract(vm);
                            if (session != null)
                            {
                                session.Store(k, info);
                                
                                using (var container = new CComContainer())
                                {
                                    _MailItem draftMail = vm.GetMailItem(container);
                                    // The body and recipients are extracted and the save started
                                    // only when the key could be written onto the mail item.
                                    if (k.ToMailItem(draftMail, false))
                                    {
                                        bool documentModified; // dummy variable
                                        MessageExtractor.ExtractBodyInto(draftMail, vm.NewMessageDetails, out documentModified);

                                        MessageExtractor.ExtractRecipientsInto(draftMail, vm.NewMessageDetails);

                                        Task.Run(async () =>
                                        {
                                            // Looking at client code, this internally stores the message any time it's saved without any other code needed afaict
                                            var client = await session.GetClient();
                                            return await DraftExtensions.SaveMessage(client, vm);
                                        });
                                    }
                                    else
                                    {
                                        // this is expected, we're closing the message and it's already deleted it's fields and i can't reach it to re-write it's fields
                                        logger.Info("DraftKey can't be saved to this mail item. It is probably closing and is already deleted.");
                                    }
                                }
                                
                            }
                            else
                            {
                                logger.Warn("Cannot find session so not saving draft.");
                            }

                            // Move on and try and find inspectors and update the viewmodel we have on them from the saves we just did
                            foreach (CMailItemEvents selretec in CMailItemEventHandlerCollection.Instance)
                            {
                                if (selretec.CurrentViewModel != null && selretec.CurrentViewModel.NewMessageDetails != null) 
                                {
                                    DraftKey dk2 = selretec.CurrentViewModel.NewMessageDetails.DraftKey as DraftKey;
                                    if (k.Equals(dk2) && selretec.CurrentViewModel != vm)
                                    {
                                        logger.Info("Detected a pop-out, transfering vm to pop-out.");
                                        vm.CopyTo(selretec.CurrentViewModel);
                                    }
                                }
                            }
                        }
                        
                    }
                }
            }

            // The implementation closes its own side only while an inline response draft id is
            // still set.
            if (inlineResponseDraftId != null)
            {
                Implementation.DoCloseInlineResponse();
            }

            // Wake up!
            using (var cleanup = new CComContainer())
            {
                // Reads the active explorer's selected item and hands it straight to the
                // container; the value itself is not used.
                var currentExplorer = cleanup.Add(AddinModule.CurrentInstance.outlookApp.ActiveExplorer());
                cleanup.Add(COlUIHandler.GetExplorerSelectedItem(currentExplorer));
            }
                

        }

        /// <summary>
        /// Clearing explorerSelectedItem makes DoSelectionChange's EntryID check fail, so the next
        /// selection is processed in full. previousId is not touched, so ExplorerSelectionChange
        /// still stops on a repeat of the last id.
        /// </summary>
        private void ResetPreviousItem()
        {
            previousHash = null;
            COlState.explorerSelectedItem = null;
        }

        public SecureMessageViewModel Message { get => Implementation.Message; }

        private void olfrmExplorerDS_ResizeEnd(object sender, EventArgs e)
        {
            return;
        }

        /// <summary>
        /// Returns before touching the property when the pane does not exist, so resizing never
        /// triggers the lazy build.
        /// </summary>
        private void olfrmExplorerDS_ClientSizeChanged(object sender, EventArgs e)
        {
            if (!IsImplementationAvailable)
                return;
            var impl = Implementation;
            if (impl != null)
                impl.OnSizeChanged();
        }

        public void ConfigureDS(_MailItem mailItem, SecureMessageViewModel message, Action<_MailItem> retryAction, CE2mItem selretecItem, EInspectorAction eAction, CancellationToken token, int preCreateMsgId = -1)
        {
            // The enum's default value is replaced with the action taken from the mail item, so
            // mailItem must be non-null in that case. The implementation must also implement
            // IPelleMexForm, or the cast gives null and the call throws.
            if(eAction == default) eAction = mailItem.GetAction();
            (Implementation as IPelleMexForm).ConfigureDS(mailItem, message, retryAction, selretecItem, eAction, token, preCreateMsgId);
        }

        private void olfrmExplorerDS_ADXBeforeInspectorSubpaneClose()
        {
            return;
        }

        /// <summary>
        /// Values exchanged with the implementation through the Mode property.
        /// </summary>
        public enum ExplorerPaneMode
        {
            ReadingMode = 0,
            EditingMode = 1,
        }
    }
}

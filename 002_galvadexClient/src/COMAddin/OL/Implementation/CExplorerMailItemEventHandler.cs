/*
 * Follows one Outlook explorer window by hooking its Activate, SelectionChange, FolderSwitch and
 * Close events, and attaches the base class's mail handlers to the first selected MailItem or to
 * the active inline response. Folder switches keep IsOutbox current; in the Outbox a selection
 * change resends the selected unreceived mail instead of attaching to it. Elsewhere, selection
 * changes go through AttachToSelection, which reports a repeated, new or non-mail selection, and
 * then hand the item to the SelectionChange callback. The internal inline-response open and close
 * methods drive the visible olfrmExplorerDS form, polling in the background while no visible form
 * is available.
 */
using System;
using AddinExpress.OL;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;

using Marshal = System.Runtime.InteropServices.Marshal;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.Security.Principal;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Legacy;

namespace galvadex.Client.COMAddin.OL.Implementation
{
    /// <summary>
    /// Tracks the selected or inline-reply mail in one Outlook explorer and keeps the pellemex
    /// pane in step with it.
    /// </summary>
    public class CExplorerMailItemEventHandler : CMailItemEvents
    {
        /// <summary>
        /// Carries the MailItem, or null, that Explorer_SelectionChange(bool) passes to the
        /// SelectionChange callback.
        /// </summary>
        public class SelectionChangeEventArgs : EventArgs
        {
            public object Item { get; private set; }
            public SelectionChangeEventArgs(object item)
            {
                Item = item;
            }
        }

        public EventHandling.CInlineResponseMailItemEventHandler InlineResponseHandler { get; set; }

        /// <summary>
        /// Read by every event handler, then released and set to null in Dispose.
        /// </summary>
        private Explorer _explorer = null;
        public Explorer Explorer
        {
            get { return _explorer; }
        }

        /// <summary>
        /// Follows one explorer window (created by CMailItemEventHandlerCollection): its
        /// activation, selection changes, folder switches and closing.
        /// </summary>
        public CExplorerMailItemEventHandler(Explorer explorer)
        {
            _explorer = explorer;
            // The cast is needed because Explorer also has Activate and Close methods, and those
            // names hide the events on the plain Explorer interface.
            var events = (ExplorerEvents_10_Event)explorer;
            events.Activate += Explorer_Activate;
            events.SelectionChange += Explorer_SelectionChange;
            events.FolderSwitch += Explorer_FolderSwitch;
            events.Close += OnWindowClosed;
            // Run once by hand so that IsOutbox matches the starting folder before any
            // FolderSwitch event fires.
            Explorer_FolderSwitch();
        }

        private void Explorer_FolderSwitch()
        {
            using (var c = new CComContainer())
            {
                var folder = c.Add(_explorer.CurrentFolder);
                // A null current folder counts as not the Outbox.
                IsOutbox = folder != null && folder.IsOutbox();
            }
        }

        /// <summary>
        /// Stays false until AttachToSelection first finds a MailItem; Explorer_Activate uses it to
        /// attach on the first activation.
        /// </summary>
        private bool _attachedToSelection { get; set; }


        /// <summary>
        /// Set just before an Outbox resend so that the next SelectionChange event is consumed
        /// without any work.
        /// </summary>
        private bool ignoreNextSelectionChange = false;

        /// <summary>
        /// Returns false when the first selected MailItem matches GetCurrentItem, which means no
        /// reattach; null when the first selected item is not a MailItem, leaving the handlers as
        /// they were; true after attaching, including AttachHandlers(null) for an empty selection.
        /// </summary>
        private Nullable<bool> AttachToSelection()
        {
            using (var c = new CComContainer())
            {
                var selection = c.Add(_explorer.Selection);
                MailItem mailItem = null;

                if (selection != null && selection.Count >= 1)
                {
                    // Outlook collections are 1-based, so index 1 is the first selected item.
                    mailItem = selection[1] as MailItem;
                    if (mailItem != null)
                    {
                        // Captured before the flag is set, so that only the very first attach
                        // takes the startup path below.
                        var firstSelection = !_attachedToSelection;
                        _attachedToSelection = true;
                        try
                        {
                            if (mailItem.IsSame(GetCurrentItem(c)))
                            {
                                return false;
                            }
                        }
                        catch (Exception comE)
                        {
                            // A failed comparison is only logged, and the item is then attached as
                            // if it were new.
                            logger.Error(comE, "Cannot compare to previous selection. Might have been discarded message. Ignoring it.");
                        }                       
                        AttachHandlers(mailItem);
                        // On the first attach, control falls through to the final return true
                        // after logging; later attaches return true here, so both give the same
                        // result.
                        if (firstSelection)
                            logger.Trace("Starting up explorer. Triggering SelectionChange handler so we can set up the D/S for the selected item.");
                        else
                            return true;
                    }
                    else
                        return null; // Not a MailItem
                }
                else
                    AttachHandlers(null);
            }
            return true;
        }

        private void Explorer_Activate()
        {
            // The first activation of any explorer marks the add-in UI as ready.
            if (!AddinModule.IsUiReady)
            {
                AddinModule.IsUiReady = true;
            }
            if (!_attachedToSelection)
            {
                AttachToSelection();
            }
            OnActivate();
        }

        /// <summary>
        /// Returns false once a visible pane form has taken the reply, and true so that the polling
        /// loop tries again.
        /// </summary>
        private bool ContinueInlineResponse(_MailItem mi)
        {
            var form = AddinModule.CurrentInstance.paneExplorerDS.GetCurrentForm(EmbeddedFormStates.Visible) as olfrmExplorerDS;
            if (form != null)
            {
                form.DoInlineResponse((MailItem)mi);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same contract as ContinueInlineResponse, but the form receives the item as an inline
        /// draft.
        /// </summary>
        private bool ContinueInlineDraft(_MailItem mi, bool invoke)
        {
            var form = AddinModule.CurrentInstance.paneExplorerDS.GetCurrentForm(EmbeddedFormStates.Visible) as olfrmExplorerDS;
            if (form != null)
            {
                form.DoInlineDraft(mi);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the first selected item when it is a MailItem; a null explorer or any other item
        /// type gives null.
        /// </summary>
        internal static Microsoft.Office.Interop.Outlook.MailItem GetSelectedFromOutlook(Microsoft.Office.Interop.Outlook.Explorer Explorer)
        {
            if (Explorer == null)
            {
                return null;
            }

            var item = Explorer.Selection[1];

            if (item is MailItem)
            {
                return (MailItem)item;
            }

            return null;            
        }

        /// <summary>
        /// Raised only on the preview-pane path, and not when the same mail is reselected or an
        /// inline response takes over.
        /// </summary>
        public System.Action<SelectionChangeEventArgs> SelectionChange { get; set; }

        private void Explorer_SelectionChange()
        {
            // Consumes the flag set before an Outbox resend, skipping exactly one event.
            if (ignoreNextSelectionChange)
            {
                ignoreNextSelectionChange = false;
                return;
            }
            if (IsOutbox)
            {
                using (var c = new CComContainer()) {
                    var selection = c.Add(_explorer.Selection);
                    // Stays null unless the first selected item is a MailItem; the two ignore flags
                    // are set only when a resend happens.
                    MailItem mailItem = null;

                    if (selection != null && selection.Count >= 1)
                    {
                        mailItem = selection[1] as MailItem;
                        if (mailItem != null)
                        {
                            logger.Info("Selected item is in Outbox. Reseting Submitted state by sending.");
                        }
                        try
                        {
                            // Only mail with an empty ReceivedByEntryID is resent, so received
                            // items sitting in the Outbox are left alone.
                            if (mailItem != null && string.IsNullOrEmpty(mailItem.ReceivedByEntryID))
                            {
                                ignoreNextSelectionChange = true;
                                // Both flags are raised before Send so that the selection change
                                // and send that follow can be told apart from user actions.
                                COlUIHandler.IgnoreNextSend = true;
                                mailItem.Send();
                            }
                        }
                        catch (Exception z)
                        {
                            logger.Error(z);
                        }
                    }
                }
            }           
            else if (Explorer.IsPaneVisible(OlPane.olPreview))
            {
                Explorer_SelectionChange(true);
            }
            else
            {
                AttachToSelection();
            }
        }


        private void Explorer_SelectionChange(bool checkInline)
        {
            // In a disallowed folder the pane state becomes NotAvailable and the handlers are left
            // untouched.
            if (COlUtils.IsActiveExplorerCurrentFolderDisallowed(Explorer))
            {
                logger.Info("AttachToExplorer :: Current folder is not supported.");
                if (CurrentViewModel != null)
                {
                    CurrentViewModel.State = torvelia.Client.ToolbarUi.PelleMexState.NotAvailable;
                }
                return;
            }
            // While an inline response is open, selection changes are ignored until
            // ExplorerInlineResponseCloseEx clears the flag.
            if (!IsInlineResponse)
            {
                MailItem mi = null;

                using (var c = new CComContainer()) {
                    // ActiveInlineResponse exists from Outlook 2013, major version 15, and is read
                    // through dynamic binding.
                    if (AddinModule.CurrentInstance.HostMajorVersion >= 15 & checkInline)
                    {
                        dynamic dynExplorer = _explorer;
                        mi = c.Add(dynExplorer.ActiveInlineResponse as MailItem);
                    }                   

                    if (mi == null)
                    {
                        var result = AttachToSelection();
                        // Reselecting the same mail stops here, so the callback is not raised
                        // again.
                        if (result == false)
                        {
                            logger.Debug("Same mail item selected, stopping now.");
                            return;
                        }
                        else if (!result.HasValue)
                        {
                            // A non-mail selection drops the handlers reference, and the callback
                            // then receives null.
                            handlers = null;
                            logger.Debug("Non-MailItem selected.");
                        }
                        else if (handlers != null)
                        {
                            mi = handlers.GetCurrentItem(c) as MailItem;
                        }
                    }
                    else
                    {
                        // An open inline response takes priority over the selection: the handlers
                        // attach to it, and the callback is skipped.
                        AttachHandlers(mi);
                        IsInlineResponse = true;
                        return;
                    }


                    if (SelectionChange != null)
                    {
                        SelectionChange(new SelectionChangeEventArgs(mi));
                    }
                }
                
            }
        }

        /// <summary>
        /// Kept up to date by Explorer_FolderSwitch and checked first on every selection change.
        /// </summary>
        public bool IsOutbox { get; private set; }
        public bool IsAttached { get; private set; }
 		/// <summary>
 		/// Set by ExplorerInlineResponseOpenEx and by inline detection on selection change; cleared
 		/// by ExplorerInlineResponseCloseEx.
 		/// </summary>
 		public bool IsInlineResponse { get; private set; }
		
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        protected override void Dispose(bool disposing)
        {
            // Nulling the field after release makes a repeated Dispose skip the release.
            if (_explorer != null)
            {
                COlUtils.ReleaseCOMObjects(_explorer);
                _explorer = null;
            }
            base.Dispose(disposing);
        }
        
        public override CMailItemEvents.EAttachedTo AttachedTo { 
            get {
                using (var c = new CComContainer())
                {
                    // Reports InlineResponse only while IsInlineResponse is set, and Explorer
                    // otherwise.
                    return (IsInlineResponse) ? EAttachedTo.InlineResponse : EAttachedTo.Explorer;
                }
            } 
        }

        internal void ExplorerInlineResponseOpenEx(_MailItem mi, _Explorer _Explorer)
        {
            // Set before any other work so that selection changes during the open are ignored by
            // Explorer_SelectionChange(bool).
            IsInlineResponse = true;
            using (var c = new CComContainer())
            {
                var item = mi;

                logger.Info("ExplorerInlineResponseOpenEx :: called.");

                var parent = c.Add(item.Parent as MAPIFolder);

                // Finding the Outbox here only produces log entries; the flow below does not
                // depend on it.
                if (parent != null && parent.IsOutbox())
                {
                    logger.Info(string.Format("Creating instance. Folder '{0}'", parent.FolderPath));
                    logger.Info("Outbox folder found.");
                }

                var form = AddinModule.CurrentInstance.paneExplorerDS.GetCurrentForm(EmbeddedFormStates.Visible) as olfrmExplorerDS;

                // The drafts test reads the collection's active explorer, not this handler's
                // explorer.
                if (CMailItemEventHandlerCollection.Instance.ActiveExplorer.IsCurrentFolderDrafts())
                {
                    if (form == null)
                    {
                        // With no visible form yet, the draft is offered every 200 ms for up to 50
                        // tries (about 10 seconds); each attempt's result is awaited before the
                        // delay and decides whether to retry.
                        AddinModule.CurrentInstance.Runner.RunTaskInBackground<_MailItem>(async (m) =>
                        {
                            bool tryAgain = true;
                            var tries = 50;
                            while (tryAgain && tries > 0)
                            {
                                await AddinModule.CurrentInstance.Runner.Run<_MailItem>((m2) => tryAgain = ContinueInlineDraft(m2, true), m);
                                await System.Threading.Tasks.Task.Delay(TimeSpan.FromMilliseconds(200));
                                tries = tries - 1;
                                
                            }
                        }, mi);
                    }
                    else
                    {
                        form.DoInlineDraft(mi);
                    }
                }
                else if (form == null)
                {
                    WaitAndContinueInlineResponse(mi);
                }
                else
                {
                    // Only the direct path sets iaReplayMail before handing over the reply; the
                    // polled path calls DoInlineResponse alone.
                    form.currentAction = EInspectorAction.iaReplayMail;
                    form.DoInlineResponse((MailItem)mi);
                }
                OnActivate();
            }            
        }

        private void WaitAndContinueInlineResponse(_MailItem mailItem)
        {
            // Like the draft path this loop polls at most 50 times, 200 ms apart, and waits on
            // each attempt before the next.
            AddinModule.CurrentInstance.Runner.RunBackgroundTask<_MailItem>((mi) =>
            {
                bool TryAgain = true;
                var tries = 50;
                while (TryAgain && tries > 0)
                {
                    // The event blocks this background loop until the delegate has stored its
                    // result in TryAgain, so the loop condition reads that attempt's outcome.
                    var wait = new ManualResetEventSlim();
                    AddinModule.CurrentInstance.Runner.Run<_MailItem>((m) =>
                    {
                        TryAgain = ContinueInlineResponse(m);
                        wait.Set();
                    }, mi);
                    wait.Wait();
                    System.Threading.Thread.Sleep(TimeSpan.FromMilliseconds(200));
                    tries = tries - 1;
                }
            }, mailItem);
        }

        internal void ExplorerInlineResponseCloseEx(_Explorer _Explorer)
        {
            // Cleared first so that the guarded Explorer_SelectionChange(false) below can run;
            // passing false stops the closing inline response from being attached again.
            IsInlineResponse = false;
            using (var c = new CComContainer())
            {
                logger.Info("adxolEvents_ExplorerInlineResponseClose :: called.");

                var form = AddinModule.CurrentInstance.paneExplorerDS.GetCurrentForm(AddinExpress.OL.EmbeddedFormStates.Visible) as olfrmExplorerDS;

                if (form != null)
                {
                    form.DoCloseInlineResponse();
                    form.currentAction = EInspectorAction.iaReadMail;
                    form.Mode = olfrmExplorerDS.ExplorerPaneMode.ReadingMode;
                    logger.Debug("Calling Explorer_SelectionChange from within ExplorerInlineResponseCloseEx.");
                    Explorer_SelectionChange(false);
                    form.RefreshSelectedItem();
                }
                else
                {
                    // With no visible form, the form of the active explorer is tried next, and if
                    // that also fails the add-in returns to reading mode.
                    var e = c.Add(AddinModule.CurrentInstance.outlookApp.ActiveExplorer());
                    form = AddinModule.CurrentInstance.paneExplorerDS.GetForm(e) as olfrmExplorerDS;
                    if (form != null)
                    {
                        form.DoCloseInlineResponse();
                        form.currentAction = EInspectorAction.iaReadMail;
                        form.Mode = olfrmExplorerDS.ExplorerPaneMode.ReadingMode;
                        logger.Debug("Calling Explorer_SelectionChange from within ExplorerInlineResponseCloseEx.");
                        Explorer_SelectionChange(false);
                    }
                    else
                    {
                        AddinModule.CurrentInstance.ReturnToReadingMode(true);
                    }
                }
                OnActivate();
            }            
        }
    }
}

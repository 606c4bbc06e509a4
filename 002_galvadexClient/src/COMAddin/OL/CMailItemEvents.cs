/*
 * Tracks one Outlook mail item at a time for a host window (explorer, inspector, inline response
 * or item context menu) and intercepts that item's events to enforce secure-message rules. The
 * abstract outer class keeps a MailItemEventsHandlers instance in the handlers field.
 * AttachHandlers replaces that instance, and Detach disposes it after raising
 * BeforeMailItemDetach. For a reply, reply-all or forward, the nested handlers call TestMessage,
 * which either allows the action, blocks it, or reports that the secure message must be retrieved
 * first. In that last case RetrieveAndRestartAction fetches the message behind a progress dialog
 * and reissues the action. Two static flags, shared by every instance, gate draft saving and
 * reply/forward interception, and DisableSaveDraft and DisableReplyForward return disposables tied
 * to them by name.
 */
using galvadex.Client.COMAddin.OL.Implementation;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Bindings;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.Legacy.Messaging;
using galvadex.Client.COMAddin.OL.Legacy.Security;
using EO.WebBrowser;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Dialogs;
using torvelia.Client.ToolbarUi.Dialogs.Pages;
using torvelia.Client.ToolbarUi.Dialogs.WPF;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.Extensions;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Dialogs;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Services;
using ServiceStack;
using System.Threading;
using torvelia.MessageEnvelope;
using galvadex.Client.COMAddin.OL.Legacy;
using MelraRia.ClientLib.Extensions;

namespace galvadex.Client.COMAddin.OL
{
    using Outlook = Microsoft.Office.Interop.Outlook;
    using static FlagResetter<CMailItemEvents>;

    // http://www.add-in-express.com/creating-addins-blog/2011/06/06/outlook-events-ordering-items/

    public abstract partial class CMailItemEvents : IDisposable
    {
		/// <summary>
		/// Carries the name of a changed item property from the handlers' PropertyChange callback
		/// to subscribers of MailItemPropertyChange.
		/// </summary>
		public class MailItemPropertyChangeEventArgs : System.EventArgs
		{
			public string PropertyName { get; private set; }

			public MailItemPropertyChangeEventArgs(string n)
			{
				this.PropertyName = n;
			}
		}

		/// <summary>
		/// The finalizer passes false, and Dispose(bool) detaches only when disposing is true. A
		/// finalized instance therefore neither touches the COM item nor raises
		/// BeforeMailItemDetach.
		/// </summary>
		~CMailItemEvents()
        {
            Dispose(false);
        }

        /// <summary>
        /// Identifies where the owning instance is hosted. ShouldHandleEvent treats Explorer
        /// specially: only owners hosted elsewhere ever defer an event to another instance holding
        /// the same item.
        /// </summary>
        public enum EAttachedTo
        {
            Explorer,
            Inspector,
            InlineResponse,
            ItemContextMenu
        }

        /// <summary>
        /// Each concrete subclass reports its host here. MailItemReplyForwardHandler logs the value
        /// as text and passes it to ComposeActionRegistry.Push.
        /// </summary>
        public abstract EAttachedTo AttachedTo { get; }

        /// <summary>
        /// Raised by OnWindowClosed with this instance as the argument.
        /// </summary>
        public event Action<CMailItemEvents> WindowClosed;
        /// <summary>
        /// Raised by OnActivate before the add-in is told about user interaction.
        /// </summary>
        public event Action<CMailItemEvents> Activate;
        /// <summary>
        /// Fed by the handlers' PropertyChange callback; the lambda built in AttachHandlers raises
        /// it with this instance as the sender.
        /// </summary>
        public event EventHandler<MailItemPropertyChangeEventArgs> MailItemPropertyChange;

        /// <summary>
        /// MailItemEvents_Write reads this view model. It saves a draft only when the model is set,
        /// yields a mail item and is editing.
        /// </summary>
        public SecureMessageViewModel CurrentViewModel { get; set; }
        /// <summary>
        /// Detach clears this before the handlers are disposed.
        /// </summary>
        public string MessageGuid { get; set; }
		/// <summary>
		/// This flag is static, so it applies to every instance, and both SaveDraft overloads
		/// return immediately when it is set. DisableSaveDraft refers to it by nameof, so a rename
		/// must keep that reference in step.
		/// </summary>
		private static bool disableSaveDraft {get; set;}

        /// <summary>
        /// Static event raised by Detach for whichever instance is detaching. It fires before that
        /// instance's handlers are disposed, so subscribers can still reach the outgoing item.
        /// </summary>
        internal static event EventHandler<OnMailItemDetachEventArgs> BeforeMailItemDetach;

        /// <summary>
        /// This flag is static. When it is set, the Reply, ReplyAll and Forward handlers return
        /// before touching Cancel, so Outlook's own action goes ahead uninterrupted.
        /// </summary>
        private static bool disableReplyForward { get; set; }

        private readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Builds a FlagResetter over the static disableSaveDraft flag by name, with no instance.
        /// It is meant for a using block around work during which SaveDraft must not push drafts.
        /// </summary>
        public static IDisposable DisableSaveDraft()
        {
            return new FlagResetter<CMailItemEvents>(null, nameof(disableSaveDraft));
        }
        /// <summary>
        /// Same pattern for disableReplyForward. DoAction wraps its own Reply, ReplyAll and Forward
        /// calls in this, because those calls can raise the same item events these handlers
        /// intercept.
        /// </summary>
        public static IDisposable DisableReplyForward()
        {
            return new FlagResetter<CMailItemEvents>(null, nameof(disableReplyForward));
        }

        /// <summary>
        /// Returns null when no handlers are attached or when reading the held item throws. Callers
        /// must handle null, and the returned item is registered in the caller's container cc.
        /// </summary>
        public Microsoft.Office.Interop.Outlook._MailItem GetCurrentItem(CComContainer cc)
        {
            if (this.handlers == null)
            {
                return null;
            }
            try
            {
                return this.handlers.GetCurrentItem(cc);
            }
            catch
            {
                // In case of a closed message, can throw exception
                return null;
            }
        }

        /// <summary>
        /// The null-conditional invoke makes closing with no subscribers a no-op.
        /// </summary>
        protected void OnWindowClosed()
        {
            this.WindowClosed?.Invoke(this);
        }

        /// <summary>
        /// Subscribers run first, then the add-in receives the user-interaction signal. The Reply,
        /// Forward and Close handlers raise the same signal.
        /// </summary>
        protected void OnActivate()
        {
            if (this.Activate != null) { this.Activate(this); }
            AddinModule.CurrentInstance.RaiseUserInteraction();
        }

        /// <summary>
        /// Reads EntryID defensively. It returns null for a null item and also null when reading
        /// the property throws.
        /// </summary>
        private string GetEntryID(Outlook._MailItem item)
        {
            if (item == null)
            {
                return null;
            }
            try
            {
                return item.EntryID;
            }
            catch (Exception)
            {
                // catches inspectors
                return null;
            }
        }

        /// <summary>
        /// Always replaces the handlers, detaching any prior ones first so their events stop before
        /// new ones are hooked. A null item is only logged: it still gets a handlers instance, so
        /// handlers is non-null after a successful call even without an item. Exceptions are logged
        /// at Info and swallowed, which can leave handlers null once Detach has run.
        /// </summary>
        protected void AttachHandlers(Outlook.MailItem item)
        {
            try
            {
                // Remove events from prior items
                if (handlers != null)
                {
                    Detach();
                }

                if (item == null)
                {
                    logger.Info("Selected header (item is null).");
                }
                else if (!(item is Outlook.MailItem))
                {
                    logger.Info("Selected an item that's not a mail item.");
                }

                // The callback routes each property name reported by the item into this instance's
                // MailItemPropertyChange event through RaiseEvent.
                this.handlers = new MailItemEventsHandlers(this, item, propName => this.MailItemPropertyChange.RaiseEvent(this, new MailItemPropertyChangeEventArgs(propName)));
            }
            catch (Exception ex)
            {
                logger.Info(ex, "CMailItemEvents.AttachHandlers");
            }
        }

        /// <summary>
        /// Calling this again after a detach is a no-op. The order is: raise BeforeMailItemDetach,
        /// clear MessageGuid, then dispose the handlers. Every exception is caught, and the one
        /// whose message says the item was moved or deleted is expected for a vanished item, so it
        /// is not logged.
        /// </summary>
        protected void Detach()
        {
            if (handlers != null)
            {
                try
                {
                    BeforeMailItemDetach.RaiseEvent(this, new OnMailItemDetachEventArgs(this));

                    MessageGuid = null;
                    handlers.Dispose();
                }
                catch(Exception ex)
                {
                    if (ex.Message != "The item has been moved or deleted.")
                    {
                        logger.Error(ex, "Cannot dispose of current MailItem. Setting to null anyways.");
                    }
                    // ignored exception
                }

                // Sits outside the try, so a dispose that throws still leaves no handlers
                // attached.
                handlers = null;
            }
        }

        /// <summary>
        /// Compares the active explorer's current folder with the default Drafts folder, first by
        /// display name, then by reference. A folder with the same name as Drafts therefore also
        /// counts. Each COM object read along the way is added to cc, whose lifetime is the using
        /// block.
        /// </summary>
        public bool IsCurrentFolderDrafts()
        {
            using (var cc = new CComContainer())
            {
                var explorer = cc.Add(AddinModule.CurrentInstance.outlookApp.ActiveExplorer());
                var currentFolder = cc.Add(explorer.CurrentFolder);
                var ns = cc.Add(explorer.Session);
                var drafts = cc.Add(ns.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderDrafts));
                return currentFolder.Name == drafts.Name || currentFolder == drafts;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Does nothing when no handlers are attached. With disposing true it detaches; with false,
        /// the finalizer path, it leaves everything alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (handlers == null)
                return;

            if (disposing)
            {
                Detach();
            }
        }

        /// <summary>
        /// Forwards the isFinal flag to the handlers. Call this only while handlers are attached,
        /// because it dereferences handlers without a null check.
        /// </summary>
        public void DisposeMailItem(bool isFinal)
        {
            handlers.DisposeMailItem(isFinal);
        }

        protected partial class MailItemEventsHandlers : IDisposable
        {
            private readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

            /// <summary>
            /// The outer instance whose AttachedTo and CurrentViewModel these handlers consult.
            /// ShouldHandleEvent compares it against the other entries of
            /// CMailItemEventHandlerCollection.
            /// </summary>
            private readonly CMailItemEvents owner;
            /// <summary>
            /// Holds the tracked mail item. GetCurrentItem hands it out through GetCopy, using the
            /// caller's container.
            /// </summary>
            private readonly RcwHolder<Outlook.MailItem> _currentItem = RcwHolderFactory.Create<Outlook.MailItem>();
            private bool _disposed;
            
            /// <summary>
            /// Evaluated on first use, in LogEvent. The logged "original subject" is therefore the
            /// subject read at that first log call, not at construction.
            /// </summary>
            private readonly Lazy<string> itemSubject;
            /// <summary>
            /// BeforeDelete sets this to the EntryID being deleted. MailItemEvents_Close compares
            /// against it and clears it, so a close for that same item is passed through untouched.
            /// </summary>
            private string DeletingEntryId;
            private HashSet<Guid> savingMessages = new HashSet<Guid>();
            /// <summary>
            /// Per-instance set of message GUIDs that are in the first pass of the two-pass close.
            /// </summary>
            private HashSet<Guid> ClosingMessages = new HashSet<Guid>();
            /// <summary>
            /// Supplied by the owner; MailItemEvts_PropertyChange invokes it with each changed
            /// property name.
            /// </summary>
            private Action<string> onPropChange;
            public Outlook._MailItem GetCurrentItem(CComContainer cc)
            {
                return _currentItem.GetCopy(cc);
            }

            /// <summary>
            /// Stores the callback and owner, hands the item to the holder and prepares the lazy
            /// subject before AttachHandlers() runs. Every hooked handler therefore already sees a
            /// populated _currentItem.
            /// </summary>
            public MailItemEventsHandlers(CMailItemEvents owner, Outlook.MailItem item, Action<string> onPropChange)
            {
	            this.onPropChange = onPropChange;
                this.owner = owner;
                _currentItem.SetValue(item);
                itemSubject = new Lazy<string>(() => _currentItem?.Value?.Subject);
                AttachHandlers();
            }

            /// <summary>
            /// Records the EntryID of the item being deleted so that a later Close for the same
            /// item can be let through. Cancel is never set here, so the delete goes ahead. A
            /// failure to read EntryID is only logged.
            /// </summary>
            private void MailItemEvents_BeforeDelete(object Item, ref bool Cancel)
            {
                OutlookTransaction.Start("BFD", "MailItem:BeforeDelete");
                try
                {
                    DeletingEntryId = ((Outlook.MailItem)Item).EntryID;
                    logger.Info($"User is deleting mailitem with entry id={DeletingEntryId}");
                }
                catch(Exception e)
                {
                    logger.Error(e);
                }
            }

            /// <summary>
            /// Only opens a transaction; custom property changes are not forwarded to the owner.
            /// </summary>
            private void MailItemEvts_CustomPropertyChange(string Name)
            {
                OutlookTransaction.Start("CPC", "MailItem:CustomPropertyChange");
            }

            /// <summary>
            /// Starts a transaction, then passes the name to the owner's callback, which raises
            /// MailItemPropertyChange.
            /// </summary>
            private void MailItemEvts_PropertyChange(string name)
            {
                OutlookTransaction.Start("PCH", "MailItem:PropertyChange");
	            onPropChange?.Invoke(name);
            }

            /// <summary>
            /// Logs the event with the owner's concrete type name, the cached original subject and
            /// the new item's subject, writing "N/A" for either when it is missing.
            /// </summary>
            void LogEvent(string eventName, Outlook._MailItem eventItem)
            {
                var eventOwner = owner.GetType().Name;
                logger.Info("Event {0} occurred. Class name: {1}\r\nOriginal Message Subject: {2}\r\nNew Message Subject: {3}\r\n", eventName, eventOwner, itemSubject.Value == null ? "N/A" : itemSubject.Value, eventItem == null ? "N/A" : eventItem.Subject);
            }

            /// <summary>
            /// Decides whether this instance should act on an event. Explorer-hosted owners always
            /// do. For other hosts it scans the other instances in the collection and yields when
            /// one holds an item with the same EntryID. The exception is when the active explorer
            /// is in inline response mode: that match is then ignored. Instances without handlers,
            /// or whose item read throws, are skipped. Example: an inspector and the explorer both
            /// show the same message with no inline response, so the inspector returns false and
            /// the explorer handles the event.
            /// </summary>
            bool ShouldHandleEvent()
            {
                using (var cc = new CComContainer())
                {
                    var thisItem = GetCurrentItem(cc);
                    if (owner.AttachedTo != EAttachedTo.Explorer)
                    {
                        return !CMailItemEventHandlerCollection.Instance.Any(other =>
                                                    {
                                                        if (other == owner)
                                                        {
                                                            return false;
                                                        }

                                                        if (other.handlers == null)
                                                        {
                                                            return false;
                                                        }
                                                        try
                                                        {
                                                            var otherItem = other.handlers.GetCurrentItem(cc);

                                                            // A null item from the other instance never matches,
                                                            // so only a real EntryID equality causes this
                                                            // instance to yield.
                                                            if (otherItem != null && otherItem.EntryID == thisItem.EntryID)
                                                            {
                                                                if (CMailItemEventHandlerCollection.Instance.ActiveExplorer.IsInlineResponse)
                                                                {
                                                                    // This happens when the inspector window has the original email open and
                                                                    // the user is sending a reply. They created new inspector to send the reply.
                                                                    // Don't let the explorer handle events for that one because they shouldn't need the pellemex.
                                                                    // E.g. registering the marker
                                                                    logger.Trace("Explorer has the same message open but it's in inline response mode. OL would open up another new message in compose so we'll do the same.");
                                                                    return false;
                                                                }
                                                                logger.Trace("Inspector handler skipping event for Explorer handler to handle instead.");
                                                                return true;
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            logger.Error(ex, "Can't get other handlers current item. It's messed up so ignoring it.");
                                                        }

                                                        return false;
                                                    });
                    }
                    return true;
                }
            }

            /// <summary>
            /// Builds a fresh SecureMessageViewModel for a secure message that is not loaded yet,
            /// retrieves it behind a modal progress dialog, then reissues the action through
            /// DoAction. The binding must be activated and not blocked; otherwise a
            /// BindingException is thrown before any UI appears, and the reply and forward handlers
            /// catch it and show its text. ShowDialog blocks until the dialog closes, while all
            /// retrieval work runs on a task started when the progress page loads.
            /// </summary>
            private void RetrieveAndRestartAction(Outlook.MailItem parent, EMail2MsgType action)
            {
                var message = new SecureMessageViewModel();

                var selretecItem = COlState.GetSELRETECItem(parent, false);

                // penGuid must parse as a GUID. Guid.Parse throws otherwise, and the calling
                // handler's catch turns that into a cancelled action.
                var binderId = Guid.Parse(selretecItem.e2K.penGuid);

                var binding = SecureAccountBinding.FromMailItem(parent, binderId);

                if (!binding.IsActivated || binding.IsBlocked)
                {
                    logger.Info($"Can't activate/register while retrieving and restarting action: {action}. User must retrieve it first.");
                    throw new BindingException(binding, ToolbarErrorCodes.BindingNotActivated, MelraRiaResources.Instance["Dialogs.NoAccountForMessageBody"], MelraRiaResources.Instance["Dialogs.NoAccountForMessageTitle"]);
                }

                // The session is looked up here, synchronously; the background task below obtains
                // its client from it.
                var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);
                message.Binding = binding;
                message.PenInfo = new PenInformation() { AccountEmailAddress = binding.PortalUser, PenGuid = binderId.ToString("D") };

                // Fire-and-forget: portal information fills message.PenInfo in the background
                // while the rest of the model is built and retrieval starts. Failures are only
                // logged, and nothing waits on this task.
                Task.Run(async () =>
                   {
                       try
                       {
                           var client = await session.GetClient(true, false);
                           await PortalInformationRetriever.RetrievePortalInfo(message.PenInfo, client, binding, session, message.Token).ConfigureAwait(false);
                       }
                       catch(Exception ex)
                       {
                           logger.Error(ex, "Couldn't get PenInfo.");
                       }
                   });

                message.Subject = parent.Subject;
                message.Details.Sender = selretecItem.e2K.sender;

                // Sets the model up as a received message carrying the parent's entry id and
                // torvelia item id. TestMessage and the retrieved-messages store later look
                // messages up by these values.
                message.IsInbox = true;
                message.EntryId = parent.EntryID;
                message.OutlookId = parent.GetTorveliaItemId();

                // Temp Body, not used for secure messages
                message.Details.ContainsImBody = selretecItem.containsIMBody;
                message.Details.ImBody = selretecItem.imBody;
                message.Details.ImBodyFormat = selretecItem.imBodyFormat.ToString();

                // Final Body
                message.Details.BodyFormat = selretecItem.msgFormat == EMail2Format.mfText ? MessageBodyFormatEnum.Text : MessageBodyFormatEnum.Html;
                // The notification body reuses the temporary body, and its HTML flag is true only
                // for mfHtml. By contrast, the final BodyFormat maps only mfText to Text and every
                // other format to Html.
                message.NotificationBody = selretecItem.imBody;
                message.IsNotificationHtml = selretecItem.imBodyFormat == EMail2Format.mfHtml;
                // When the new model has no participants, the sender is added as the only one,
                // with recipient type "FR:".
                if(!message.Participants.Any())
                {
                    message.Participants.Add(new PelleMexParticipant() { RecipientType = "FR:", EmailAddress = selretecItem.e2K.sender });
                }

                // E2k is built from the model as filled so far, plus the retrieval status, so the
                // assignments above must come first.
                message.E2k = SecureMessageViewModelToSelretec.MakeE2k(message, selretecItem.retrievalStatus);
                message.RetrievalStatus = selretecItem.retrievalStatus.ToString();
                                
                message.IsRetrieved = false;

                // Signature contains the true GUID. This will get fixed further in MakeE2K if it's needed.
                Guid guid;

                // GUID fallback: msgGUID is tried first, then the envelope's mailGUID if the GUID
                // is still empty. A failed parse yields Guid.Empty, so the model can end up with
                // no GUID when both values are blank or malformed.
                if (message.MessageGuid == default(Guid))
                {
                    Guid.TryParse(selretecItem.msgGUID, out guid);
                    message.MessageGuid = guid; // Hopefully you get a value from the SELRETEC item. Does it need to be saved in the cert somewhere?                    
                }

                if (message.MessageGuid == default(Guid) && selretecItem.e2K != null)
                {
                    Guid.TryParse(selretecItem.e2K.mailGUID, out guid);
                    message.MessageGuid = guid;
                }

                // Used to retrieve the view model using RetrievedMessages, easier than using the SELRETEC item results. Hopefully this hasn't broken older messages!
                message.SetMailItem(parent);

                var tokenSource = new CancellationTokenSource();

                // A single retriever is reused across every pass of the password loop.
                var retriever = new MessageRetriever();

                var progressForm = new PageDialog();
                progressForm.SetOwnerToMainWindow();
                var progressPage = new torvelia.Client.ToolbarUi.Dialogs.Pages.ProgressPage();
                var progressVm = new ProgressViewModel();
                var cts = new CancellationTokenSource();
                var token = cts.Token;

                progressPage.DataContext = progressVm;
                
                // The close command closes the progress dialog with result true; the view model
                // exposes it to the page.
                var closeCommand = new CloseCommand(closeResult: true);
                closeCommand.CloseRequested += BasicCommand.CreateCloseHandler(progressForm);
                progressVm.CloseCommand = closeCommand;

                progressForm.ViewPanel.Push(progressPage);

                // Declared null first so the lambda can refer to itself. It unhooks on the first
                // Loaded, so a later Loaded, such as when the page is pushed again after a
                // password prompt, does not start a second retrieval task.
                RoutedEventHandler loadedHandler = null;
                loadedHandler = (s, e) =>
                {
                    progressPage.Loaded -= loadedHandler;
                    ProgressViewModel.ProgressMessage progMsg = null;
                    Task.Run(async () =>
                    {
                        try
                        {
                            // UI objects are touched only through the dialog's Dispatcher, because
                            // this code runs on a thread-pool task.
                            progressForm.Dispatcher.Invoke(() =>
                            {
                                progMsg = progressVm.AddProgressMessage(MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.LOADING_MESSAGE]);
                            });

                            string password = null;

                            // A password already stored on the options is decrypted and used on
                            // the first attempt.
                            if (!string.IsNullOrEmpty(message.Options.FyeoUnlockPassword))
                            {
                                password = CCryptoEngine.Decrypt(message.Options.FyeoUnlockPassword);
                            }

                            // Each pass retrieves once. On success it closes the dialog, then
                            // either refuses a disallowed reply or forward (hiding the message if
                            // needed) or performs the action, and stops. On failure for an FYEO or
                            // confidential message it asks for a password and tries again, and an
                            // empty answer closes the dialog and stops.
                            while (true)
                            {
                                var result = await RetrieveOnly(action, message, token, retriever, password);
                                if (result)
                                {
                                    progressForm.Dispatcher.Invoke(() => progMsg.IsDone = true);
                                    // The 200 ms pause lets the user see the progress message
                                    // marked done before the dialog closes.
                                    await Task.Delay(TimeSpan.FromMilliseconds(200));

                                    progressForm.Dispatcher.Invoke(() => progressForm.Close());

                                    // AllowReply and AllowForward are read here, after a
                                    // successful retrieval, from the options as the retrieval left
                                    // them.
                                    if (!message.Options.AllowReply)
                                    {
                                        if (action == EMail2MsgType.reply || action == EMail2MsgType.replyAll)
                                        {
                                            ToolbarMessage.ShowOk(MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.REPLY_DISABLED.TEXT], MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.REPLY_DISABLED.TITLE]);
                                            MessageHiding.HideMessageIfNeeded(owner, message, null, false, false);
                                            break;
                                        }
                                    }
                                    if (!message.Options.AllowForward)
                                    {
                                        if (action == EMail2MsgType.forward)
                                        {
                                            ToolbarMessage.ShowOk(MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.FORWARD_DISABLED.TEXT], MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.FORWARD_DISABLED.TITLE]);
                                            MessageHiding.HideMessageIfNeeded(owner, message, null, false, false);
                                            break;
                                        }
                                    }

                                    // We may have lost out token by the async does on the event.
                                    await DoAction(action, message);
                                    break;
                                }

                                // RetrieveOnly sets IsFYEO or IsConfidential when the server
                                // rejects a missing or wrong password, which is what routes a
                                // failed pass here.
                                if (message.Options.IsFYEO || message.Options.IsConfidential)
                                {
                                    var confirmVm = await ConfirmFyeoPasswordIfNeeded(progressForm, token);

                                    // The confirmed password is kept encrypted on the options for
                                    // later use and in clear in the local variable for the next
                                    // RetrieveOnly call. Cancel leaves ConfirmedPassword unset, so
                                    // password ends up null or empty and the loop ends below.
                                    message.Options.FyeoUnlockPassword = CCryptoEngine.Encrypt(confirmVm.ConfirmedPassword);
                                    password = confirmVm.ConfirmedPassword;

                                    if (string.IsNullOrEmpty(password))
                                    {
                                        progressForm.Dispatcher.Invoke(() => progressForm.Close());
                                        break;
                                    }

                                    // The progress page is pushed again through the add-in's
                                    // Runner, not the dialog Dispatcher, before looping back for
                                    // the next attempt.
                                    AddinModule.CurrentInstance.Runner.Run(() => progressForm.ViewPanel.Push(progressPage));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception ends the loop. The dialog is closed on its Dispatcher,
                            // and for a ZendaVo services error carrying a numeric code, that code
                            // decides which message is shown.
                            logger.Error(ex);
                            progressForm.Dispatcher.Invoke(() =>
                           {
                               progressForm.Close();


                               // Stays -1 when there is no parsable code, so only a real recalled
                               // code takes the recalled branch.
                               int statusCode = -1;

                               var secureException = ex as MelraRia.ClientLib.ZendaVoServicesException;

                               if (secureException != null && secureException.Response != null && !string.IsNullOrEmpty(secureException.Response.ErrorCode))
                               {
                                int.TryParse(secureException.Response.ErrorCode, out statusCode);
                               }

                               // A recalled message is marked hidden and recalled, and its Outlook
                               // body is replaced, before the user is told.
                               if (statusCode == ((int)torvelia.MessageEnvelope.EE2mReject.rjRecalled))
                               {
                                   message.RetrievalStatus = Ee2mRetrievalStatus.rsHidden.ToString();
                                   message.IsRecalled = true;
                                   RecalledMessageHandler.ReplaceBody(parent, message);

                                   ToolbarMessage.ShowOk(MelraRiaResources.Instance[MelraRiaResourceKey.Message.MESSAGE_RECALLED_CONTENT], MelraRiaResources.Instance[MelraRiaResourceKey.Message.MESSAGE_RECALLED]);
                               }
                               else
                               {
                                   ToolbarMessage.ShowOk(MelraRiaResources.Instance[MelraRiaResourceKey.ViewMessage.PROBLEM.TEXT], MelraRiaResources.Instance[MelraRiaResourceKey.ViewMessage.PROBLEM.TITLE]);
                               }
                           });
                        }
                    });
                };

                progressPage.Loaded += loadedHandler;

                // Modal. It returns once the dialog closes, which happens before DoAction runs, so
                // the reissued action can still be in progress on the background task.
                progressForm.ShowDialog();

            }

            /// <summary>
            /// Shows the password confirmation page on the dialog's Dispatcher, then awaits a
            /// ManualResetEventSlim that Confirm or Cancel sets, so the calling thread is not
            /// blocked. Confirm requires a non-empty password that matches its confirmation;
            /// otherwise it flags the error on the view model and the wait continues. On success
            /// Confirm copies the password into ConfirmedPassword and pops the page. Cancel only
            /// clears ConfirmPassword, so the returned view model then has no ConfirmedPassword.
            /// </summary>
            static async Task<FyeoConfirmPasswordVm> ConfirmFyeoPasswordIfNeeded(PageDialog pageDialog, CancellationToken token)
            {
                FyeoConfirmPasswordVm confirmVm = null;

                var evt = new ManualResetEventSlim();

                pageDialog.Dispatcher.Invoke(() =>
                {
                    confirmVm = new FyeoConfirmPasswordVm();
                    confirmVm.ConfirmationMessage = MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.PASSWORD_REQUIRED.TEXT];
                    confirmVm.ConfirmationTitle = MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.PASSWORD_REQUIRED.TITLE];
                    confirmVm.ConfirmButtonCaption = MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.PASSWORD_REQUIRED.CONFIRM];
                    confirmVm.Password = "";
                    confirmVm.ConfirmPassword = "";

                    confirmVm.ConfirmCommand = new ActionCommand(() =>
                    {
                        var vm = confirmVm;
                        if (vm.Password.Length == 0)
                        {
                            vm.ShowEmptyError = true;
                            return;
                        }
                        if (!vm.IsMatch)
                        {
                            vm.ShowError = true;
                            return;
                        }

                        vm.ConfirmedPassword = vm.Password;
                        pageDialog.ViewPanel.Pop();
                        evt.Set();
                    });

                    confirmVm.CancelCommand = new ActionCommand(() =>
                    {
                        confirmVm.ConfirmPassword = null;
                        evt.Set();
                    });

                    var confirmPage = new FyeoPasswordConfirmPage();
                    confirmPage.DataContext = confirmVm;

                    pageDialog.ViewPanel.Push(confirmPage);
                });

                // AsTask turns the wait handle into an awaitable task, letting the background loop
                // await the user's choice.
                await evt.WaitHandle.AsTask();

                return confirmVm;
            }

            /// <summary>
            /// Runs one retrieval attempt. For a server rejection of a wrong or missing FYEO
            /// password, or a wrong confidential password, it updates the options and returns
            /// false. Any other server error code is rethrown. FYEOStatus moves from Unknown to
            /// IncorrectPassword on the first such rejection and to Cancelled on every later one.
            /// Example: a first wrong password gives IncorrectPassword, and a second gives
            /// Cancelled.
            /// </summary>
            static async Task<bool> RetrieveOnly(EMail2MsgType action, SecureMessageViewModel message, CancellationToken token, MessageRetriever retriever, string password)
            {
                var result = false;

                try
                {
                    result = await retriever.RetrieveMessage(message, password, token, true, true, null);

                    // Runs whenever RetrieveMessage returns without throwing, even if it returned
                    // false. It stores the compose action on the model and marks the mail item as
                    // forwarded or replied with the matching compose action.
                    using (var cc = new CComContainer())
                    {
                        message.ComposeAction = action;
                        AddinModule.CurrentInstance.RetrievedMessages.MarkAsForwardReply(message.GetMailItem(cc), ComposeActionRegistry.ToComposeAction(action));
                    }
                }
                catch (MelraRia.ClientLib.ZendaVoServicesException exception)
                {
                    switch (int.Parse(exception.Response.ErrorCode))
                    {
                        case (int)EE2mReject.rjFyeoPasswordWrong:
                            if (message.Options.FYEOStatus == FyeoStatus.Unknown)
                            {
                                message.Options.FYEOStatus = FyeoStatus.IncorrectPassword;
                            }
                            else
                            {
                                message.Options.FYEOStatus = FyeoStatus.Cancelled;
                            }
                            message.Options.IsFYEO = true;
                            break;
                        case (int)EE2mReject.rjConfidentialPasswordWrong:
                            if (message.Options.FYEOStatus == FyeoStatus.Unknown)
                            {
                                message.Options.FYEOStatus = FyeoStatus.IncorrectPassword;
                            }
                            else
                            {
                                message.Options.FYEOStatus = FyeoStatus.Cancelled;
                            }
                            message.Options.IsConfidential = true;
                            break;
                        case (int)EE2mReject.rjFyeoPasswordMissing:
                            if (message.Options.FYEOStatus == FyeoStatus.Unknown)
                            {
                                message.Options.FYEOStatus = FyeoStatus.IncorrectPassword;
                            }
                            else
                            {
                                message.Options.FYEOStatus = FyeoStatus.Cancelled;
                            }
                            message.Options.IsFYEO = true;
                            break;
                        default:
                            throw;
                    }
                    return false;
                }

                return result;
            }

            /// <summary>
            /// Combines RetrieveOnly and DoAction, running the action only when retrieval returned
            /// true. The retrieval result is returned either way.
            /// </summary>
            static async Task<bool> RetrieveThenDoAction(EMail2MsgType action, SecureMessageViewModel message, CancellationToken token, MessageRetriever retriever, string password)
            {
                var result = await RetrieveOnly(action, message, token, retriever, password);
                if (result)
                {
                    await DoAction(action, message);
                }

                return result;
            }

            /// <summary>
            /// Runs on the add-in's Runner. It creates the reply, reply-all or forward from the
            /// retrieved message's mail item and displays it, then hides the original if needed,
            /// saving the original when HideMessageIfNeeded returns true. Any other action value
            /// returns without creating anything.
            /// </summary>
            static async Task DoAction(EMail2MsgType action, SecureMessageViewModel message)
            {
                await AddinModule.CurrentInstance.Runner.Run(() =>
                 {
                     using (DisableReplyForward())
                     using (var cc = new CComContainer())
                     {
                         var mailItem = message.GetMailItem(cc);
                         Outlook.MailItem replyMail = null;
                         switch (action)
                         {
                             case EMail2MsgType.forward:
                                 replyMail = cc.Add(mailItem.Forward());
                                 break;
                             case EMail2MsgType.reply:
                                 replyMail = cc.Add(mailItem.Reply());
                                 break;
                             case EMail2MsgType.replyAll:
                                 replyMail = cc.Add(mailItem.ReplyAll());
                                 break;
                             default:
                                 return;
                         }

                         replyMail.Display();

                         if (MessageHiding.HideMessageIfNeeded(null, message, null, false, false))
                         {
                             message.GetMailItem(cc).Save();
                         }
                     }
                 });
            }

            /// <summary>
            /// Handles Outlook's forward event. Cancel starts true, so every early return blocks
            /// the forward unless a path clears it. Only the disableReplyForward exit runs earlier
            /// and leaves Cancel as Outlook passed it. The order is: test the message, retrieve and
            /// restart if it is not loaded, check that the account's service settings allow
            /// forwarding, then clear Cancel and let MailItemReplyForwardHandler prepare the
            /// compose. Exceptions show a contact-support dialog and cancel.
            /// </summary>
            private void MailItemEvents_Forward(object Forward, ref bool Cancel)
            {
                try
                {
                    OutlookTransaction.Start("FWD", "Mail:Forward");
                    AddinModule.CurrentInstance.RaiseUserInteraction();

                    if (disableReplyForward)
                    {
                        return;
                    }

                    Cancel = true;
                    var forwardMail = Forward as Outlook._MailItem;
                    if (forwardMail != null) { LogEvent("Forward", forwardMail); }

                    using (var cc = new CComContainer())
                    {
                        var currentItem = GetCurrentItem(cc);

                        // TestMessage returns true to allow the action and false to block it (the
                        // user has already been told why). Null means a secure message that is not
                        // loaded yet. That case is retrieved and the forward is reissued by
                        // RetrieveAndRestartAction.
                        var testResult = TestMessage(currentItem, vm => vm.Options.AllowForward && !vm.IsRecalled && !vm.IsExpired && !vm.IsHidden(),
                                                     MelraRiaResourceKey.ViewCompose.FORWARD_DISABLED.TITLE, MelraRiaResourceKey.ViewCompose.FORWARD_DISABLED.TEXT);

                        if (testResult == false)
                        {
                            return;
                        }

                        if (testResult == null)
                        {
                            try
                            {
                                // After RetrieveAndRestartAction returns, Cancel is still true.
                                // Outlook's original forward is dropped, and the restarted action
                                // opens its own new item instead.
                                RetrieveAndRestartAction((Outlook.MailItem)currentItem, EMail2MsgType.forward);
                            }
                            catch (BindingException be)
                            {
                                ToolbarMessage.ShowMessage(be.Message, be.Title, EMail2MsgBoxType.selretecOK);
                                Cancel = true;
                                return;
                            }
                            catch (Exception ex)
                            {
                                Cancel = true;
                                logger.Warn(ex, "Cancelling forward. Possibly clicking too soon.");
                            }
                            return;
                        }

                        // A second copy of the same current item, used for the SELRETEC lookup and
                        // passed on to the reply/forward handler.
                        var parent = GetCurrentItem(cc);
                        var selretecItem = COlState.GetSELRETECItem(parent, false);
                        if (selretecItem?.e2K != null)
                        {
                            var binding = SecureAccountBinding.FromMailItem(parent, Guid.Parse(selretecItem.e2K.penGuid));
                            var serviceSettings = binding.ServiceSettings;

                            // A missing settings object, or a ForwardMessage setting that is
                            // absent or not enabled, blocks the forward with the
                            // guests-can't-forward text used as both body and title.
                            if (serviceSettings == null || serviceSettings.ForwardMessage?.Enabled != true)
                            {
                                ToolbarMessage.ShowOk(MelraRiaResources.Instance["Message.Permission.GuestsCantForward"], MelraRiaResources.Instance["Message.Permission.GuestsCantForward"]);
                                Cancel = true;
                                return;
                            }
                        }

                        // Clearing Cancel lets Outlook's own forward proceed.
                        // MailItemReplyForwardHandler sets it again if it throws.
                        Cancel = false;

                        if (_currentItem.Value != null && ShouldHandleEvent())
                        {
                            // Passes 356 as the button id (Reply and ReplyAll pass 354 and 355),
                            // along with the new forward item, so that item's own security state
                            // is checked as well.
                            MailItemReplyForwardHandler(parent, 356, ref Cancel, Forward as Outlook._MailItem);
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "Event handler threw exception. Cannot allow action.");
                    EventError(ex);
                    Cancel = true;
                }
            }
            
            /// <summary>
            /// Follows the Forward flow without the service-settings check, using the reply
            /// condition and the REPLY_DISABLED texts. The response item is logged only once the
            /// action has been allowed.
            /// </summary>
            private void MailItemEvents_ReplyAll(object Response, ref bool Cancel)
            {
                try
                {
                    OutlookTransaction.Start("RPA", "MailItem:ReplyAll");
                    AddinModule.CurrentInstance.RaiseUserInteraction();

                    if (disableReplyForward)
                    {
                        return;
                    }

                    Cancel = true;
                    using (var cc = new CComContainer())
                    {
                        var currentItem = GetCurrentItem(cc);

                        var testResult = TestMessage(currentItem, vm => vm.Options.AllowReply && !vm.IsRecalled && !vm.IsExpired && !vm.IsHidden(),
                                                     MelraRiaResourceKey.ViewCompose.REPLY_DISABLED.TITLE, MelraRiaResourceKey.ViewCompose.REPLY_DISABLED.TEXT);
                        
                        if (testResult == false)
                        {
                            return;
                        }

                        if (testResult == null)
                        {
                            try
                            {
                                RetrieveAndRestartAction((Outlook.MailItem)currentItem, EMail2MsgType.replyAll);
                            }
                            catch (BindingException be)
                            {
                                ToolbarMessage.ShowMessage(be.Message, be.Title, EMail2MsgBoxType.selretecOK);
                                Cancel = true;
                                return;
                            }
                            catch (Exception ex)
                            {
                                Cancel = true;
                                logger.Warn(ex, "Cancelling reply all. Possibly clicking too soon.");
                            }
                            return;
                        }

                        Cancel = false;

                        var respMail = Response as Outlook._MailItem;
                        if (respMail != null) { LogEvent("ReplyAll", respMail); }

                        logger.Info("MailItemEvents_ReplyAll ::: Reply All action occuring.");
                        if (_currentItem.Value != null && ShouldHandleEvent())
                        {
                            // Unlike Forward, no response item is passed, so the olForward
                            // parameter of MailItemReplyForwardHandler stays null.
                            MailItemReplyForwardHandler(currentItem, 355, ref Cancel);
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "Event handler threw exception. Cannot allow action.");
                    EventError(ex);
                    Cancel = true;
                }
            }

            /// <summary>
            /// Finds the view model for the item and returns true to allow, false to block after
            /// telling the user, or null when a secure message is not loaded. Lookup order: first,
            /// models with the same torvelia item id that are not being edited and have a mail
            /// item; then the retrieved-messages store by entry id. The rules then apply in order:
            /// a model that is not ready blocks; a ready model that is neither secure nor galvadex
            /// allows; a blocked binding blocks; finally the action condition is tested.
            /// </summary>
            private bool? TestMessage(Outlook._MailItem currentItem, Func<SecureMessageViewModel, bool> condition, string titleKey, string msgKey)
            {
                var currentKey = currentItem.GetTorveliaItemId();
                SecureMessageViewModel parentMsg = null;


                // by torvelia item id (if it has one)
                if (!string.IsNullOrEmpty(currentKey))
                {
                    // Among the matches, the first with a mail item is taken, and any later one
                    // connected to a view replaces it, so the last connected match wins. Example:
                    // candidates A (not connected), B (connected) and C (connected) give C.
                    foreach (var msg in SecureMessageViewModel.All.Where(msg => msg.OutlookId == currentKey && !msg.IsEditing))
                    {
                        var mailItem = msg.HasMailItem();
                        if (mailItem)
                        {
                            if (parentMsg == null)
                            {
                                parentMsg = msg;
                            }

                            if (msg.IsConnectedToView)
                            {
                                parentMsg = msg;
                            }
                        }
                    }
                }

                // by entryid (probably null at this point)
                if (parentMsg == null)
                {
                    parentMsg = AddinModule.CurrentInstance.RetrievedMessages.GetMessageByEntryId(currentItem);

                    if (parentMsg != null)
                    {
                        logger.Info($"Found parent message using entry id {currentItem.EntryID}, subject: {parentMsg.Subject}");
                    }
                    else
                    {
                        logger.Info($"Didn't find parent message view model. Entry ID: {currentItem?.EntryID}, Torvelia ID: {currentKey}.");
                    }

                }
                else
                {
                    logger.Info($"Found parent message with torvelia item id: {currentKey}, subject: {parentMsg.Subject}");
                }

                // As a performance improvement, we try to look in the web client's message cache
                // for a message with matching guid that has a status of "recalled".
                // In order for a recall to work on an RC endpoint, they need to use the portal,
                // so eventually, we'll catch up and correct the status returned due to
                // whether in portal or not.
                if (parentMsg != null)
                {
                    // A recalled status found in the client's cache is copied onto the model, so
                    // the condition check below blocks the action as recalled.
                    if (CheckCacheForRecallStatus(currentItem, parentMsg)?.IsRecalled == true)
                    {
                        parentMsg.IsRecalled = true;
                    }
                }

                if (parentMsg != null)
                {
                    if (!parentMsg.IsReady)
                    {
	                    // A model that is not ready always blocks; an FYEO one also shows a
	                    // warning first.
	                    if (parentMsg.Options.IsFYEO)
	                    {
		                    ToolbarMessage.ShowOk(
			                    MelraRiaResources.Instance["*" + MelraRiaResourceKey.Pellemex.FYEO_WARNING],
			                    MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.FYEO_LONG]);
	                    }
	                    return false;
                    }
                    // Plain mail that is ready is allowed without evaluating the action condition.
                    if (parentMsg.IsReady && !parentMsg.IsSecure && !parentMsg.IsGalvadex)
                    {
                        return true;
                    }

                    // This shouldn't be possible anymore because it requires an active binding so we noop if not blocked.
                    if (parentMsg?.Binding?.IsBlocked == true)
                    {
                        logger.Info("Blocking action because activation.status != allowed.");
                        ToolbarMessage.ShowOk(MelraRiaResources.Instance["Composing.ProhibitedAction.Body"],
                                              MelraRiaResources.Instance["Composing.ProhibitedAction.Title"]);
                        return false;
                    }

                    // On a failed condition, expired and recalled are reported first. A hidden
                    // message returns null so the caller retrieves it. Anything else shows the
                    // action-specific text from titleKey and msgKey.
                    if (!condition(parentMsg))
                    {
                        if (parentMsg.IsExpired)
                        {
                            logger.Info("Blocking action because message is expired.");
                            // Replaces the "{date}" placeholder with the expiry date. Reading
                            // ExpiryDate.Value requires an expired message to carry one.
                            ToolbarMessage.ShowOk(MelraRiaResources.Instance.GetString("*" + MelraRiaResourceKey.Message.MESSAGE_EXPIRED_CONTENT).Replace("{date}", parentMsg.TrackingInfo.ExpiryDate.Value.ToString("MMM dd yyyy\\, h:mm tt")),
                                                  MelraRiaResources.Instance[MelraRiaResourceKey.Message.MESSAGE_EXPIRED]);
                        }
                        else if (parentMsg.IsRecalled)
                        {
                            logger.Info("Blocking action because message is recalled.");
                            ToolbarMessage.ShowOk(MelraRiaResources.Instance.GetString("*" + MelraRiaResourceKey.Message.MESSAGE_RECALLED_CONTENT),
                                                  MelraRiaResources.Instance[MelraRiaResourceKey.Message.MESSAGE_RECALLED]);
                        }
                        else if (parentMsg.IsHidden())
                        {
                            logger.Info("Mesage is hidden. Needs to be loaded.");
                            return null;
                        }
                        else
                        {
                            logger.Info("Blocking action because message did not match action specific condition.");
                            ToolbarMessage.ShowOk(MelraRiaResources.Instance[msgKey], MelraRiaResources.Instance[titleKey]);
                        }

                        return false;
                    }
                }
                else
                {
                    if (currentItem.IsSecureMessage() )
                    {
                        logger.Debug("No parent view model found. Message contains signature. Message not retrieved.");
                        return null; // message contains a signature. But the message not exists in cache. so pending retrieve.
                    }
                }
                

                return true;
            }

            /// <summary>
            /// Consults the session client's cache for the message's status. It returns a new model
            /// with IsRecalled set when the cached entry's status is Recalled, and null when a
            /// cached entry has any other status. It returns the parentMsg it was given when there
            /// is no SELRETEC item, binding, session, parsable GUID or cache entry. The GUID comes
            /// from msgGUID, falling back to the envelope's mailGUID.
            /// </summary>
            private static SecureMessageViewModel CheckCacheForRecallStatus(Outlook._MailItem currentItem, SecureMessageViewModel parentMsg)
            {
                var selretecItem = COlState.GetSELRETECItem(currentItem, false);

                if (selretecItem != null)
                {
                    var binding = SecureAccountBinding.FromMailItem(currentItem, Guid.Parse(selretecItem.e2K.penGuid));
                    if (binding != null)
                    {
                        var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);
                        if (session != null)
                        {
                            var client = session.GetClientSync();
                            Guid guid;

                            if (Guid.TryParse(selretecItem.msgGUID, out guid) || Guid.TryParse(selretecItem.e2K.mailGUID, out guid))
                            {
                                GetMessageResponse msg = client.LookInCache<GetMessageResponse>(new GetMessage { MessageGuid = guid });


                                if (msg != null)
                                {
                                    MessageStatusEnum msgStatus;
                                    EnumConverter.EnumTryParse(msg.Status, out msgStatus);
                                    parentMsg = new SecureMessageViewModel();
                                    parentMsg.TrackingInfo.StatusEnum = msgStatus;
                                    parentMsg.MessageGuid = msg.Guid;
                                    parentMsg.IsRecalled = msgStatus == MessageStatusEnum.Recalled;

                                    if (!parentMsg.IsRecalled)
                                    {
                                        parentMsg = null;
                                    }
                                }
                            }
                        }
                    }
                }
                return parentMsg;
            }
            /// <summary>
            /// Follows the ReplyAll flow with button id 354. Here the response item is logged
            /// before the null check, so a pending retrieval is logged too.
            /// </summary>
            private void MailItemEvents_Reply(object Response, ref bool Cancel)
            {
                try
                {
                    OutlookTransaction.Start("RP", "MailItem:Reply");
                    AddinModule.CurrentInstance.RaiseUserInteraction();

                    if (disableReplyForward)
                    {
                        return;
                    }

                    Cancel = true;
                    using (var cc = new CComContainer())
                    {
                        var currentItem = GetCurrentItem(cc);
                        
                        var testResult = TestMessage(currentItem, vm => vm.Options.AllowReply && !vm.IsRecalled && !vm.IsExpired && !vm.IsHidden(),
                                                     MelraRiaResourceKey.ViewCompose.REPLY_DISABLED.TITLE, MelraRiaResourceKey.ViewCompose.REPLY_DISABLED.TEXT);
                        if (testResult == false)
                        {
                            return;
                        }

                        var respMail = Response as Outlook._MailItem;
                        if (respMail != null) { LogEvent("Reply", respMail); }

                        if (testResult == null)
                        {
                            try
                            {
                                RetrieveAndRestartAction((Outlook.MailItem)currentItem, EMail2MsgType.reply);
                            }
                            catch (BindingException be)
                            {
                                ToolbarMessage.ShowMessage(be.Message, be.Title, EMail2MsgBoxType.selretecOK);
                                Cancel = true;
                                return;
                            }
                            catch (Exception ex)
                            {
                                Cancel = true;
                                logger.Warn(ex, "Cancelling reply. Possibly clicking too soon.");
                            }
                            return;
                        }

                        Cancel = false;

                        logger.Info("MailItemEvents_Reply ::: Reply action occuring.");
                        if (_currentItem.Value != null && ShouldHandleEvent())
                        {
                            MailItemReplyForwardHandler(currentItem, 354, ref Cancel);
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "Event handler threw exception. Cannot allow action.");
                    EventError(ex);
                    Cancel = true;
                }
            }

            /// <summary>
            /// Shows the contact-support dialog with the general compose error texts, code -1 and
            /// the full exception text as the detail.
            /// </summary>
            private static void EventError(Exception ex)
            {
                ToolbarErrors.ShowContactSupportDialog(MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.GENERAL_ERROR.TITLE], MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.GENERAL_ERROR.CONFIRM], MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.GENERAL_ERROR.TEXT],
                    -1, "Error during mail item event.", ex.ToString());
            }

            /// <summary>
            /// Pushes a draft only when the owner's current view model is editing, yields a mail
            /// item, and this instance should handle the event. Cancel is passed through so
            /// SaveDraft can veto the save on failure.
            /// </summary>
            private void MailItemEvents_Write(ref bool Cancel)
            {
                OutlookTransaction.Start("WR", "MailItem:Write");
                using (var cc = new CComContainer())
                {
                    var vm = owner.CurrentViewModel;
                    var mailItem = owner.CurrentViewModel?.GetMailItem(cc) as Outlook.MailItem;

                    // ShouldHandleEvent is evaluated only once a mail item is found, and it lets a
                    // single instance save an item that several hosts hold.
                    if (mailItem != null && ShouldHandleEvent() && vm?.IsEditing == true)
                    {
                        SaveDraft(mailItem, vm, ref Cancel);
                    }
                }
            }

            /// <summary>
            /// Pushes an editing secure message to the web as a draft. Cancel is cleared first, so
            /// every return leaves the save allowed, and only an exception sets it, blocking
            /// Outlook's save. The push is skipped when the add-in is not loaded, the item has been
            /// both sent and received, the notification was already sent, or the message is not
            /// secure.
            /// </summary>
            private void SaveDraft(Outlook.MailItem mailItem, SecureMessageViewModel message, ref bool cancel)
            {
                if(disableSaveDraft)
                {
                    return;
                }
                logger.Trace("ItemEvents.SaveDraft :: called!");
                try
                {
                    cancel = false;

                    // While COlState.email2Loaded is false the save is allowed but nothing is
                    // pushed.
                    if (!COlState.email2Loaded)
                    {
                        return;
                    }

                    using (var cc = new CComContainer())
                    {
                        // Outlook gives an item with no sent or received time a far-future
                        // placeholder date. The save stops only when both dates lie before a
                        // century from now; if either is still the placeholder, it continues.
                        if (mailItem.SentOn < DateTime.Now.AddYears(100) && mailItem.ReceivedTime < DateTime.Now.AddYears(100))
                        {
                            return;
                        }

                        // A message whose notification has already gone out is not saved again as
                        // a draft.
                        if (message.IsNotificationSent)
                        {
                            logger.Debug("Ignoring message for SaveDraft becuase it has already been sent.");
                            return;
                        }

                        if (!message.IsSecure)
                        {
                            return;
                        }

                        message.SaveToWeb(mailItem);
                    }
                }
                catch (Exception ex)
                {
                    cancel = true;
                    logger.Info(ex, "OlItemEvents.SaveDraft");
                }
            }

            /// <summary>
            /// Overload for saves not driven by the owner's view model. For inline responses it
            /// takes the model from the active explorer pane; otherwise it takes it from the
            /// inspector form for the item. key only labels the log lines. Inline responses are
            /// saved even when the message is not secure. Null lookups are logged as warnings and
            /// skip the save without cancelling it.
            /// </summary>
            private void SaveDraft(Outlook.MailItem e1mItem, ref bool cancel, bool bIsAutomaticSave, bool bIsInlineResponse = false)
            {
                if (disableSaveDraft)
                {
                    return;
                }

                var key = bIsInlineResponse ? "InlineDrafts" : (bIsAutomaticSave ? "ProcessBeforeAutoSave" : "ProcessWrite");
                logger.Debug("ItemEvents.SaveDraft ({0}):: called!", key);
                try
                {
                    cancel = false;

                    if (!COlState.email2Loaded)
                    {
                        return;
                    }

                    using (var cc = new CComContainer())
                    {
                        if (e1mItem.SentOn < DateTime.Now.AddYears(100) && e1mItem.ReceivedTime < DateTime.Now.AddYears(100))
                        {
                            return;
                        }

                        SecureMessageViewModel message = null;
                        if (bIsInlineResponse)
                        {
                            // The pane is cast with as and then dereferenced, so a pane of another
                            // type throws, and the catch then cancels the save.
                            message = (COlState.adxModule.GetActiveExplorerPelleMexPane(null) as olfrmExplorerDS).Implementation.Message;
                        }
                        else
                        {
                            olfrmInspectorDS frmDS = COlState.adxModule.GetActiveInspectorForm(e1mItem);
                            if (frmDS == null)
                            {
                                logger.Warn("System Warning. ItemEvents.SaveDraft ({0}):: COlState.GetActiveInspectorForm returned a null reference", key);
                                return;
                            }

                            message = frmDS.GetViewModel();
                        }

                        if (message == null)
                        {
                            logger.Warn("System Warning. ItemEvents.SaveDraft ({0}):: frmDS.inspectorInfo returned a null reference", key);
                            return;
                        }

                        if (message.IsNotificationSent)
                        {
                            logger.Debug("Ignoring message for SaveDraft becuase it has already been sent.");
                            return;
                        }

                        if (!bIsInlineResponse && !message.IsSecure)
                        {
                            return;
                        }

                        message.SaveToWeb(e1mItem);
                    }
                }
                catch (Exception ex)
                {
                    cancel = true;
                    logger.Info(ex, "OlItemEvents.SaveDraft");
                }
            }

            /// <summary>
            /// Marked obsolete with error set to true, so any call to it fails to compile. It reads
            /// the item through GetCurrentItem and hands it to COlUtils.SaveDraftInspectorInfo
            /// instead of SaveToWeb.
            /// </summary>
            [Obsolete("Old API.", true)]
            private void SaveDraftOld(ref bool cancel, bool bIsAutomaticSave, bool bIsInlineResponse = false)
            {
                var key = bIsInlineResponse ? "InlineDrafts" : (bIsAutomaticSave ? "ProcessBeforeAutoSave" : "ProcessWrite");
                logger.Info($"ItemEvents.SaveDraft ({key}):: called!");

                try
                {
                    cancel = false;

                    if (!COlState.email2Loaded)
                    {
                        return;
                    }

                    using (var cc = new CComContainer())
                    {
                        // Get the current mailitem4
                        Outlook._MailItem mailItem = GetCurrentItem(cc);

                        if (mailItem == null)
                        {
                            return;
                        }

                        if (mailItem.SentOn < DateTime.Now.AddYears(100) && mailItem.ReceivedTime < DateTime.Now.AddYears(100))
                        {
                            return;
                        }

                        SecureMessageViewModel message = null;

                        if(bIsInlineResponse)
                        {
                            message = (COlState.adxModule.GetActiveExplorerPelleMexPane(null) as olfrmExplorerDS).Implementation.Message;
                        }
                        else
                        {
                            olfrmInspectorDS frmDS = COlState.adxModule.GetActiveInspectorForm(mailItem);
                            if (frmDS == null)
                            {
                                logger.Info($"System Warning. ItemEvents.SaveDraft ({key}):: COlState.GetActiveInspectorForm returned a null reference");
                                return;
                            }

                            message = frmDS.GetViewModel();
                        }
                        
                        if (message == null)
                        {
                            logger.Info($"System Warning. ItemEvents.SaveDraft ({key}):: frmDS.inspectorInfo returned a null reference");
                            return;
                        }

                        if(!bIsInlineResponse && !message.IsSecure)
                        {
                            return;
                        }

                        COlUtils.SaveDraftInspectorInfo(mailItem, "SaveDraft", message, null);
                    }
                }
                catch (Exception ex)
                {
                    cancel = true;
                    logger.Info(ex, "OlItemEvents.SaveDraft");
                }
            }

            /// <summary>
            /// Galvadex messages are closed in two passes. The first Close event cancels and closes
            /// the item again with olDiscard, so unsaved changes are dropped without a prompt. The
            /// second Close event for the same GUID removes the mark and lets the close proceed.
            /// </summary>
            private void MailItemEvents_Close(ref bool Cancel)
            {
                // The transaction and the user-interaction signal run even when no item is held.
                OutlookTransaction.Start("CLS", "MailItem:Close");

                AddinModule.CurrentInstance.RaiseUserInteraction();

                if (_currentItem.Value != null)
                {
                    using (var cc = new CComContainer())
                    {
                        try
                        {
                            var mailItem = _currentItem.GetCopy(cc);
                            // A close that follows BeforeDelete for the same item is let through
                            // once, and the recorded id is cleared so later closes are judged
                            // normally.
                            if (mailItem.EntryID == DeletingEntryId)
                            {
                                logger.Info($"Message being closed is being deleted. Ignoring event so delete will work. EntryID={DeletingEntryId}.");
                                DeletingEntryId = null;
                                return;
                            }

                            SecureMessageViewModel message = null;
                            var searchKey = mailItem.GetTorveliaItemId();
                            // Matches by torvelia item id against all view models; the first match
                            // decides.
                            message = SecureMessageViewModel.All.FirstOrDefault(m => m.OutlookId == searchKey);

                            if (message != null && message.IsGalvadex)
                            {
                                if (!ClosingMessages.Contains(message.MessageGuid))
                                {
                                    ClosingMessages.Add(message.MessageGuid);
                                    Cancel = true;
                                    // If this Close throws, the GUID stays in ClosingMessages, so
                                    // the next close of that message takes the removal branch and
                                    // is allowed at once.
                                    mailItem.Close(Outlook.OlInspectorClose.olDiscard);
                                }
                                else
                                {
                                    ClosingMessages.Remove(message.MessageGuid);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors are logged, and Cancel keeps whatever value it had when the
                            // error occurred.
                            logger.Error(ex, "Close handler didn't work. Skipping.");
                        }
                    }
                }
            }

            /// <summary>
            /// Prepares the secure compose for a reply or forward that has been allowed. When the
            /// add-in is not loaded or the item is not a mail item, it clears Cancel and returns.
            /// If either the parent or the response item is secure, a secure parent is marked with
            /// the compose action for iButtonId, and the compose action pushed for this button id
            /// and host is run. Any exception cancels the action.
            /// </summary>
            private void MailItemReplyForwardHandler(object olItem, int iButtonId, ref bool Cancel, Outlook._MailItem olForward = null)
            {
                var detachedTo = owner.AttachedTo.ToString();

                logger.Info($"MailItemReplyForwardHandler called :: btnID '{iButtonId}', attachedTo '{detachedTo}'");

                try
                {
                    if (!COlState.email2Loaded)
                    {
                        Cancel = false;
                        return;
                    }

                    // Security warnings stay disabled for the rest of the method and are
                    // re-enabled in the finally block on every path.
                    COlState.DisableSecWarning();

                    if (olItem == null || !(olItem is Outlook._MailItem))
                    {
                        logger.Info("olItem is null so exiting.");
                        Cancel = false;
                        return;
                    }

                    var secPrint = (olItem as Outlook._MailItem).IsSecureMessage();
                    var secForward = olForward.IsSecureMessage();

                    if (secForward || secPrint)
                    {
                        logger.Info("Creating new SELRETEC because either parent item, or forward/reply item contain an E2K signature. " + ((secForward && secPrint) ? "Both parent and forward/reply item are secure." : secForward ? "Only Forward/Reply is secure." : "Only parent is secure."));

                        if (secPrint)
                        {
                            // Keep track of what the new envelope should consits of
                            AddinModule.CurrentInstance.RetrievedMessages.MarkAsForwardReply(olItem as Outlook._MailItem, ComposeActionRegistry.ButtonIdToComposeAction(iButtonId));
                        }
                        // Runs even when only the response item is secure; the parent is marked
                        // only when it is secure itself.
                        Composing.DoAction(ComposeActionRegistry.Push(iButtonId, detachedTo));
                    }
                }
                catch (Exception ex)
                {
                    Cancel = true;
                    logger.Info(ex, "MailItemReplyForwardHandler::" + detachedTo);
                }
                finally
                {
                    COlState.EnableSecWarning();
                }
            }
            
            /// <summary>
            /// Routes to Dispose(true) and suppresses finalization for the handlers instance.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// The outer class's link to the attached item; null means no item is attached.
        /// GetCurrentItem, Dispose, Detach and the scan in ShouldHandleEvent all check it before
        /// use.
        /// </summary>
        protected MailItemEventsHandlers handlers;

        /// <summary>
        /// Protected and empty, so handlers stays null until a subclass calls AttachHandlers.
        /// </summary>
        protected CMailItemEvents()
        {
        }

        /// <summary>
        /// Takes cancel by reference, the same shape as the item's ref-bool event handlers.
        /// </summary>
        private delegate void BeforeAutoSaveHandler(ref bool cancel);
    }
}

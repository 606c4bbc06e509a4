using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AddinExpress.MSO;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Extensions;
using torvelia.Client.ToolbarUi.Utilities;
using torvelia.Client.ToolbarUi.ViewModels;
using Microsoft.Office.Interop.Outlook;
using NLog;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.Client.COMAddin.OL.Implementation.SecureAttachments;
using galvadex.Client.COMAddin.OL.Implementation.Sending;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using Redemption;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Utilities;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Services;
using AttachmentSummary = ZendaVo.Messaging.API.ServiceModel.Entities.AttachmentSummary;
using Exception = System.Exception;
using Method = RestSharp.Method;

namespace galvadex.Client.COMAddin.OL.Implementation.SyncSentItems
{
    /// <summary>
    /// Copies messages sent through the zendavo portal into the Outlook Sent folder, one
    /// pass per registered session. Sessions, Modes and LastItemSynced are keyed per portal
    /// account, and a pass only ever runs alone.
    /// </summary>
    public class SentItemSynchronizer
    {
        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();

        #region members

        /// <summary>
        /// Prefix of the per-account store key; GetStoreKey appends the session's email and portal
        /// guid.
        /// </summary>
        private const string LastSyncKey = "LastSentItemSynced";
        /// <summary>
        /// Set by the UserInteraction handler and cleared at the end of every SyncTimerOnElapsed
        /// call; it decides whether the interval grows.
        /// </summary>
        private bool anyInteractionsDuringInterval = false;
        /// <summary>
        /// Keyed by binding.GetKey(). The pass and AddSession lock on this dictionary while reading
        /// or writing it.
        /// </summary>
        private Dictionary<string, Session> Sessions = new Dictionary<string, Session>();
        /// <summary>
        /// Mode per binding key: AddSession sets Full, SendItemEx switches to VoidMode when Outlook
        /// can't open the Sent folder Redemption found, and a Full-mode failure sets Disabled,
        /// which passes skip until AddSession runs again.
        /// </summary>
        private Dictionary<string, SyncSentMode> Modes = new Dictionary<string, SyncSentMode>();
        /// <summary>
        /// In-memory copy of the persisted last-synced guid, keyed by GetStoreKey; a pass stops
        /// paging when it meets this guid.
        /// </summary>
        private Dictionary<string, Guid> LastItemSynced = new Dictionary<string, Guid>();
        /// <summary>
        /// Its Interval is kept equal to interval by the adjustment code, and the loop in Start
        /// stops it on shutdown.
        /// </summary>
        private System.Timers.Timer syncTimer;
        /// <summary>
        /// Starting from 3 minutes, each idle pass adds 30 seconds up to 5 minutes (3:30, 4:00,
        /// 4:30, 5:00); any user interaction drops it back to 2 minutes.
        /// </summary>
        private TimeSpan interval = TimeSpan.FromMinutes(3);
        private TimeSpan minInterval = TimeSpan.FromMinutes(2);
        private TimeSpan intervalIncrement = TimeSpan.FromSeconds( 30 );
        private TimeSpan maxInterval = TimeSpan.FromMinutes(5);
        /// <summary>
        /// 0/1 gate set with Interlocked.CompareExchange and reset in the pass's finally, so a call
        /// that arrives while a pass runs is skipped, not queued.
        /// </summary>
        private int inProgrss = 0;
        /// <summary>
        /// Flipped once in AddSession so that Start runs only for the first session registered.
        /// </summary>
        private int started = 0;

        /// <summary>
        /// One ItemAddHandler per Sent folder path, so a folder is connected only once however many
        /// void-mode items go through it.
        /// </summary>
        private Dictionary<string,ItemAddHandler> watchedFolders = new Dictionary<string, ItemAddHandler>();
        /// <summary>
        /// Shutdown token; it is passed to the REST calls and ends the loop in Start.
        /// </summary>
        private CancellationToken token;

        /// <summary>
        /// Full builds the item in place with Redemption, VoidMode relies on a real send captured
        /// by ItemAddHandler, Disabled skips the account.
        /// </summary>
        enum SyncSentMode
        {
            Full,
            VoidMode,
            Disabled
        }

        /// <summary>
        /// FIFO of summaries waiting for their void-mode sent copy. SendItemEx enqueues before
        /// sending, and ProcessItemAdd dequeues one entry per tagged item, so items must arrive in
        /// the order they were sent.
        /// </summary>
        private Queue<Tuple<MessageSummary, Session, SyncSentMode, long>> messageQueue =
            new Queue<Tuple<MessageSummary, Session, SyncSentMode, long>>();

        #endregion
        
        #region construction

        /// <summary>
        /// The interaction handler resets the interval to its minimum at once and flags the
        /// interval, so the next pass won't lengthen it.
        /// </summary>
        public SentItemSynchronizer( CancellationToken shutdownToken )
        {
            token = shutdownToken;
            syncTimer = new System.Timers.Timer(interval.TotalMilliseconds);
            AddinModule.CurrentInstance.UserInteraction += (s, a) => {
                anyInteractionsDuringInterval = true;
                if ( interval != minInterval )
                {
                    interval = minInterval;
                    syncTimer.Interval = interval.TotalMilliseconds;
                }
            };
        }

        #endregion
        
        #region sync last timestamp handling

        /// <summary>
        /// Produces a key of the form "LastSentItemSynced-{email}-{portal guid}", used both for the
        /// cache and for the session's persisted string.
        /// </summary>
        private string GetStoreKey(Session s) => $"{LastSyncKey}-{s.Email}-{s.PortalGuid}";

        /// <summary>
        /// Checks the in-memory cache first, then the session's stored string. Returns Guid.Empty
        /// when nothing is stored or the text doesn't parse, which the pass treats as having no
        /// state.
        /// </summary>
        private Guid LoadLastSyncGuid(Session s)
        {
            // TryGetValue resets val to the empty guid on a miss, so the parse below starts from
            // empty.
            var val = new Guid();
            if (LastItemSynced.TryGetValue(GetStoreKey(s), out val))
            {
                return val;
            }
            else
            {
                string str = s.LoadString(GetStoreKey(s));
                if (str != null)
                    Guid.TryParse(str, out val);
                return val;
            }
        }

        /// <summary>
        /// Updates the cache and the persisted string together. The "D" format (hyphenated, 36
        /// characters) is what LoadLastSyncGuid parses back.
        /// </summary>
        private void StoreLastSyncTime(Session s, Guid g)
        {
            LastItemSynced[GetStoreKey(s)] = g;
            s.StoreString(GetStoreKey(s), g.ToString("D"));
        }

        #endregion
        
        #region sync timer

        /// <summary>
        /// Runs one sync pass for every registered session on a thread-pool task that isn't
        /// awaited, so the interval adjustment at the end happens immediately. The sender and event
        /// arguments are never read, which lets Start and AppFoldersOnSyncEnd pass null.
        /// </summary>
        private void SyncTimerOnElapsed(object sender, System.Timers.ElapsedEventArgs elapsedEventArgs)
        {
            OutlookTransaction.Start( "SIST", "Sent item sync." );
            List <Session> sessions = null;
            if ( Interlocked.CompareExchange( ref inProgrss, 1, 0 ) == 0 )
            {
                var summaries = new List<MessageSummary>();
                // Captured on the calling thread so the worker task can continue the same
                // transaction.
                var transaction = OutlookTransaction.GetCurrentTransaction();

                Task.Run( async () => {
                    OutlookTransaction.Continue( transaction );
                    try
                    {
                        lock ( Sessions )
                        {
                            // Copied under the lock so AddSession or Stop can change Sessions
                            // while the pass awaits network calls.
                            sessions = Sessions.Select(kvp => kvp.Value).ToList();
                        }
                        Guid nextLastSync = new Guid();

                        foreach ( var s in sessions )
                        {
                            var binding = GetBinding(s);
                            var currentGuid = new Guid();
                            summaries.Clear();
                            nextLastSync = new Guid();
                            // AddSession fills Modes together with Sessions, so the key is present
                            // for every listed session.
                            if ( Modes[ binding.GetKey() ] == SyncSentMode.Disabled )
                            {
                                continue;
                            }

                            // Per-session try, so one account's failure is logged and the pass
                            // goes on to the next session.
                            try {
                                var client = await s.GetClient();
                                AccountAuthentication.SetupAutoAuthenticationOnly( client, token );
                                // The account is skipped only when there is neither a session
                                // token nor an account auth token.
                                if ( string.IsNullOrEmpty( client.SessionToken ) )
                                {
                                    if ( string.IsNullOrEmpty( client.Account?.AuthToken ) )
                                    {
                                        continue;
                                    }
                                }

                                // Starts at 1 and is replaced by TotalPages after the first page,
                                // so the loop walks pages until it meets the last synced guid or
                                // runs out.
                                var pagesToRetrieve = 1;
                                Guid lastSync;
                                lock( Sessions )
                                {
                                    lastSync = LoadLastSyncGuid( s );
                                }
                                bool foundLast = false;
                                for ( var i = 1; i <= pagesToRetrieve && !foundLast; i++ )
                                {
                                    var searchResult = await client.ExecuteTaskAsync<SearchMessagesPagedResponse>( new SearchMessages() {
                                        Filter   = new SearchMessagesFilter() { Types = new List<string>() { "Sent" } },
                                        PageSize = 25,
                                        Page     = i
                                    }, token: token );
                                    pagesToRetrieve = searchResult.Response.TotalPages;
                                    foreach( var sum in searchResult.Response.Results )
                                    {
                                        // The code takes results as newest first. Example: with
                                        // lastSync = G3 and a page listing G5, G4, G3, G2, it
                                        // collects G5 and G4, then foundLast stops both loops.
                                        if ( sum.Guid != lastSync || lastSync == default( Guid ) )
                                        {
                                            logger.Info( $"Added message guid:{sum.Guid}." );
                                            summaries.Add( sum );
                                        }
                                        else
                                        {
                                            
                                            logger.Trace( $"Stopping at item with guid {sum.Guid} for activation {s.Email}|{s.PortalGuid}. Guid: {sum.Guid:D} == {lastSync:D}" );
                                            foundLast = true;
                                            break;
                                        }

                                        // With no stored guid only the newest message is taken,
                                        // and the outer break below stops paging, so a fresh
                                        // account syncs one message rather than its whole history.
                                        if ( lastSync == default( Guid ) ) // We have zero state. Let's just do one.
                                        {
                                            logger.Trace( $"Guid is default. Just getting first message." );
                                            break;
                                        }
                                    }

                                    if ( lastSync == default( Guid ) )
                                    {
                                        break;
                                    }
                                }

                                // Summaries is cleared for each session, so it holds only this
                                // session's entries.
                                var guidList = summaries.Select( ba => ba.Guid ).ToList();

                                // The first collected summary is the newest. It becomes the new
                                // checkpoint at the end even if the filter below drops it.
                                var mostRecent = summaries.FirstOrDefault();

                                // Nothing newer than the checkpoint: skip to the next session (the
                                // finally still runs).
                                if ( !guidList.Any() )
                                {
                                    logger.Trace( $"No messages in sent folder are candidates to process." );
                                    continue;
                                }

                                var tracking = new List<TrackingDetail>();
                                // Tracking is fetched in groups from Partition(25), the same size
                                // as the search pages.
                                foreach ( var part in guidList.Partition( 25 ) )
                                {
                                    var tr = await client.ExecuteTaskAsync<SearchTrackingPagedResponse>( new SearchMessageTracking()
                                    {
                                        Filter = new MessageTrackingFilter {
                                            MessageGuids = part.ToList(), Types = new List<string> { "MessageSent", "MyMessageSent" }
                                        }
                                    }, token: token );
                                    tracking.AddRange( tr.Response.Results );
                                }

                                // Guids whose tracking entries come from the "WebApp" client.
                                // Messages with no such entry are logged as Toolbar messages and
                                // skipped.
                                var set = new HashSet<Guid?>( tracking.Where( m => m.ClientName == "WebApp" ).Select( m => m.MessageGuid ) );
                                var sentSomething = false;
                                var switchedToDisabled = false;
                                var items = new List<MessageSummary>();
                                // Keeps the newest-first order of summaries.
                                foreach( var sum in summaries )
                                {
                                    if ( set.Contains( sum.Guid ) )
                                    {
                                        logger.Debug( $"{sum.Guid} is not a Toolbar message. Including it." );
                                        items.Add( sum );
                                    }
                                    else
                                    {
                                        logger.Debug( $"{sum.Guid} is a Toolbar message. Not including it." );
                                    }
                                }

                                if ( items.Any() )
                                {
                                    var str = string.Join( "\n", items.Select( s2s => $"{s2s.Guid:D} - {s2s.Date:R}" ).ToArray() ); 
                                    logger.Info( $"Identified these messages to sync:\n\n{str}"  );
                                }

                                // The first item's guid is persisted before anything is sent, so
                                // if a send throws, the next pass still stops at that guid.
                                foreach ( var ms in items )
                                {
                                    currentGuid = ms.Guid;
                                    if ( nextLastSync == default( Guid ) )
                                    {
                                        nextLastSync = currentGuid;
                                        StoreLastSyncTime( s, nextLastSync );
                                        logger.Info( $"Set last guid to {nextLastSync} for activation: {s.ActivationGuid}/{s.Email}" );
                                    }
                                    await SendItemEx( s, ms );
                                    // SendItemEx sets Disabled after a Full-mode error; the
                                    // remaining items for this account are dropped from this pass.
                                    if ( Modes[ binding.GetKey() ] == SyncSentMode.Disabled )
                                    {
                                        switchedToDisabled = true;
                                        break;
                                    }
                                    if ( !switchedToDisabled )
                                    {
                                        logger.Info( $"Sent temp mail for {ms.Guid}." );
                                    }
                                }
                                if ( !sentSomething && summaries.Any() )
                                {
                                    logger.Trace( $"No non-toolbar messages found, storing latest message guid {summaries.First().Guid}." );
                                }

                                // Stores the newest listed guid whether or not it was synced, so
                                // filtered-out messages and messages cut off by a switch to
                                // Disabled aren't looked at again.
                                if ( mostRecent != null )
                                {
                                    logger.Info( $"Set last guid to {mostRecent.Guid} for account: {s.PortalGuid}/{s.Email}" );
                                    StoreLastSyncTime( s, mostRecent.Guid );
                                }
                            }
                            catch( Exception ex )
                            {
                                logger.Error( ex, $"Error processing sent sync items for activation: {s.ActivationGuid}" );
                            }
                            finally
                            {
                                // currentGuid stays empty when no item reached SendItemEx,
                                // including after an early continue or an exception before the
                                // first send.
                                if ( currentGuid == new Guid() )
                                {
                                    logger.Info( $"Processed nothing, not updating last sync." );
                                }
                            }
                        }
                    }
                    catch( Exception ex )
                    {
                        logger.Error( ex );
                    }
                    finally
                    {
                        // Reopens the gate after all sessions, also when the outer try failed.
                        inProgrss = 0;
                    }
                } );
            }
            // Checked right after the pass is scheduled, not after it ends.
            if ( token.IsCancellationRequested )
            {
                syncTimer.Stop();
            }

            // Without user interaction the interval is raised to at least minInterval, and
            // otherwise lengthened by one step.
            if ( !anyInteractionsDuringInterval && interval < minInterval )
            {
                interval = minInterval;
                syncTimer.Interval = interval.TotalMilliseconds;
            }
            else if ( !anyInteractionsDuringInterval )
            {
                IncreaseInterval();
            }

            // Cleared so the next call measures only the interval that follows it.
            anyInteractionsDuringInterval = false;
        }

        #endregion
        
        #region session management

        /// <summary>
        /// True while the binding's key is in Sessions; Stop removes it.
        /// </summary>
        public bool IsSyncSentOn(SecureAccountBinding binding)
        {
            return Sessions.ContainsKey( binding.GetKey() );
        }

        SecureAccountBinding GetBinding(Session s) => SecureAccountBinding.Get( s.PortalGuid, s.Email );
        
        /// <summary>
        /// Returns silently when sync-sent is disabled in the binding's service settings or no
        /// Outlook account is found, and returns after logging when the account isn't Exchange or
        /// EAS. Otherwise it registers the session in Full mode, which also resets a Disabled mode,
        /// loads the stored checkpoint into the cache, and starts the loop on the first
        /// registration.
        /// </summary>
        public void AddSession(Session s)
        {
            var binding = GetBinding(s);
            if ( binding?.ServiceSettings?.SyncSentItems?.Enabled != true )
            {
                return;
            }

            var canContinue = false;
            RDOAccount account = null;
            // Only the account type is read inside the container; the COM references are released
            // when it is disposed.
            using ( var cc = new CComContainer() )
            {
                account = binding.GetOutlookAccount(cc);
                if ( account == null )
                {
                    return;
                }

                canContinue = account.AccountType == rdoAccountType.atEAS || account.AccountType == rdoAccountType.atExchange;
            }

            if ( !canContinue )
            {
                logger.Info( $"Account with portal guid {s.PortalGuid} ({s.Email}) is set for auto retrieve sent items but only Exchange accounts are supported and this account is {account.AccountType}." );
                return;
            }

            lock ( this.Sessions )
            {
                var key = binding.GetKey();
                this.Sessions[ key ] = s;
                this.Modes[ key ] = SyncSentMode.Full;

                var g = LoadLastSyncGuid( s );
                LastItemSynced[ GetStoreKey( s ) ] = g;

                // Start isn't awaited, so its send/receive and AppFolders setup run on this thread
                // and the loop continues in the background.
                if ( Interlocked.CompareExchange( ref started, 1, 0 ) == 0 )
                {
                    Start();
                }
            }
        }

        #endregion
        
        /// <summary>
        /// Adds one step and caps at the maximum. Example: 4:45 + 0:30 = 5:15, capped to 5:00. At
        /// 5:00 the value doesn't change, so the timer is left alone.
        /// </summary>
        public void IncreaseInterval()
        {
            var tempInterval = TimeSpan.FromMilliseconds( Math.Min( maxInterval.TotalMilliseconds, interval.Add( intervalIncrement ).TotalMilliseconds ) );
            if ( tempInterval != interval )
            {
                interval = tempInterval;
                syncTimer.Interval = interval.TotalMilliseconds;
            }
        }

        /// <summary>
        /// The container is disposed only when the loop ends, which keeps the AppFolders SyncObject
        /// and its SyncEnd handler alive for the whole run.
        /// </summary>
        private async Task Start()
        {
            using ( var cc = new CComContainer() )
            {
                var olSession = cc.Add( AddinModule.CurrentInstance.outlookApp.Session );
                // The true argument asks Outlook to show its send/receive progress.
                olSession.SendAndReceive( true );
                var syncObject = cc.Add( olSession.SyncObjects.AppFolders );
                syncObject.SyncEnd += AppFoldersOnSyncEnd;
                syncObject.Start();

                // The loop period is fixed at 5 seconds whatever interval holds. WaitOne returns
                // true once the token is cancelled, which ends the loop.
                await Task.Run( () => {
                    do
                    {
                        try
                        {
                            SyncTimerOnElapsed(this, null);
                        }
                        catch ( Exception ex )
                        {
                            logger.Error(ex, $"Error in SentItemSynchronizer.syncTimer_Elapsed()");
                        }
                    } while ( !token.WaitHandle.WaitOne( 5000 ) );

                    syncTimer.Stop();
                } ).ContinueWith( t => logger.Info( $"Done." ) );
            }
        }

        /// <summary>
        /// Each AppFolders sync end runs an extra pass, still subject to the inProgrss gate.
        /// </summary>
        private void AppFoldersOnSyncEnd()
        {
            SyncTimerOnElapsed( this, null );
        }
        
        /// <summary>
        /// Recreates one portal message in Outlook on AddinModule's Runner and returns true when
        /// that work finished without an exception. The attachment size limit stays 0 unless
        /// MessageRules allows storing in Outlook; with 0, ProcessEx downloads no attachments.
        /// </summary>
        private async Task<bool> SendItemEx( Session session, MessageSummary summary )
        {
            var binding = GetBinding(session);
            var mode = Modes[ binding.GetKey() ];
            var storeAttachmentsMaxSize = 0L;
            var olAccount = COlState.GetOlAccountFromEmailAddress( binding.PortalUser );
            if ( MessageRules.IsOlStoreAllowed( binding, olAccount ) )
            {
                storeAttachmentsMaxSize = MessageRules.StoreAttachmentsMaxSize( binding );
            }

            try
            {
                await AddinModule.CurrentInstance.Runner.Run( () => {
                    using ( var cc = new CComContainer() )
                    {
                        // ensure the folder exists they set
                        RDOSession rdoSession = null;
                        var olSession = cc.Add( AddinModule.CurrentInstance.outlookApp.Session );
                        MAPIFolder olFolder = null;
                        RDOFolder2 rdoFolder = null;
                        // Full mode opens a Redemption session over Outlook's own MAPI session and
                        // looks up this account's Sent folder.
                        if ( mode == SyncSentMode.Full )
                        {
                            rdoSession = RedemptionLoader.NewRdoSession();
                            rdoSession.MAPIOBJECT = olSession.MAPIOBJECT;
                            var profileName = rdoSession.ProfileName;

                            rdoFolder = session.GetFolder( rdoSession, rdoDefaultFolders.olFolderSentMail );
                            olFolder = rdoFolder == null ? null : olSession.GetFolderFromPath( rdoFolder.FolderPath );
                            // Redemption found the folder but Outlook can't open it by path: the
                            // account switches to VoidMode and the message is handled again
                            // through that path.
                            if ( rdoFolder != null && olFolder == null )
                            {
                                logger.Info( "Switching to void mode." );
                                Modes[ binding.GetKey() ] = SyncSentMode.VoidMode;
                                SendItemEx( session, summary );
                                return;
                            }

                            if ( rdoFolder == null )
                            {
                                // Redemption may not be able to get folders in outlook 2013 with non-default accounts
                                logger.Error( $"Cannot find Sent folder for {session.Email}. Returning default sent folder." );
                                // Falls back to the profile's default Sent folder.
                                rdoFolder = rdoSession.GetDefaultFolder( rdoDefaultFolders.olFolderSentMail ) as RDOFolder2;
                            }
                            else
                            {
                                cc.Add( rdoFolder );
                            }
                        }

                        // Also reached in Full mode when Redemption didn't resolve the folder; the
                        // Outlook folder is only used in void mode.
                        if ( olFolder == null )
                        {
                            logger.Info( "Using DEFAULT sent folder." );
                            olFolder = olSession.GetDefaultFolder( OlDefaultFolders.olFolderSentMail );
                        }

                        RDOMail rdoMailItem = null;
                        MailItem mailItem = null;
                        if ( mode == SyncSentMode.Full )
                        {
                            // Redemption lets Sent be set before the first save, so the new item
                            // is stored as a sent message rather than a draft.
                            rdoMailItem = rdoFolder.Items.Add( "IPM.Note" );
                            rdoMailItem.Sent = true;
                        }
                        else
                        {
                            // since we are processing the results in a separate thread, we need a way to map the records back to outlook items.
                            messageQueue.Enqueue( Tuple.Create(summary, session, mode, storeAttachmentsMaxSize ) );

                            mailItem = AddinModule.CurrentInstance.outlookApp.CreateItem( OlItemType.olMailItem );
                        }

                        if ( rdoMailItem != null )
                        {
                            rdoMailItem.Sender = rdoSession.CurrentUser;
                            // ProcessEx reads the Id, PortalId and PortalUser headers back, and
                            // ProcessItemAdd acts only on items whose SyncSent header is
                            // "PreProcess".
                            rdoMailItem.SetXHeader( "X-Secure-Message-Id", summary.Guid.ToString( "D" ) );
                            rdoMailItem.SetXHeader( "X-Secure-Message-PortalId", session.PortalGuid.ToString( "D" ) );
                            rdoMailItem.SetXHeader( "X-Secure-Message-PortalUser", session.Email );
                            rdoMailItem.SetXHeader( "X-Secure-Message-SyncSent", "PreProcess" );
                            rdoMailItem.Subject  = summary.Subject;
                            // Only Full mode sets SentOn; a void-mode copy carries its real send
                            // time.
                            rdoMailItem.SentOn = summary.Date.ToLocalTime();
                        }
                        else
                        {
                            mailItem.SetXHeader( "X-Secure-Message-Id", summary.Guid.ToString( "D" ) );
                            mailItem.SetXHeader( "X-Secure-Message-PortalId", session.PortalGuid.ToString( "D" ) );
                            mailItem.SetXHeader( "X-Secure-Message-PortalUser", session.Email );
                            mailItem.SetXHeader( "X-Secure-Message-SyncSent", "PreProcess" );
                            mailItem.Subject = summary.Subject;
                        }

                        // Void mode leaves the real recipients off because that mail is sent only
                        // to the fixed address; ProcessEx adds them to the stored copy.
                        if ( mode == SyncSentMode.Full )
                        {
                            AddRecipients( summary, cc, rdoMailItem );
                        }

                        // Oversized attachments get a "name.txt" placeholder displayed under the
                        // original name. Example with a 10 MB limit: a 4 MB file gets none and is
                        // downloaded by ProcessEx, while a 12 MB file gets a placeholder. In void
                        // mode a limit of 0 gives every attachment a placeholder.
                        if ( summary.Attachments.Any() )
                        {
                            var tempFolder = CfsHelper.CreateTempFolder();
                            if ( rdoMailItem != null )
                            {
                                AddPlaceholderAttachments( summary.Attachments.Where( a => a.FileSize > storeAttachmentsMaxSize ).Select( a => a.FileName ), tempFolder, rdoMailItem.Attachments );
                            }
                            else
                            {
                                // In void mode placeholders are added for attachments that may not
                                // be stored. ProcessEx downloads the rest.
                                {
                                    this.AddPlaceholderAttachments( summary.Attachments.Where( a => storeAttachmentsMaxSize == 0 || a.FileSize > storeAttachmentsMaxSize ).Select( a => a.FileName ), tempFolder, mailItem.Attachments );
                                }
                            }

                            // Placeholders are attached by value, which copies the file into the
                            // item, so the temp folder can go right away.
                            Directory.Delete( tempFolder, true );
                        }

                        if ( mode == SyncSentMode.Full )
                        {
                            var currentUser = rdoMailItem.Session.CurrentUser;
                            rdoMailItem.Save();
                            logger.Info( $"Syncing {summary.Guid} to Sent folder." );
                            // ProcessEx isn't awaited; its continuation reads the task's
                            // exception, and the Runner call returns once the item is saved.
                            ProcessEx( rdoMailItem, null, session, summary, mode, storeAttachmentsMaxSize ).ContinueWith( t => { var ex = t.Exception;
                            } );
                        }
                        else if ( mode == SyncSentMode.VoidMode )
                        {
                            logger.Info( $"Syncing {summary.Guid} to Sent folder using void-mode." );
                            // Connecting the handler before Send ensures the ItemAdd for this
                            // item's sent copy is caught.
                            if ( !watchedFolders.ContainsKey( olFolder.FolderPath ) )
                            {
                                var itemAddHandler = new ItemAddHandler( AddinModule.CurrentInstance, messageQueue );
                                watchedFolders[ olFolder.FolderPath ] = itemAddHandler;
                                itemAddHandler.ConnectTo( olFolder, true );
                            }

                            mailItem.To = "void@mail-sink.example";
                            mailItem.Send();
                        }
                    }
                } );
                return true;
            }
            catch ( Exception ex )
            {
                // The pass checks Modes after each call, not this return value.
                logger.Error( ex, "Sync-Sent item failed due to an error." );
                // After a Full-mode error the account is set to Disabled and the call ends with
                // false.
                if ( mode == SyncSentMode.Full )
                {
                    Modes[ binding.GetKey() ] = SyncSentMode.Disabled;
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// Outlook Items event sink for a Sent folder that turns arriving void-mode copies into
        /// full sent items.
        /// </summary>
        private class ItemAddHandler : ADXOutlookItemsEvents
        {
            private Queue<Tuple<MessageSummary, Session, SyncSentMode, long>> messageQueue;

            public ItemAddHandler( ADXAddinModule module, Queue<Tuple<MessageSummary, Session, SyncSentMode, long>> mq )
                : base( module )
            {
                this.messageQueue = mq;
            }

            /// <summary>
            /// Each new void-mode item in the watched folder consumes one queue entry. Items
            /// without the PreProcess sync header, or arriving with an empty queue, are ignored.
            /// </summary>
            public override void ProcessItemAdd( object item )
            {
                using ( var cc = new CComContainer() )
                {
                    var olMailItem = cc.Add( item as MailItem );
                    if ( olMailItem == null )
                        return;
                    var rSession = cc.Add( RedemptionLoader.NewRdoSession() );
                    var olSession = cc.Add( olMailItem.Session );
                    rSession.MAPIOBJECT = olSession.MAPIOBJECT;
                    // Redemption is needed to read the X-header; the new session shares the item's
                    // MAPI session.
                    var rdoMail = rSession.GetRDOObjectFromOutlookObject( olMailItem, Type.Missing ) as RDOMail;
                    if ( rdoMail?.GetXHeader( "X-Secure-Message-SyncSent" ) != "PreProcess" || messageQueue.Count == 0 )
                        return;
                    // Pairing is by position: the oldest queued entry supplies the session,
                    // summary, mode and size limit for this item.
                    var m = messageQueue.Dequeue();
                    SentItemSynchronizer.ProcessEx( rdoMail, olSession, m.Item2, m.Item1, m.Item3, m.Item4 );
                }
            }
        }

        /// <summary>
        /// Attaches a placeholder text file named after each given file to an Outlook item's
        /// attachments. Each placeholder is written to sTempFolder as "&lt;name&gt;.txt" and shown
        /// under the original file name; a failed Add is logged and the rest continue.
        /// </summary>
        private void AddPlaceholderAttachments( IEnumerable<string> oTxtFilenamesToBeAdded, string sTempFolder, Attachments olAttachmentsList )
        {
            var attachmentFilenamesToBeAdded = new List<string>();
            foreach ( var s in oTxtFilenamesToBeAdded )
            {
                var fileName = s;
                string createAttachmentPlaceholder =
                    SecureMessageSendUsingRest.CreateAttachmentPlaceholder( string.Empty, sTempFolder, fileName + ".txt" );
                attachmentFilenamesToBeAdded.Add( createAttachmentPlaceholder );
                try
                {
                    // By-value attachment at position 1, displayed under the original file name.
                    olAttachmentsList.Add( createAttachmentPlaceholder, OlAttachmentType.olByValue, 1, Path.GetFileName( s ) );
                }
                catch ( Exception ex )
                {
                    logger.Error( ex );
                }
            }
        }

        /// <summary>
        /// Same placeholder logic as the Outlook overload, for a Redemption attachment collection.
        /// </summary>
        public static void AddPlaceholderAttachments( IEnumerable<string> oTxtFilenamesToBeAdded, string sTempFolder, RDOAttachments olAttachmentsList )
        {
            var attachmentFilenamesToBeAdded = new List<string>();
            foreach ( var s in oTxtFilenamesToBeAdded )
            {
                var fileName = s;
                string createAttachmentPlaceholder =
                    SecureMessageSendUsingRest.CreateAttachmentPlaceholder( string.Empty, sTempFolder, fileName + ".txt" );
                attachmentFilenamesToBeAdded.Add( createAttachmentPlaceholder );
                try
                {
                    olAttachmentsList.Add( createAttachmentPlaceholder, OlAttachmentType.olByValue, 1, Path.GetFileName( s ) );
                }
                catch ( Exception ex )
                {
                    logger.Error( ex );
                }
            }
        }

        /// <summary>
        /// Adds To, Cc and Bcc users as SMTP recipients shown as "First Last"; every recipient
        /// object goes into cc so it is released with the container.
        /// </summary>
        private static void AddRecipients( MessageSummary summary, CComContainer cc, RDOMail rdoMail )
        {
            foreach ( User user in summary.To )
                cc.Add( rdoMail.Recipients.AddEx( $"{user.FirstName} {user.LastName}", user.Email, "SMTP", OlMailRecipientType.olTo ) );
            foreach ( User user in summary.Cc )
                cc.Add( rdoMail.Recipients.AddEx( $"{user.FirstName} {user.LastName}", user.Email, "SMTP", OlMailRecipientType.olCC ) );
            foreach ( User user in summary.Bcc )
                cc.Add( rdoMail.Recipients.AddEx( $"{user.FirstName} {user.LastName}", user.Email, "SMTP", OlMailRecipientType.olBCC ) );
        }

        /// <summary>
        /// Completes a recreated sent item. It is called without olSession from the Full path and
        /// with it from ItemAddHandler. The method reads the sync headers back, loads the message
        /// through MessageRetriever into a view model bound to the Outlook item, downloads
        /// attachments and e-signature documents within the size limit, then on the Runner attaches
        /// them and saves the item.
        /// </summary>
        private static async Task ProcessEx( RDOMail rdoMailItem, NameSpace olSession, Session session, MessageSummary summary, SyncSentMode mode, long storeAttachmentsMaxSize )
        {
            using ( var cc = new CComContainer() )
            {
                cc.Add( rdoMailItem );
                var rdoAttachments = cc.Add( rdoMailItem.Attachments );
                if ( mode == SyncSentMode.VoidMode )
                {
                    // Clears the fixed address the void mail was sent to before adding the real
                    // recipients.
                    rdoMailItem.To = "";
                    AddRecipients( summary, cc, rdoMailItem );
                }

                var rdoMailId = rdoMailItem.GetXHeader( "X-Secure-Message-Id" );
                var rdoPortalId = rdoMailItem.GetXHeader( "X-Secure-Message-PortalId" );
                var rdoPortalUser = rdoMailItem.GetXHeader( "X-Secure-Message-PortalUser" );
                var retriever = new MessageRetriever();
                var attRetriever = new AttachmentRetriever();
                olSession = olSession ?? cc.Add( AddinModule.CurrentInstance.outlookApp.Session );
                // GetItemFromID needs a stored EntryID; Full mode saves before calling here, and a
                // void-mode copy is already in the folder.
                var olMailItem = cc.Add( olSession.GetItemFromID( rdoMailItem.EntryID, Type.Missing ) as MailItem );

                var msg = new SecureMessageViewModel();
                // Missing or unparsable headers leave the item as it is and end processing after
                // logging.
                if ( string.IsNullOrEmpty( rdoPortalUser ) || !Guid.TryParse( rdoMailId, out var messageGuid ) || !Guid.TryParse( rdoPortalId, out var portalGuid ) )
                {
                    logger.Error( $"Missing data, cannot continue processing new sent item.\n\nSubject:{rdoMailItem.Subject}\nMsgId:{rdoMailId}\nPortalId:{rdoPortalId}\nPortalUser:{rdoPortalUser}" );
                    return;
                }
                msg.MessageGuid = messageGuid;
                var binding = SecureAccountBinding.Get( Guid.Parse( rdoPortalId ), rdoPortalUser );
                if ( binding == null )
                {
                    logger.Error( $"Cannot find binding with portal ID: {portalGuid}, portal user: {rdoPortalUser}." );
                    return;
                }
                msg.Binding = binding;
                msg.PenInfo = binding.ToViewModel();
                var client = await session.GetClient(true);
                AccountAuthentication.SetupAutoAuthenticationOnly( client, CancellationToken.None );
                msg.SetMailItem( olMailItem );
                await retriever.RetrieveMessage( msg: msg, client: client );

                // A set, so two downloads resolving to the same temp path are attached once.
                var attachmentsToAdd = new HashSet<string>();
                // A limit of 0 downloads nothing. Otherwise files at or below the limit are
                // downloaded, the counterpart of the placeholders given to larger files in
                // SendItemEx.
                if ( storeAttachmentsMaxSize > 0 )
                {
                    foreach ( var att in msg.Attachments.Where( a => a.Size <= storeAttachmentsMaxSize ) )
                    {
                        var fileName = att.DisplayName;
                        var fp = FileUtils.GetTempAttachmentPath( fileName );
                        await attRetriever.DownloadAttachment( att.AttachmentGuid, client, fp, AttachmentDownloadType.Secure );
                        if ( fp != null && File.Exists( fp ) )
                        {
                            attachmentsToAdd.Add( fp );
                        }
                    }

                    foreach ( var esi in msg.ESignatureDocuments.Where( ed => ed.Size <= storeAttachmentsMaxSize ) )
                    {
                        var fileName = esi.DisplayName;
                        var fp = FileUtils.GetTempAttachmentPath( fileName );
                        await attRetriever.DownloadAttachment( esi.AttachmentGuid, client, fp, AttachmentDownloadType.Esignature );
                        if ( fp != null && File.Exists( fp ) )
                        {
                            attachmentsToAdd.Add( fp );
                        }
                    }
                }

                // The attachment and save work goes back through the Runner. A file is deleted
                // only after Add succeeds; a failing file is logged and left on disk.
                await AddinModule.CurrentInstance.Runner.Run( () => {
                    foreach ( var a in attachmentsToAdd )
                    {
                        try
                        {
                            rdoAttachments.Add( a );
                            File.Delete( a );
                        }
                        catch ( Exception ex )
                        {
                            logger.Warn( ex, $"Error adding file {a} to Attachments. Skipping." );
                        }
                    }

                    olMailItem.SetXHeader( "X-Secure-Message-Allow-Content-Save", "True" );
                    olMailItem.SetXHeader( "X-Secure-Message-Allow-Content-Changes", "False" );
                    olMailItem.Save();
                } );
            }
        }

        /// <summary>
        /// Stops only syncTimer; the loop in Start keeps running until the shutdown token is
        /// cancelled.
        /// </summary>
        public void Disable()
        {
            syncTimer.Stop();
        }

        /// <summary>
        /// Later passes no longer see the session. Its Modes and LastItemSynced entries stay, and a
        /// new AddSession sets the mode back to Full.
        /// </summary>
        public void Stop(SecureAccountBinding binding)
        {
            if ( Sessions.TryGetValue( binding.GetKey(), out var s ) )
            {
                Sessions.Remove( binding.GetKey() );
            }
        }
    }
}

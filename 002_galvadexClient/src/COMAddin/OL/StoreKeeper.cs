/*
 * Keeps Redemption event subscriptions on the mail stores of Outlook's MAPI session, so that
 * secure-message view models and message bodies follow what happens in the stores.
 * StoreKeepers.Initialize opens a Redemption session on Outlook's MAPI object, subscribes to the
 * store list's change events and builds one StoreKeeper per store, skipping public-folder and
 * unknown stores. Every change to the store list disposes all keepers and builds them again. Each
 * StoreKeeper holds its store and subscribes to its message events: a created message gets its
 * cached notification text written back into its body, and a deleted message, or one moved into
 * Deleted Items, has its view models disposed.
 */
using torvelia.Client.ToolbarUi;
using Redemption;
using MelraRia.ClientLib;
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Newtonsoft.Json.Linq;
using System.Web;
using galvadex.Client.COMAddin.OL.Implementation;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using NLog.Targets;
using galvadex.Client.COMAddin.OL.Implementation.Reading;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;


namespace galvadex.Client.COMAddin.OL
{
    /// <summary>
    /// Owns one store holder and its event subscriptions until Dispose removes them.
    /// </summary>
    public class StoreKeeper : IDisposable
    {
        /// <summary>
        /// Set to null by Dispose; the created-message handler checks for that.
        /// </summary>
        RcwHolder<RDOStore> store;

        /// <summary>
        /// Disposed together with the store holder in Dispose.
        /// </summary>
        CComContainer _comObjs = new CComContainer();


        public string StoreId { get { return store.Value.EntryID; } }

        /// <summary>
        /// Holds its own reference to the store and subscribes the store's message events.
        /// </summary>
        public StoreKeeper(RDOStore rdoStore)
        {
            store = RcwHolderFactory.Create<RDOStore>(rdoStore);
            store.Value.OnMessageCreatedEx += Store_OnMessageCreatedEx;
            store.Value.OnMessageDeleted += Store_OnMessageDeleted;
            store.Value.OnMessageCopied += Store_OnMessageCopied;
            store.Value.OnMessageMoved3 += Store_OnMessageMoved3;
        }

        /// <summary>
        /// Returns null when the default folder is not an RDOFolder2, since the as cast yields null
        /// there.
        /// </summary>
        public RDOFolder2 GetFolder(rdoDefaultFolders folderType)
        {
            return store.Value.GetDefaultFolder(folderType) as RDOFolder2;
        }

        void Store_OnMessageDeleted(string entryid)
        {
            // we need to check whether a viewmodel existing with the same outlookEid
            if (string.IsNullOrEmpty(entryid)) return;
            // The matches are copied into a list before disposal, so the loop does not enumerate
            // SecureMessageViewModel.All lazily while models are being disposed.
            var toBeDeleted = SecureMessageViewModel.All.Where(m => m.EntryId == entryid).ToList();
            foreach(var toDel in toBeDeleted)
            {
                toDel.DisposeMailItem(true);
            }
           
        }

        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        void Store_OnMessageCreatedEx(string EntryID, string ParentEntryID)
        {
            using (var comObjs = new CComContainer())
            {
                var m_session = AddinModule.CurrentInstance.Sessions;
                if (!m_session.Sessions.Any()) return; // no session is opened, then there's no need to handle move.

                RDOMail child = null;

                try
                {
                    // The null check covers an event that arrives after Dispose cleared the field.
                    // An exception from the lookup leaves child null and ends the handler below.
                    if(store != null)
                        child = comObjs.Add(store.Value.GetMessageFromID(EntryID)
                        , "Store_OnMessageCreatedEx", @"Z:\Jenkins\workspace\OutlookToolbar\ClientApps\OutlookAddin\OutlookToolbar\StoreKeeper.cs", 65);
                }
                catch(Exception ex)
                {
                }

                if (child == null) return;

                var retreivedDate = MailItemExtension.GetXHeader(child, "X-Secure-Message-RetrievedDate");
                // not retrieved yet, there's no notification text to restore
                if (string.IsNullOrEmpty(retreivedDate)) return;

                // To reduce the # of webservice calls
                // we should check the cache first
                // to check via message guid whether there're patterns available
                var keyinfo = child.GetSecureKey();

                // If nothing is cached for this message guid, the handler ends without touching
                // the message.
                var notification = AddinModule.CurrentInstance.Sessions.GetNotificationByMessageGuid(keyinfo.MessageGuid);
                if (notification == null) return;

                // The body format follows the cached notification's format and is set before the
                // text is written; Save then stores both.
                if (notification.NotificationFormat == NotificationFormat.Html)
                {
                    if (child.BodyFormat != 2) child.BodyFormat = 2; // HTML
                    child.HTMLBody = notification.NotificationText;
                }
                else // text, pretty simple
                {
                    if (child.BodyFormat != 1) child.BodyFormat = 1; // plain text
                    child.Body = notification.NotificationText;
                }
                child.Save();
            }
        }

        void Store_OnMessageCopied(string EntryID)
        {
        }

        private void Store_OnMessageMoved3(string EntryID, string OldParentEntryId
            , string NewParentEntryID, string OldEntryID)
        {

            if (NewParentEntryID == OldParentEntryId) // in the same folder? sorting the message
            {
                return;
            }

            // only handle moves into Deleted Items
            var deletedItems = GetFolder(rdoDefaultFolders.olFolderDeletedItems);
            // Entry IDs are compared without regard to case, and a store with no Deleted Items
            // folder ignores every move.
            if (deletedItems == null || !string.Equals(deletedItems.EntryID, NewParentEntryID, StringComparison.OrdinalIgnoreCase)) return;

            if (!string.IsNullOrEmpty(OldEntryID))
            {

                // remember, the dispose iteration should not include CSecureMessageViewViewModel, otherwise dead loop.
                foreach(var m in SecureMessageViewModel.All.Where(m=>m.EntryId == OldEntryID).ToList())
                {
                    // Event handlers bound to this model are disposed before the model itself.
                    foreach(var evt in CMailItemEventHandlerCollection.Instance.Where(evt=>evt.CurrentViewModel == m))
                    {
                        evt.DisposeMailItem(true);
                    }


                    m.DisposeMailItem(true);
                }

            }
        }


        /// <summary>
        /// Unsubscribes before releasing the store holder, so no more events reach this keeper;
        /// disposedValue turns later calls into no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    store.Value.OnMessageCreatedEx -= Store_OnMessageCreatedEx;
                    store.Value.OnMessageDeleted -= Store_OnMessageDeleted;
                    store.Value.OnMessageCopied -= Store_OnMessageCopied;
                    store.Value.OnMessageMoved3 -= Store_OnMessageMoved3;
                    this._comObjs.Dispose();
                    this.store.Dispose();
                    this.store = null;
                }

                disposedValue = true;
            }
        }


        bool disposedValue = false;

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
    }


    /// <summary>
    /// A static registry of keepers for Outlook's stores; all its state is shared across the whole
    /// process.
    /// </summary>
    public static class StoreKeepers
    {
        static RcwHolder<RDOStores> stores;

        /// <summary>
        /// Opens a Redemption session on Outlook's MAPI session, subscribes the store list's
        /// changes and builds the keepers. Runs once.
        /// </summary>
        public static void Initialize()
        {
            if (_initialized) return;
            try
            {
                using (var comObjs = new CComContainer())
                {
                    // The new Redemption session shares Outlook's MAPI session. The Outlook
                    // session wrapper is released when the using block ends, while the stores
                    // holder keeps the store collection.
                    var session = RedemptionLoader.NewRdoSession();
                    session.MAPIOBJECT = comObjs.Add(AddinModule.CurrentInstance.outlookApp.Session).MAPIOBJECT;
                    stores = RcwHolderFactory.Create<RDOStores>(session.Stores);
                }
                stores.Value.CollectionModified += Stores_CollectionModified;
                stores.Value.StoreAdd += Stores_StoreAdd;
                stores.Value.StoreRemove += Stores_StoreRemove;
                // Set before Reload, which catches its own errors, so a failed first load is not
                // retried here. An exception during setup leaves the flag false, so a later call
                // can try again.
                _initialized = true;
                Reload();
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Error initializing store keepers.");
            }
        }

        static void Stores_CollectionModified()
        {
            Reload();
        }

        /// <summary>
        /// Rebuilds from scratch: every keeper is disposed and one new keeper is made for each
        /// included store. The enumerated store wrappers go into comObjs for release, and each
        /// keeper keeps its store through its own holder.
        /// </summary>
        static void Reload()
        {
            try
            {
                using (var comObjs = new CComContainer())
                {

                    foreach (var keeper in keepers)
                    {
                        keeper.Dispose();
                    }

                    keepers.Clear();
                    foreach (var store in comObjs.AddRange<RDOStore>(stores.Value))
                    {
                        TxStoreKind storeKind = store.StoreKind;
                        if (ignoreKinds.Contains(storeKind))
                        {
                            logger.Info($"Excluding {storeKind} store: {store.Name}.");
                            continue;
                        }

                        keepers.Add(new StoreKeeper(store));


                    }

                }
            }
            catch(Exception ex)
            {
                logger.Error(ex, "Error reloading store keepers.");
            }


        }

        /// <summary>
        /// Empties the keeper list but keeps the store-list subscriptions and _initialized as they
        /// are, so a later store change builds the keepers again.
        /// </summary>
        public static void DisposeAll()
        {
            foreach (var keeper in keepers)
            {
                keeper.Dispose();
            }
            keepers.Clear();
        }


        static List<StoreKeeper> keepers = new List<StoreKeeper>();
        static bool _initialized = false;

        /// <summary>
        /// Stores of these kinds get no keeper and are logged at Info level on each reload.
        /// </summary>
        static readonly TxStoreKind[] ignoreKinds = new[] { TxStoreKind.skPublicFolders, TxStoreKind.skUnknown };

        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Both store-list handlers ignore their argument and rebuild every keeper.
        /// </summary>
        static void Stores_StoreRemove(string InstanceKey)
        {
            Reload();
        }

        static void Stores_StoreAdd(RDOStore store)
        {
            Reload();
        }

        /// <summary>
        /// Matches StoreId with exact, case-sensitive equality and returns null when no keeper has
        /// that ID, which includes every call before Initialize.
        /// </summary>
        public static RDOFolder2 GetFolder(string storeId, rdoDefaultFolders folderType)
        {
            var keeper = keepers.FirstOrDefault(k => k.StoreId == storeId);

            return keeper?.GetFolder(folderType);
        }
    }
}

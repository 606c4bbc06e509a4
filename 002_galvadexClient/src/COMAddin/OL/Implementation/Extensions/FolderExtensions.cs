/*
 * Finds Outlook folders through the Outlook object model and Redemption in four ways: by
 * backslash-separated path, by EntryID in a breadth-first walk, by default-folder type in the
 * store that belongs to a session's user, and by walking parents up to a store's top folder. Most
 * methods hand the COM objects they touch along the way to a CComContainer scoped to the call, and
 * keep the object they return out of it. IsOutbox compares a folder's path with the outbox path of
 * its own store, which is found through StoreKeepers using the folder's StoreID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using NLog;
using MelraRia.ClientLib;
using MAPIFolder = Microsoft.Office.Interop.Outlook.MAPIFolder;
using Redemption;
using torvelia.Client.ToolbarUi.Extensions;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions {
    public static class FolderExtensions {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Compares FolderPath strings, not object references. If no outbox path is found, the null
        /// never equals a real path.
        /// </summary>
        public static bool IsOutbox(this MAPIFolder folder)
        {
            var folderPath = folder.FolderPath;
            var outboxPath = GetRelatedFolderPath(folder, rdoDefaultFolders.olFolderOutbox);
            return outboxPath == folderPath;
        }

        public static RDOFolder2 GetRelatedFolder(
            this MAPIFolder folder,
            rdoDefaultFolders folderType)
        {
            return StoreKeepers.GetFolder(folder.StoreID, folderType);
        }

        /// <summary>
        /// Find folder by given path.
        /// </summary>
        /// <param name="ns"></param>
        /// <param name="folderPath">e.g. \\outlook.com\inbox\news</param>
        /// <returns></returns>
        public static MAPIFolder GetFolderFromPath(
            this NameSpace ns,
            String folderPath)
        {
            using (CComContainer container = new CComContainer()) {
                MAPIFolder folder;
                string progFolderPath = "\\";
                try {
                    // A leading double backslash is removed so the first segment is the store
                    // name. For example, \\Store\Inbox\News splits into Store, Inbox and News.
                    if (folderPath.StartsWith("\\\\")) {
                        folderPath = folderPath.Remove(0, 2);
                    }
                    var pathItems = folderPath.Split(progFolderPath.ToCharArray());
                    // The first segment selects a top-level folder by name. Any exception from
                    // this or a later lookup is swallowed by the catch and reported as null.
                    folder = ns.Folders[pathItems[0]];
                    if (folder != null) {
                        for (int pathNumber = 1;
                            pathNumber <= pathItems.GetUpperBound(0);
                            pathNumber++) {
                            Folders oFolders = folder.Folders;
                            if (folder != null) {
                                // Each folder passed on the way down goes to the container. The
                                // final one is not added because it is the result.
                                container.Add(folder);
                            }
                            folder = oFolders[pathItems[pathNumber]];
                            if (folder == null) {
                                return null;
                            }
                        }
                    }
                    return folder;
                } catch {
                    return null;
                }
            }
        }

        /// <summary>
        /// Breath-First Search for the folder by folder's EntryID.
        /// </summary>
        /// <param name="ns"></param>
        /// <param name="entryId"></param>
        /// <returns></returns>
        public static MAPIFolder SearchFolderById(this NameSpace ns, string entryId)
        {
            // Starts from the top-level folders and enqueues each dequeued folder's children, so
            // shallower folders are checked before deeper ones. The finally hands every folder
            // still queued to the container, whether a match returns or a COM call throws.
            // Exceptions are not caught here. Returns null when no EntryID matches.
            var queue = new Queue<MAPIFolder>();
            using (CComContainer container = new CComContainer()) {
                try {
                    queue.EnqueueRange(ns.Folders.Cast<MAPIFolder>());
                    while (queue.Any()) {
                        var folder = queue.Dequeue();
                        if (folder.EntryID == entryId) {
                            return folder;
                        }
                        queue.EnqueueRange(folder.Folders.Cast<MAPIFolder>());
                    }
                } finally {
                    container.AddRange(queue);
                }
            }
            return null;
        }

        /// <summary>
        /// Looks for the store whose account's current SMTP address the session accepts through
        /// IsEmailAddress, and returns that store's default folder of the given type. Stores that
        /// throw are logged and passed over. With no match, it falls back to the Redemption
        /// session's default folder and returns null only if that also throws. The as-cast gives
        /// null for a folder that is not an RDOFolder2.
        /// </summary>
        public static RDOFolder2 GetFolder(
            this Session session,
            RDOSession rdoSession,
            rdoDefaultFolders folderType)
        {
            using (CComContainer container = new CComContainer()) {
                RDOStores stores = container.Add(rdoSession.Stores);
                RDOStore store = null;
                // find store that has session.
                foreach (RDOStore item in container.AddRange<RDOStore>(stores)) {
                    RDOAccount account = null;
                    try {
                        if (item.StoreKind == TxStoreKind.skPublicFolders) {
                            // It caused crash to check current user on shared account.
                            continue;
                        }
                        account = container.Add(item.StoreAccount);
                        if (session.IsEmailAddress(account.CurrentUser.SMTPAddress)) {
                            store = item;
                            break;
                        }
                    } catch (System.Exception ex) {
                        // account is still null if reading StoreAccount threw, hence the
                        // null-conditional.
                        logger.Info(ex, $"Ignoring error, moving onto next store. Store name: {account?.Name}");
                    }
                }
                if (store != null) {
                    logger.Info($"Found {folderType} for {session.Email}");
                    return store.GetDefaultFolder(folderType) as RDOFolder2;
                }
                try {
                    logger.Info($"Can't find {folderType} for {session.Email}, using Outlook default.");
                    // can't find store, use default.
                    return rdoSession.GetDefaultFolder(folderType) as RDOFolder2;
                } catch (System.Exception rdoError) {
                    logger.Error(rdoError, $"Can't get any default folder: {folderType}");
                }
                return null;
            }
        }
        public static string GetRelatedFolderPath(
            this MAPIFolder folder,
            rdoDefaultFolders folderType)
        {
            using (CComContainer container = new CComContainer()) {
                // The null-conditional makes the path null when no related folder is found.
                return container.Add(GetRelatedFolder(folder, folderType))?.FolderPath;
            }
        }

        /// <summary>
        /// Walks Parent upward through late binding. The starting folder is never put in the
        /// container, but folders passed above it are. Example: from \\Store\Inbox\News the walk
        /// moves News to Inbox, whose path still has an inner backslash, then to Store, whose
        /// trimmed path "Store" has none, so Store is returned. A folder that is already at the top
        /// returns itself.
        /// </summary>
        public static object GetRootFolder(
            this MAPIFolder folder)
        {
            dynamic thisFolder = null;
            dynamic prevFolder = null;
            using (CComContainer container = new CComContainer()) {
                thisFolder = folder;
                do {
                    prevFolder = thisFolder.Parent;
                    // Above the top folder Parent is the NameSpace or Application object, so the
                    // walk stops there and keeps the current folder.
                    if (prevFolder is Application || prevFolder is NameSpace) {
                        prevFolder = null;
                        break;
                    }

                    if (prevFolder != null) {
                        if (thisFolder != folder) {
                            container.Add(thisFolder);
                        }
                        thisFolder = prevFolder;
                    }
                    // A store's top folder has a single-segment path, and that ends the walk.
                    if (((string)thisFolder.FullFolderPath)
                        .TrimStart('\\')
                        .Contains('\\') == false) {
                        break;
                    }
                } while (prevFolder != null);
                return thisFolder;
            }
        }
    }
}

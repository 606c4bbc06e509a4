/*
 * Keeps an in-memory index of secure message view models for Outlook mail items, keyed both by
 * Outlook entry id and by message guid. Each entry-id slot counts how many times Add was called
 * for it. Remove decrements that count and drops both index entries only when it reaches one.
 * Entry-id lookups fall back to scanning SecureMessageViewModel.All. A single forward/reply slot
 * holds the message being answered, and Remove does not dispose that message.
 */
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using Microsoft.Office.Interop.Outlook;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    public class RetrievedMessageCollection
    {
        /// <summary>
        /// Pairs each view model with a registration count: Item2 starts at 1 and rises by one for
        /// each repeated Add with the same entry id.
        /// </summary>
        private Dictionary<string, Tuple<SecureMessageViewModel, int>> messagesByEntryId
            = new Dictionary<string, Tuple<SecureMessageViewModel, int>>();

        /// <summary>
        /// Add writes both indexes, but Remove clears this one only when the entry-id count drops
        /// from one.
        /// </summary>
        private Dictionary<Guid, SecureMessageViewModel> messagesByMessageGuid
            = new Dictionary<Guid, SecureMessageViewModel>();

        private static Logger logger = LogManager.GetCurrentClassLogger();

        public void Add(_MailItem mailItem, SecureMessageViewModel message)
        {
            var entryId = mailItem.EntryID;
            // Without an entry id the item cannot be keyed, so nothing is recorded, not even under
            // the guid.
            if (string.IsNullOrEmpty(entryId))
            {
                logger.Error("MailItem has no entryid so can't put it in the cache.");
                return;
            }
            Tuple<SecureMessageViewModel, int> existing = null;
            if (messagesByEntryId.TryGetValue(entryId, out existing))
            {
                // On a repeat add, the newly passed message replaces the stored one and the count
                // rises, for example from 2 to 3. Unlike the first add, no mail item is attached
                // here.
                messagesByEntryId[entryId] = new Tuple<SecureMessageViewModel, int>(message, existing.Item2 + 1);
                messagesByMessageGuid[message.MessageGuid] = message;
                if (message.EntryId != entryId)
                {
                    message.EntryId = entryId;
                }
            }
            else
            {
                messagesByEntryId[entryId] = new Tuple<SecureMessageViewModel, int>(message, 1);
                messagesByMessageGuid[message.MessageGuid] = message;
                // On the first add, the mail item is attached only if the view model doesn't hold
                // one yet.
                if (!message.HasMailItem())
                {
                    message.SetMailItem(mailItem);
                }
                if (message.EntryId != entryId)
                {
                    message.EntryId = entryId;
                }
            }
        }

        public SecureMessageViewModel GetMessageByGuid(Guid guid)
        {
            SecureMessageViewModel message = null;
            messagesByMessageGuid.TryGetValue(guid, out message);
            return message;
        }

        public SecureMessageViewModel GetMessageByEntryId(string entryId)
        {
            if (string.IsNullOrEmpty(entryId))
            {
                return null;
            }
            Tuple<SecureMessageViewModel, int> existing = null;
            if (!messagesByEntryId.TryGetValue(entryId, out existing))
            {
                // For entry ids not registered here, the first matching view model in the global
                // list is returned but not added to the index.
                var found = SecureMessageViewModel.All.FirstOrDefault(vm => vm.EntryId == entryId);
                if (found != null)
                {
                    return found;
                }
                return null;
            }
            return existing.Item1;
        }

        public SecureMessageViewModel GetMessageByEntryId(_MailItem mailItem)
        {
            if (mailItem == null)
            {
                return null;
            }
            var entryId = mailItem.EntryID;
            if (string.IsNullOrEmpty(entryId))
            {
                logger.Info($"MailItem with subject \"{mailItem.Subject}\" has no entry id. Not searching for MelraRiaVm.");
                return null;
            }
            return GetMessageByEntryId(entryId);
        }

        /// <summary>
        /// Holds the message currently being forwarded or replied to. MarkAsForwardReply overwrites
        /// it, and only GetAndClearForwardReplyMessage resets it.
        /// </summary>
        SecureMessageViewModel forwardReplyItem;
        public void MarkAsForwardReply(_MailItem mailItem, ComposeAction action)
        {
            // The compose action is pushed before the lookup, so it is registered even when no
            // message is found.
            ComposeActionRegistry.Push(action, "Marked item as forward/reply.");
            // The lookup tries the entry id first, then the mail item's torvelia item id against
            // each OutlookId. If neither matches, the slot has already been overwritten with null.
            forwardReplyItem = GetMessageByEntryId(mailItem);
            string id = null;
            if (forwardReplyItem == null)
            {

                id = mailItem.GetTorveliaItemId();
                forwardReplyItem = SecureMessageViewModel.All.FirstOrDefault(m => m.OutlookId == id);
                if (forwardReplyItem == null)
                {
                    logger.Info($"Can't find message with id {id}");
                    return;
                }
            }
            forwardReplyItem.ComposeAction = (object)action;
            if (!forwardReplyItem.HasMailItem())
            {
                forwardReplyItem.SetMailItem(mailItem);
            }
        }

        public SecureMessageViewModel GetForwardReplyMessage()
        {
            return forwardReplyItem;
        }

        public SecureMessageViewModel GetAndClearForwardReplyMessage()
        {
            var res = forwardReplyItem;
            forwardReplyItem = null;
            return res;
        }

        public IEnumerable<SecureMessageViewModel> All
        {
            get
            {
                // Lazy view over the entry-id index, yielding one view model per entry id
                // regardless of its count.
                return messagesByEntryId.Values.Select(tup => tup.Item1);
            }

        }

        internal void Remove(Guid guid)
        {
            SecureMessageViewModel mvm = null;
            if (messagesByMessageGuid.TryGetValue(guid, out mvm))
            {
                var entryId = mvm.EntryId;
                // A message without an entry id is left in the guid index untouched.
                if (string.IsNullOrEmpty(entryId))
                {
                    return;
                }
                var tup = messagesByEntryId[entryId];
                if (tup != null)
                {
                    // At count 1, both index entries go and the view model is disposed, unless it
                    // is the pending forward/reply message that GetForwardReplyMessage can still
                    // return. Above 1, only the count drops, for example from 3 to 2.
                    if (tup.Item2 == 1)
                    {
                        messagesByMessageGuid.Remove(guid);
                        messagesByEntryId.Remove(entryId);
                        if (mvm != forwardReplyItem)
                        {
                            mvm.Dispose();
                        }
                    }
                    else
                    {
                        messagesByEntryId[entryId] = new Tuple<SecureMessageViewModel, int>(tup.Item1, tup.Item2 - 1);
                    }
                }
            }
        }
    }
}

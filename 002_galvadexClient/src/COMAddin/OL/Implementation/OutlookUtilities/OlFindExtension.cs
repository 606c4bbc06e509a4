/*
 * Searches the mail item's own folder for the nearest earlier message in its conversation. A
 * candidate must have the same conversation topic and a different conversation index that is a
 * substring of the item's index. Among candidates, the one with the longest index wins. COM
 * objects that are not kept are handed to a container whose lifetime ends with the using block.
 */
using Microsoft.Office.Interop.Outlook;

namespace galvadex.Client.COMAddin.OL.Implementation.OutlookUtilities
{
    public static class OlFindExtension
    {
        public static MailItem FindParentByConversationIndex(this MailItem item)
        {
            using (var container = new CComContainer())
            {
                // Search budget. It stays at int.MaxValue until the first time a longer candidate
                // replaces the current parent; it then drops to 100 and loses one on each
                // replacement, and the loop stops at 0. So the scan ends after the 100th
                // replacement.
                var C = int.MaxValue;
                var ci = item.ConversationIndex;
                var ct = item.ConversationTopic;
                MailItem parent = null;

                // Without both an index and a topic, no match is possible and null is returned.
                if (ci == null || ct == null)
                {
                    return null;
                }

                var parentFolder = container.Add((MAPIFolder) item.Parent, "FindParentByConversationIndex");
                var items = container.Add(parentFolder.Items, "FindParentByConversationIndex");

                // Walks the collection from its last item down to index 1.
                for (var i = items.Count; i > 0; i--)
                {
                    var mailItem = items[i] as MailItem;

                    if (mailItem != null)
                    {
                        // Example: for an item whose index is "AB12CD", a candidate indexed "AB12"
                        // qualifies, while one indexed "AB12CD" is excluded by the inequality.
                        if (mailItem.ConversationTopic == ct && mailItem.ConversationIndex != ci && ci.Contains(mailItem.ConversationIndex))
                        {
                            if (parent == null)
                            {
                                parent = mailItem;
                            }
                            else if (mailItem.ConversationIndex.Length > parent.ConversationIndex.Length)
                            {
                                container.Add(parent, "FindParentByConversationIndex");
                               
                                if (C > 100)
                                {
                                    C = 100;
                                }

                                parent = null;
                                parent = mailItem;

                                C--;
                            }
                           
                        }
                        else
                        {
                            // Non-matching mail items go to the container. The returned parent is
                            // never handed to it.
                            container.Add(mailItem, "FindParentByConversationIndex");
                        }

                        // The budget is checked only after a mail item, so non-mail entries
                        // neither spend it nor stop the loop.
                        if (C == 0)
                        {
                            break;
                        }
                    }
                   
                }

                // Null when no candidate matched.
                return parent;
            }
        }
    }
}

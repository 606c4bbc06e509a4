/*
 * Re-locates an Outlook mail item whose COM reference may no longer work. The constructor records
 * the item, its GetTorveliaItemId value and its EntryID. Find runs through the add-in runner: it
 * returns the stored item if it is still usable, otherwise it looks up the EntryID, then each
 * explorer's single selection and inline response, then each inspector's current item. CheckItem
 * compares each candidate by the recorded id and makes a match the stored item. Non-matching COM
 * objects go into a CComContainer that is disposed when the search ends.
 */
using System;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using NLog;
using Microsoft.Office.Interop.Outlook;

namespace galvadex.Client.COMAddin.OL.Implementation.Utilities {
    /// <summary>
    /// The obsolete attribute has error set to true, so any code that references this class fails
    /// to compile.
    /// </summary>
    [System.Obsolete("I am slow.", true)]
    public class MailItemFinder {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        private readonly string mailItemHash;
        private Microsoft.Office.Interop.Outlook._MailItem item;
        private string entryId;
        public MailItemFinder(_MailItem item) {
            this.item = item;
            this.mailItemHash = item.GetTorveliaItemId();
            this.entryId = item.EntryID;
        }

        private bool CheckItem(object itemObj, CComContainer cc) {
            var mailItem = itemObj as MailItem;
            if (mailItem != null) {
                // A match is kept out of the container because it becomes the stored item. Every
                // other non-null candidate is handed to the container for disposal with it.
                if (mailItem.GetTorveliaItemId() == this.mailItemHash) {
                    this.item = mailItem;
                    return true;
                }
                else {
                    cc.Add(mailItem);
                }
            }
            else if (itemObj != null) {
                cc.Add(itemObj);
            }

            return false;
        }

        public MailItem Find() {
            return AddinModule.CurrentInstance.Runner.RunAndWait(() => {
                try {
                    // Reading Subject probes whether the stored reference still works. An
                    // exception sends control to the fallback searches below.
                    var subject = item.Subject;
                    return item;
                }
                catch (Exception ex) {
                    using (var cc = new CComContainer()) {
                        var outlookApp = AddinModule.CurrentInstance.outlookApp;
                        if (!string.IsNullOrEmpty(this.entryId)) {
                            var mailItemFromEntryId = cc.Add(outlookApp.GetNamespace("MAPI")).GetItemFromID(this.entryId);
                            if (mailItemFromEntryId != null) {
                                this.item = mailItemFromEntryId;
                                return mailItemFromEntryId;
                            }
                        }

                        var explorers = cc.Add(outlookApp.Explorers);
                        foreach (var explorer in cc.AddRange(explorers)) {
                            var selection = cc.Add(explorer.Selection);
                            // Only a selection of exactly one item is checked. Outlook collections
                            // are 1-based, so selection[1] is that item.
                            if (selection.Count == 1 && CheckItem(selection[1], cc))
                                return item;
                            // ActiveInlineResponse is read through dynamic, and only when the host
                            // major version is 15 or higher.
                            if (AddinModule.CurrentInstance.HostMajorVersion >= 15 &&
                                CheckItem(((dynamic)explorer).ActiveInlineResponse, cc))
                                return item;
                        }

                        var inspectors = cc.Add(outlookApp.Inspectors);
                        foreach (var inspector in cc.AddRange(inspectors))
                            if (CheckItem(inspector.CurrentItem, cc))
                                return item;

                        // Reached when no source yields a match, and Find returns null to the
                        // caller.
                        logger.Warn("Cannot find mailItem with hash: {0}. Maybe it's closed.", mailItemHash);
                        return null;
                    }
                }
            });
        }
    }
}

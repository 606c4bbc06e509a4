/*
 * Rebuilds an Outlook sent item from the secure-message data cached when it was sent. It loads the
 * cached view model through SentItemsCache, applies the cached subject, recipients and body, then
 * releases and reopens the COM mail item. ProcessAttachments replaces every attachment with either
 * the local file or an empty placeholder text file. The item then gets its secure X-headers and is
 * saved, and its cache entry and draft are removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Drafts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.Client.COMAddin.OL.Implementation.Sending;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using Microsoft.Office.Interop.Outlook;
using MelraRia.ClientLib;
using AttachmentNames = System.Collections.Generic.Dictionary<string, string>;

namespace galvadex.Client.COMAddin.OL.Implementation.Workflow
{
    public static class AutoRetrieveSentItemsWorkflow
    {
        public static void ProcessAutoRetrieveSentItem(SecureMessageViewModel message)
        {
            if (message == null) return;
            var cachedMessage = SentItemsCache.LoadMessage(message);
            // The notification body and its HTML flag come from the incoming message and overwrite
            // whatever the cached copy held.
            cachedMessage.NotificationBody = message.NotificationBody;
            cachedMessage.IsNotificationHtml = message.IsNotificationHtml;

            var account = cachedMessage.Binding as SecureAccountBinding;
            var olAccount = COlState.GetOlAccountFromEmailAddress(account.PortalUser);
            // When storing in Outlook is not allowed, the limit is 0, and because
            // ProcessAttachments embeds only files strictly smaller than the limit, every local
            // file then becomes a placeholder.
            var storeAttachmentsMaxSize = MessageRules.IsOlStoreAllowed(account, olAccount) ? MessageRules.StoreAttachmentsMaxSize(account) : 0;

            using (var comContainer = new CComContainer())
            {
                var mailItem = message.GetMailItem(comContainer);
                // The cached model is bound to this mail item before the SELRETEC item is looked
                // up and the mail item is updated from the model.
                cachedMessage.SetMailItem(mailItem);
                var selretecItem = COlState.GetSELRETECItem(mailItem);
                cachedMessage.UpdateMailItem(mailItem);

                // Only non-empty values replace the item's fields; recipient lists are joined with
                // ", ", so ["a@x", "b@x"] becomes "a@x, b@x".
                if (cachedMessage.NewMessageDetails != null)
                {
                    if (!string.IsNullOrEmpty(cachedMessage.NewMessageDetails.Subject))
                    {
                        mailItem.Subject = cachedMessage.NewMessageDetails.Subject;
                    }

                    if (cachedMessage.NewMessageDetails.To.Any())
                    {
                        mailItem.To = string.Join(", ", cachedMessage.NewMessageDetails.To);
                    }

                    if (cachedMessage.NewMessageDetails.Cc.Any())
                    {
                        mailItem.CC = string.Join(", ", cachedMessage.NewMessageDetails.Cc);
                    }

                    if (cachedMessage.NewMessageDetails.Bcc.Any())
                    {
                        mailItem.BCC = string.Join(", ", cachedMessage.NewMessageDetails.Bcc);
                    }
                }

                // The cached body is written as HTML, and the item is flagged to allow saving its
                // content.
                if (cachedMessage.Details.Body != null)
                {
                    COlUIHandler.UpdateMailItemBody(mailItem, selretecItem, cachedMessage.Details.Body, OlBodyFormat.olFormatHTML, null);

                    ((MailItem)mailItem).SetXHeader("X-Secure-Message-Allow-Content-Save", "True");
                }

                // This is the same LocalCacheRootPath\auto\<id> folder that
                // SentItemsCache.SaveMessage copies local attachments into.
                var draftId = mailItem.GetTorveliaItemId();
                var draftCacheFolder = Path.Combine(ZendaVoClient.LocalCacheRootPath, "auto", draftId);
                // attachments
                Microsoft.Office.Interop.Outlook.Attachments allAttachs;
                // The entry ID and session are captured first, because the mail item is released
                // below and must be reopened through them.
                var newEntryId = mailItem.EntryID;
                var session = mailItem.Session;
                comContainer.Add(session, "ProcessAutoRetrieveSentItem", "Z:\\Jenkins\\workspace\\OutlookToolbar\\ClientApps\\OutlookAddin\\OutlookToolbar\\Implementation\\Workflow\\AutoRetrieveSentItemsWorkflow.cs", 88);

                // release mailItem and re-open it
                Marshal.FinalReleaseComObject(mailItem);
                // Forcing a collection and waiting for finalizers lets released COM wrappers go
                // before the item is reopened, so the next lookup returns a fresh object.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // The cast yields null if the ID no longer resolves to a mail item.
                mailItem = session.GetItemFromID(newEntryId) as _MailItem;


                comContainer.Push();
                comContainer.Add(allAttachs = mailItem.Attachments, "ProcessAutoRetrieveSentItem", "Z:\\Jenkins\\workspace\\OutlookToolbar\\ClientApps\\OutlookAddin\\OutlookToolbar\\Implementation\\Workflow\\AutoRetrieveSentItemsWorkflow.cs", 94);
                // Local attachments here are those that are not linked and are marked as included.
                ProcessAttachments(allAttachs,
                                   cachedMessage.Attachments.Where(a => !a.IsLinked && a.IsIncluded),
                                   cachedMessage.Attachments.Where(a => a.IsLinked),
                                   draftCacheFolder,
                                   cachedMessage,
                                   storeAttachmentsMaxSize);
                comContainer.Pop();

                ((MailItem)mailItem).SetXHeader("X-Secure-Message-Allow-Content-Save", "True");
                ((MailItem)mailItem).SetXHeader("X-Secure-Message-Allow-Content-Changes", "False");
                // The content-save and no-content-changes headers are written just before this
                // save, so they are stored with the rebuilt attachments.
                mailItem.Save();


                // The cache entry is removed by the reopened item's ID, and the draft for the
                // message is removed after that.
                SentItemsCache.RemoveSentItemTempInfo(mailItem.GetTorveliaItemId());

                DraftKey.RemoveDraft(message, true);
            }
        }

        /// <summary>
        /// Empties the Outlook attachment collection and rebuilds it in four groups, in this order:
        /// local attachments, linked attachments, local e-signature documents, then linked
        /// e-signature documents. A linked entry, or a local one that is missing or too large,
        /// becomes an empty .txt placeholder named after it.
        /// </summary>
        public static void ProcessAttachments(Microsoft.Office.Interop.Outlook.Attachments olAllAttachs,
                                              IEnumerable<MailAttachment> localAttachments,
                                              IEnumerable<MailAttachment> linkedAttachmentNames,
                                              string sDraftCacheFolde,
                                              SecureMessageViewModel message,
                                              long storeAttachmentsMaxSize)
        {
            // Placeholder files are created in this temporary folder, which is removed once every
            // attachment has been added.
            string sTmpFolderPath = CfsHelper.CreateTempFolder();

            using (var comContainer = new CComContainer())
            {
                // remove all ->
                for (int i = olAllAttachs.Count; i > 0; i--)
                {
                    // Outlook's collection is 1-based and shifts down after each removal, so the
                    // loop deletes from the end; with three attachments it removes 3, 2, then 1.
                    olAllAttachs.Remove(i);
                }

                // re-add all ->
                // add unlinked attachments first

                foreach (var attach in localAttachments)
                {
                    // The file is embedded only if it exists and is strictly smaller than the
                    // limit; with a 10 MB limit, a file of exactly 10 MB gets a placeholder.
                    if (File.Exists(attach.FullPath) && new FileInfo(attach.FullPath).Length < storeAttachmentsMaxSize)
                    {
                        comContainer.Add(olAllAttachs.Add(attach.FullPath), "ProcessAttachments", "Z:\\Jenkins\\workspace\\OutlookToolbar\\ClientApps\\OutlookAddin\\OutlookToolbar\\Implementation\\Workflow\\AutoRetrieveSentItemsWorkflow.cs", 125);
                    }
                    else
                    {
                        // For example, a display name "report.pdf" gives an empty placeholder
                        // called "report.pdf.txt".
                        string attachFilePath = SecureMessageSendUsingRest.CreateAttachmentPlaceholder(String.Empty, sTmpFolderPath, attach.DisplayName + ".txt");
                        comContainer.Add(olAllAttachs.Add(attachFilePath), "ProcessAttachments", "Z:\\Jenkins\\workspace\\OutlookToolbar\\ClientApps\\OutlookAddin\\OutlookToolbar\\Implementation\\Workflow\\AutoRetrieveSentItemsWorkflow.cs", 131);
                    }
                }

                // Linked attachments are taken from the message itself and are always added as
                // placeholders.
                foreach (var attach in message.Attachments.Where(a => a.IsLinked))
                {
                    var attachFilePath = SecureMessageSendUsingRest.CreateAttachmentPlaceholder(String.Empty, sTmpFolderPath, attach.DisplayName + ".txt");
                    comContainer.Add(olAllAttachs.Add(attachFilePath), "ProcessAttachments", "Z:\\Jenkins\\workspace\\OutlookToolbar\\ClientApps\\OutlookAddin\\OutlookToolbar\\Implementation\\Workflow\\AutoRetrieveSentItemsWorkflow.cs", 138);
                }

                foreach (var att in message.ESignatureDocuments.Where(a => !a.IsLinked))
                {
                    // E-signature documents follow the same size rule, but their placeholders are
                    // named from FullName rather than DisplayName.
                    if (File.Exists(att.FullPath) && new FileInfo(att.FullPath).Length < storeAttachmentsMaxSize)
                    {
                        comContainer.Add(olAllAttachs.Add(att.FullPath), "ProcessAttachments", "Z:\\Jenkins\\workspace\\OutlookToolbar\\ClientApps\\OutlookAddin\\OutlookToolbar\\Implementation\\Workflow\\AutoRetrieveSentItemsWorkflow.cs", 144);
                    }
                    else
                    {
                        string attachFilePath = SecureMessageSendUsingRest.CreateAttachmentPlaceholder(String.Empty, sTmpFolderPath, att.FullName + ".txt");
                        comContainer.Add(olAllAttachs.Add(attachFilePath), "ProcessAttachments", "Z:\\Jenkins\\workspace\\OutlookToolbar\\ClientApps\\OutlookAddin\\OutlookToolbar\\Implementation\\Workflow\\AutoRetrieveSentItemsWorkflow.cs", 150);
                    }
                }

                foreach (var att in message.ESignatureDocuments.Where(a => a.IsLinked))
                {
                    var attachFilePath = SecureMessageSendUsingRest.CreateAttachmentPlaceholder(String.Empty, sTmpFolderPath, att.FullName + ".txt");
                    comContainer.Add(olAllAttachs.Add(attachFilePath), "ProcessAttachments", "Z:\\Jenkins\\workspace\\OutlookToolbar\\ClientApps\\OutlookAddin\\OutlookToolbar\\Implementation\\Workflow\\AutoRetrieveSentItemsWorkflow.cs", 157);
                }

                CfsHelper.RemoveTempFolder(sTmpFolderPath);
            }
        }
    }
}

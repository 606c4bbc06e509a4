/*
 * Replaces the content of a secure Outlook mail item with its notification text when the decrypted
 * message should not stay stored locally. It also blanks FYEO or confidential messages when
 * retrieval fails with certain error codes. HideMessageIfNeeded works through a chain of early
 * exits: discard-on-close, the content-save and content-change headers, basic messages, a Guid
 * check against the mail item through VerifyMessageMailGuidMatch, and a missing cached SELRETEC
 * item. It then resolves the account binding and decides whether local storage is allowed. It
 * hides only when no other inspector or explorer handler shows the same message, or when forceHide
 * is set. Hide writes the hidden body, which is the notification text with a hidden-status
 * SELRETEC token spliced in, and setting the Allow-Content-Save header afterwards makes later
 * calls stop at the first header check.
 */
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.Client.COMAddin.OL.Implementation;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.Client.COMAddin.OL.Implementation.Reading;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Messaging;
using Microsoft.Office.Interop.Outlook;
using NLog;
using MelraRia.ClientLib.Extensions;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using System;
using System.Linq;
using System.Threading.Tasks;
using Exception = System.Exception;

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    /// <summary>
    /// Holds no state except the logger; every member is static and works on the mail item and view
    /// model passed in.
    /// </summary>
    public static class MessageHiding
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns true only when the notification body was taken from the session's cached
        /// notification. Every other path returns false, including a successful hide that uses the
        /// message's own notification body. forceHide hides even when another handler shows the
        /// same message, and fastHide writes the body synchronously instead of scheduling it.
        /// </summary>
        internal static bool HideMessageIfNeeded(CMailItemEvents events, SecureMessageViewModel message, _MailItem mailItem = null, bool forceHide = false, bool fastHide = false)
        {
            var mailItemExists = false;
            // A null message counts as not marked for discard, so this branch always has a
            // non-null message.
            if (message?.DiscardOnClose ?? false)
            {
                try
                {
                    using (var container = new CComContainer())
                    {
                        logger.Info("Message is marked as to be discarded. Closing with discard set.");
                        mailItem = mailItem ?? message.GetMailItem(container);
                        mailItem?.Close(OlInspectorClose.olDiscard);
                        mailItem?.Delete();
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                }

                // The flag is cleared even if closing or deleting threw, so a later call takes the
                // normal path instead of retrying the discard.
                message.DiscardOnClose = false;
                return false;
            }

            using (var container = new CComContainer())
            {
                var currentItem = mailItem ?? message.GetMailItem(container);

                // A message already hidden by this method carries this header as "True", so
                // repeated calls stop here; mailItemExists is still false at this point.
                if (message.GetXHeader(currentItem, "X-Secure-Message-Allow-Content-Save") == "True")
                {
                    return mailItemExists;
                }

                if (message.GetXHeader(currentItem, "X-Secure-Message-Allow-Content-Changes") == "False")
                {
                    return false;
                }

                // Any non-empty value marks a standard template mail. Such mail is hidden even
                // when it has no cached SELRETEC item.
                bool isSimpleTemplateMail = !string.IsNullOrEmpty(message.GetXHeader(currentItem, "X-Secure-Message-Standard-Template"));

                // Only a fully loaded message that is neither secure nor galvadex is skipped; a
                // message that is not ready yet carries on.
                if (message.IsReady && !message.IsSecure && !message.IsGalvadex)
                {
                    logger.Info("Message is basic. Not hiding.");
                    return false;
                }

                if (currentItem != null)
                {
                    // A mail item whose secure key Guid differs from the view model's MessageGuid
                    // comes back as null and ends processing just below.
                    currentItem = VerifyMessageMailGuidMatch(message, currentItem);
                }

                if (currentItem == null)
                {
                    logger.Warn("MessageHiding called on events object with no item or validation failed..");
                    return mailItemExists;
                }

                var e1mItem = COlState.GetSELRETECItem(currentItem, bAllowExConvDialog: false);
                // Without a cached item only standard template mail continues; for that mail
                // e1mItem stays null, which also skips the autoretrieve and Outlook 2010 checks
                // below.
                if (e1mItem == null && !isSimpleTemplateMail)
                {
                    return mailItemExists;
                }

                SecureAccountBinding pb = null;

                if (message.PenInfo == null)
                {
                    // no pen info found
                    // may indicate its a notification email

                    var portalId = message.GetXHeader(currentItem, "X-Secure-Message-PortalId");
                    var portalUser = message.GetXHeader(currentItem, "X-Secure-Message-PortalUser");
                    // Binding resolution order: portal id plus user selects that exact binding.
                    // Portal id alone selects a binding only when exactly one binding has that
                    // portal Guid, so zero or several leave pb null. Otherwise the message id is
                    // looked up through MessageRetriever.
                    if (portalUser != null && portalId != null)
                    {
                        pb = SecureAccountBinding.Get(Guid.Parse(portalId), portalUser);
                    }
                    else if (portalId != null)
                    {
                        var pbs = SecureAccountBinding.All.Where(pb2 => pb2.PortalGuid == Guid.Parse(portalId)).ToArray();

                        if (pbs.Length == 1)
                        {
                            pb = pbs.First();
                        }
                    }

                    var msgId = message.GetXHeader(currentItem, "X-Secure-Message-Id");

                    if (pb == null && msgId != null)
                    {
                        // Sync blocks until FindMessageSummary completes; the binding is taken
                        // from the second item of the result tuple.
                        var result = MelraRia.ClientLib.Extensions.TaskExtensions.Sync(() => MessageRetriever.FindMessageSummary(Guid.Parse(msgId)));

                        if (result != null)
                        {
                            pb = result.Item2;
                        }
                    }
                }
                else
                {
                    // The as cast leaves pb null when the binding is of another type.
                    pb = (message.Binding ?? message.PenInfo?.Binding) as SecureAccountBinding;
                }

                var alreadyAutoRetrieved =
                    AddinModule.CurrentInstance.AutoRetrieveCache.Contains(MailItemExtension.GetTorveliaItemId(currentItem)) &&
                    (message.GetXHeader(currentItem, "X-Secure-Message-Allow-Content-Save") == "True");

                var isStoreInOlAllowed = message.IsStoreInOlAllowed;
                // The autoretrieve and Outlook 2010 checks run only when both a binding and a
                // cached item exist; otherwise the store setting is used as read.
                if (pb != null && e1mItem != null)
                {
                    if (alreadyAutoRetrieved)
                    {
                        logger.Info("Message was autoretrieved. Message should be left unhidden.");
                        return false;
                    }

                    if (isStoreInOlAllowed)
                    {
                        logger.Info("Local store enabled.");
                    }

                    // OL2010 bug. Stays enabled until inspector closes. [do it no matter what type of mail it is for consistency]
                    if (events?.AttachedTo == CMailItemEvents.EAttachedTo.Inspector && COlState.majorOlVersion == 14 && !isStoreInOlAllowed)
                    {
                        logger.Warn("Local Store Disabled - Toolbar cannot support this feature in Outlook 2010 (Inspector windows only) due to a bug in Outlook 2010.");
                        return mailItemExists;
                    }
                }
                else
                {
                    isStoreInOlAllowed = message.IsStoreInOlAllowed;
                }

                // FYEO and confidential messages never count as storable, so they always reach the
                // hiding branch below.
                if (message.Options.IsFYEO || message.Options.IsConfidential)
                {
                    isStoreInOlAllowed = false;
                }

                if (!isStoreInOlAllowed)
                {
                    logger.Debug("Hiding message unless it's still needed in another inspector/explorer.");
                    // Collects other handlers showing the same message; while any exist, hiding
                    // would blank content still shown elsewhere, so it is skipped unless forced.
                    var matched = new CMailItemEvents[] {};
                    if (events != null)
                    {
                        // With an events object, a match is any handler whose view model is a
                        // different instance but has the same MessageGuid; the reference check
                        // excludes the current handler itself.
                        matched = CMailItemEventHandlerCollection.Instance.Where(evt =>
                        {
                            if (events?.CurrentViewModel != null && events.CurrentViewModel != evt.CurrentViewModel)
                            {
                                return events?.CurrentViewModel?.MessageGuid == evt.CurrentViewModel?.MessageGuid;
                            }

                            return false;
                        }).ToArray();
                    }
                    else if (message.MessageGuid != Guid.Empty)
                    {
                        // Without events, handlers are matched by comparing their MessageGuid
                        // string, lowercased, with the lowercased message Guid.
                        var mguid = message.MessageGuid.ToString().ToLower();
                        matched = CMailItemEventHandlerCollection.Instance.Where(evt => evt.MessageGuid?.ToLower() == mguid).ToArray();
                    }

                    if (!matched.Any() || forceHide)
                    {
                        logger.Debug("Hiding content.");
                        // When no session is found, the cached notification cannot be used as a
                        // body source.
                        var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(pb);
                        ReadingMessageInfo cachedNotification = null;

                        string imBody = null;
                        EMail2Format imBodyFormat = EMail2Format.mfUnespecified;

                        // The message's own notification body takes priority over the session
                        // cache; only the cache path sets mailItemExists to true.
                        if (!string.IsNullOrEmpty(message.NotificationBody))
                        {
                            imBody = message.NotificationBody;
                            if (message.IsNotificationHtml.HasValue)
                            {
                                imBodyFormat = message.IsNotificationHtml.Value ? EMail2Format.mfHtml : EMail2Format.mfText;
                            }
                            else
                            {
                                logger.Warn("message.IsNotificationHtml is not set.");
                                // HTML or not?
                                imBodyFormat = message.NotificationBody == null || message.NotificationBody.ToLower().Contains("<html") ? EMail2Format.mfHtml : EMail2Format.mfText;
                            }
                        }
                        else if (session != null && session.TryGetNotificationByMessageGuid(message.MessageGuid, out cachedNotification))
                        {
                            imBody = cachedNotification.NotificationText;
                            imBodyFormat = cachedNotification.NotificationFormat == NotificationFormat.Html
                                ? EMail2Format.mfHtml
                                : EMail2Format.mfText;
                            mailItemExists = true;
                        }

                        // find out where the E2k or Selretec is and replace with E2k or Selretec with Status = rsHidden
                        var i = 0;
                        var len = 0;
                        var foundE2 = false;

                        // Any exception from either search is swallowed and counts as not found,
                        // so FindE2Reg runs as the fallback.
                        try
                        {
                            foundE2 = CE2mItem.FindE2K(imBody, out i, out len);
                        }
                        catch
                        {
                        }

                        if (!foundE2)
                        {
                            try
                            {
                                foundE2 = CE2mItem.FindE2Reg(imBody, out i, out len);
                            }
                            catch
                            {
                            }
                        }

                        // A block found at index 0 is kept as it is; otherwise a hidden-status
                        // token is spliced in or added. Example: a block found at i = 10 with len
                        // = 40 yields the first 10 characters, the new token, then the text from
                        // index 50 on.
                        if (!foundE2 || i > 0)
                        {
                            if (foundE2 && i > 0) // insert SELRETEC before or after existing notification text
                            {
                                var replacement = 
                                    imBody.Substring(0, i) +
                                    message.MakeE2k(Ee2mRetrievalStatus.rsHidden) +
                                    imBody.Substring(i + len);

                                imBody = replacement;
                            }
                            else if (imBodyFormat == EMail2Format.mfHtml) // sneak SELRETEC into the HTML body: insert as a comment at the end
                            {
                                // Replace inserts the commented token before every "</body"
                                // occurrence; a body without that tag stays unchanged.
                                imBody = imBody.Replace("</body", $"<!--\r\n{message.MakeE2k(Ee2mRetrievalStatus.rsHidden)}\r\n--></body");
                            }
                            else
                            {
                                imBody = imBody + $"\r\n{message.MakeE2k(Ee2mRetrievalStatus.rsHidden)}";
                            }
                        }

                        // fastHide writes the body and header on the calling thread at once;
                        // otherwise the write is queued in the background, waits 200 ms and then
                        // runs through the add-in runner.
                        if (fastHide)
                        {
                            Hide(mailItem ?? currentItem, message.MessageGuid, imBody, imBodyFormat, "donotreply@mailer.example");
                            message.SetXHeader(mailItem ?? currentItem, "X-Secure-Message-Allow-Content-Save", "True");
                        }
                        else
                        {
                            // The lambda captures message, imBody and imBodyFormat, and
                            // currentItem is passed in as the task argument mi.
                            AddinModule.CurrentInstance.Runner.RunTaskInBackground<_MailItem>(
                                async mi =>
                                {
                                    await Task.Delay(TimeSpan.FromMilliseconds(200));
                                    await AddinModule.CurrentInstance.Runner.Run(() =>
                                    {
                                        Hide(mi, message.MessageGuid, imBody, imBodyFormat, "donotreply@mailer.example");
                                        message.SetXHeader(mi, "X-Secure-Message-Allow-Content-Save", "True");
                                    });
                                },
                                currentItem);
                        }

                        logger.Trace("Removing message object from retrieved messages.");
                        // The message leaves the retrieved set right away, even though a
                        // background hide may still be pending.
                        AddinModule.CurrentInstance.RetrievedMessages.Remove(message.MessageGuid);
                    }
                    else
                    {
                        logger.Debug("Not hiding content. Still open in another inspector/explorer.");
                    }
                }
                else
                {
                    logger.Debug("Not hiding content. Local store is {0}abled.", isStoreInOlAllowed ? "en" : "dis");
                }
            }

            return mailItemExists;
        }

        /// <summary>
        /// Sets the body format before assigning the body, passes the address to
        /// AddReplyToEmail2Field, then saves. A COM failure on save is logged at debug level and
        /// any other exception at info level, so nothing reaches the caller. A null item is only
        /// logged.
        /// </summary>
        private static void Hide(_MailItem e1mItem, Guid messageGuid, string imBody, EMail2Format imBodyFormat, string doNotReplyEmailAddress)
        {
            try
            {
                if (e1mItem == null)
                {
                    logger.Info("UpdateHiddenMsgInfo :: e1m is null");
                    return;
                }

                // For Outlook 2010 this only logs; the format change below still runs.
                if (COlState.majorOlVersion == 14)
                {
                    logger.Debug(
                        "Outlook 2010 detected. Can't change bodyformat if this is an inspector closing...");
                }

                if (imBodyFormat == EMail2Format.mfHtml)
                {
                    COlUtils.SetMailFormat(e1mItem, OlBodyFormat.olFormatHTML);
                    e1mItem.HTMLBody = imBody;
                }
                else
                {
                    COlUtils.SetMailFormat(e1mItem, OlBodyFormat.olFormatPlain);
                    e1mItem.Body = imBody;
                }

                bool updated;
                COlUtils.AddReplyToEmail2Field(e1mItem, doNotReplyEmailAddress, out updated);

                try
                {
                    e1mItem.Save();
                    logger.Debug("Message {0:D} has been updated as hidden.", messageGuid);
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    logger.Debug("Message {0:D} could not be saved.", messageGuid);
                }
            }
            catch (Exception ex)
            {
                logger.Info(ex, "MessageHiding.Hide");
            }
        }

        /// <summary>
        /// Returns msg when its secure key Guid equals message.MessageGuid. Returns null when
        /// either argument is null, when the key yields no Guid string, or when the Guids differ. A
        /// string that does not parse as a Guid leaves msg returned unchanged.
        /// </summary>
        private static _MailItem VerifyMessageMailGuidMatch(SecureMessageViewModel message, _MailItem msg)
        {
            if (msg == null)
            {
                logger.Warn("Argument msg is null so cannot verify.");
                return null;
            }

            if (message == null)
            {
                logger.Warn("Argument message is null so cannot verify.");
                return null;
            }

            // Validation: make sure we're talking about correct message and mail item. 
            var s = msg.GetSecureKey()?.MessageGuid?.ToString();
            if (string.IsNullOrEmpty(s))
            {
                logger.Error("MessageHiding can't verify if mailItem is correct. No \"X - Secure - Message - Id\" header.");
                msg = null;
            }
            else
            {
                Guid g;
                if (Guid.TryParse(s, out g))
                {
                    if (g == message?.MessageGuid)
                    {
                        logger.Debug("Verified that Guid of message and mail item match.");
                    }
                    else
                    {
                        logger.Error("MessageHiding: Guid of message and Guid of mail item do not match. FAILED VALIDATION!");
                        msg = null;
                    }
                }
            }

            return msg;
        }

        /// <summary>
        /// Acts only for error codes 36, 37 and 38. The retrieval status becomes rsHidden only if
        /// it had none. The caller's item is verified first; if it is missing or fails, the item
        /// from message.GetMailItem is fetched and verified. The body is replaced only on a
        /// verified item.
        /// </summary>
        internal static void HideMessageIfFyeoPasswordNeeded(_MailItem mailItem, SecureMessageViewModel message, int iErrCode)
        {
            if (iErrCode == 38 ||
                iErrCode == 36 ||
                iErrCode == 37)
            {
                message.GetOriginalE2k();

                message.RetrievalStatus = message.RetrievalStatus ?? Ee2mRetrievalStatus.rsHidden.ToString();

                using (CComContainer container = new CComContainer())
                {
                    if (mailItem != null)
                    {
                        mailItem = VerifyMessageMailGuidMatch(message, mailItem);
                    }

                    if (mailItem == null)
                    {
                        logger.Info("GetCurrentItem returned null or failed validation. Trying message.GetMailItem() now");
                        mailItem = message.GetMailItem(container);

                        mailItem = VerifyMessageMailGuidMatch(message, mailItem);
                    }

                    if (mailItem == null)
                    {
                        logger.Warn("No verified mail item found. Body not replaced.");
                        return;
                    }

                    // The replacement runs through the add-in runner with the verified item passed
                    // in as mi.
                    AddinModule.CurrentInstance.Runner.RunAndWait(mi =>
                    {
                        string body;

                        if (message.Options.IsFYEO)
                        {
                            body = MelraRiaResources.Instance.GetString(MelraRiaResourceKey.Message.MESSAGE_FYEO_TOOLBAR_CONTENT);
                        }
                        else
                        {
                            body = MelraRiaResources.Instance.GetString(MelraRiaResourceKey.Message.MESSAGE_CONFIDENTIAL_TOOLBAR_CONTENT);
                        }

                        // The FYEO text is used when the FYEO option is set, and the confidential
                        // text otherwise; both are wrapped in the same template with the eye icon
                        // and the FYEO colour.
                        body = StandardInfoTemplate.Apply(mi, message, "eye", TorveliaColours.Fyeo, body);

                        COlUtils.SetMailFormat(mi, OlBodyFormat.olFormatHTML);
                        mi.HTMLBody = body;

                        // Outlook attachments are replaced only when the message has attachments
                        // or e-signature documents.
                        if (message.Attachments.Any() || message.ESignatureDocuments.Any())
                        {
                            RecalledMessageHandler.ReplaceOlAttachments(mi, message);
                        }
                    }, mailItem);
                }
            }
        }
    }
}

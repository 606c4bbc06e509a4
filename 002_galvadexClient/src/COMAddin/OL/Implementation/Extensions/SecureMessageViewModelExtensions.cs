/*
 * Extension methods for a secure-message view model and the Outlook mail item it wraps in an
 * RcwHolder: turning security on, caching X-header values in message.XHeaders, managing the
 * holder's lifetime, finding or building the signature block in NotificationBody, and saving or
 * sending. SetMailItem has to run before GetMailItem, HasMailItem, AttachEventHandlers or the
 * dispose methods can find an item. Methods that work on the mail item fetch it through a
 * CComContainer, inside a using block that bounds its use. SecureMessageViewModel.All is shared
 * across view models: the dispose choice and FindOthersOpen match its entries by MessageGuid.
 * Saving and sending go through AddinModule.CurrentInstance for the draft cache, sessions and the
 * Runner.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Implementation.Drafts;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.Client.COMAddin.OL.Implementation.Sending;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Messaging;
using galvadex.Client.COMAddin.OL.Legacy.Security;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using Microsoft.Office.Interop.Outlook;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
    public static class SecureMessageViewModelExtensions
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Marker lines around the signature block; GenerateSignature looks for both in the
        /// notification body and wraps newly built blocks with them.
        /// </summary>
        public const String MESSAGE_KEY_START = "--------------- BEGIN GALVADEX SIGNATURE ---------------";
        public const String MESSAGE_KEY_END = "--------------- END GALVADEX SIGNATURE ---------------";

        /// <summary>
        /// Returns true when the message is already secure or after MakeSecureAction has run; it
        /// returns false, after showing an OK box, only when no user activation is marked default.
        /// </summary>
        public static Boolean MakeSecureWithUi(this SecureMessageViewModel message)
        {
            if (message.IsSecure)
            {
                logger.Info("Message is already secure.");
                return true;
            }

            if (!message.IsSecure)
            {
                if (message.UserActivations.FirstOrDefault(pi => pi.IsDefault) == null)
                {
                    ToolbarMessage.ShowOk(
                        MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.DisabledRibbonButtonBody],
                        MelraRiaResources.Instance[MelraRiaAddinResourceKey.Ribbon.DisabledRibbonButtonTitle]);
                    logger.Info("Can't make message secure becaues there is no default account in the view model.");
                    return false;
                }
            }

            SecureMessageViewModel.MakeSecureAction(message);
            logger.Info("Message was made secure because user attached a file/e-sig document.");
            return true;
        }

        /// <summary>
        /// Merges the sender address and body format into the encrypted extra-info string of
        /// selretecItem. An existing string is decrypted and parsed first so its other values
        /// survive, while a null or empty one starts from a blank encoding; without a sender
        /// nothing is changed.
        /// </summary>
        public static void SaveInfoToSelretec(this SecureMessageViewModel message, CE2mItem selretecItem)
        {
            if (message == null)
            {
                logger.Warn("Message is null. Ignoring, probably shutting down/closing.");
                return;
            }

            var fromParticipant = message.FromParticipant;
            if (fromParticipant == null)
            {
                return;
            }

            CEncoding encoding = null;

            var encodeStr = String.Empty;

            if (!String.IsNullOrEmpty(selretecItem?.selretecExtraInfoStr))
            {
                encodeStr = CCryptoEngine.DecryptBase(selretecItem.selretecExtraInfoStr);
                encoding = new CEncoding(encodeStr);
            }
            else
            {
                encoding = new CEncoding();
            }
            
            // Only the enc-msgDetails child is written: str-format gets the description of mfHtml
            // for HTML bodies and of mfText for every other format.
            encoding.CreateOrModifyChild("enc-msgDetails", msgDetails =>
            {
                msgDetails.SetValue("str-from", fromParticipant.EmailAddress);
                msgDetails.SetValue("str-format", CEnumHelper.GetEnumDescription(message.Details.BodyFormat == ZendaVo.Messaging.API.ServiceModel.Enumerations.MessageBodyFormatEnum.Html ? EMail2Format.mfHtml : EMail2Format.mfText));
            });

            encodeStr = CCryptoEngine.EncryptBase(encoding.Encode());

            // When selretecItem is null the encrypted string is built but not stored anywhere.
            if (selretecItem != null)
            {
                selretecItem.selretecExtraInfoStr = encodeStr;

                logger.Debug("selretecItem.msgFromEmail={0}", selretecItem.msgFromEmail);
            }
        }
    

        /// <summary>
        /// The filter does not exclude message itself, so it is in the result whenever All holds
        /// it; Where is deferred, so All is read only when the result is enumerated.
        /// </summary>
        public static IEnumerable<SecureMessageViewModel> FindOthersOpen(this SecureMessageViewModel message)
        {
            return SecureMessageViewModel.All
                .Where(
                    other => other.MessageGuid == message.MessageGuid);
        }


        /// <summary>
        /// Reuses the named child when the parent has one, otherwise starts a new one, lets action
        /// edit it, writes it back and returns the parent.
        /// </summary>
        private static CEncoding CreateOrModifyChild(this CEncoding parent, String childName, Action<CEncoding> action)
        {
            CEncoding child = null;
            if ((child = parent.GetValueAsChild(childName)) == null)
            {
                child = new CEncoding();
            }

            action(child);
            // Writing back after the action is what stores a new child, which is not yet in the
            // parent until this call.
            parent.SetValue(childName, child);
            return parent;
        }
    


        /// <summary>
        /// Null when the view model or its item is null; the container cc is passed on, so callers
        /// keep the result inside their using block over cc.
        /// </summary>
        public static _MailItem GetMailItem(this SecureMessageViewModel viewModel, CComContainer cc)
        {
            return viewModel?.GetItem<_MailItem>()?.GetCopy(cc);
        }

        /// <summary>
        /// A null ComposeAction on the view model maps to ComposeAction.None.
        /// </summary>
        public static ComposeAction GetComposeAction(this SecureMessageViewModel viewModel)
        {
            return viewModel.ComposeAction != null ? (ComposeAction) viewModel.ComposeAction : ComposeAction.None;
        }

        /// <summary>
        /// The item must be an RcwHolder, otherwise the as-cast gives null and reading holder.Value
        /// throws. attachEvents runs now and detachEvents runs when the holder starts disposing.
        /// </summary>
        public static void AttachEventHandlers(this SecureMessageViewModel viewModel, Action<_MailItem> attachEvents,
            Action<_MailItem> detachEvents)
        {
            var holder = viewModel.GetItem<_MailItem>() as RcwHolder<_MailItem>;
            var mailItem = holder.Value;

            attachEvents(mailItem);

            // Declared as null first so the lambda can refer to itself and unsubscribe, which
            // makes detachEvents run on the first Disposing only, against the value the holder has
            // at that moment.
            EventHandler<RcwHolderDisposingEventArgs> onDisposing = null;
            onDisposing = (sender, rcwHolderDisposingEventArgs) =>
            {
                detachEvents(holder.Value);
                holder.Disposing -= onDisposing;
            };
            holder.Disposing += onDisposing;
        }

        /// <summary>
        /// With makeFinal set, only an RcwHolder is acted on, through DisposeFinal; any other
        /// IDisposable is left alone. Without it, plain Dispose is called when the item is
        /// disposable.
        /// </summary>
        public static void DisposeMailItem(this SecureMessageViewModel viewModel, Boolean makeFinal = false)
        {
            var disposable = viewModel.GetItem<_MailItem>() as IDisposable;
            if (makeFinal)
            {
                (disposable as RcwHolder<_MailItem>)?.DisposeFinal();
            }
            else
            {
                disposable?.Dispose();
            }
        }

        /// <summary>
        /// Uses plain Dispose while another view model in All shares this MessageGuid, and
        /// DisposeFinal only when this is the last one. For example, two open views of one message:
        /// the first to close gets plain Dispose.
        /// </summary>
        public static void TryDisposeAllMailItems(this SecureMessageViewModel viewModel)
        {
            if (SecureMessageViewModel.All.Where(vm => vm != viewModel && vm.MessageGuid == viewModel.MessageGuid)
                .ToList().Any())
            {
                DisposeMailItem(viewModel);
            }
            else
            {
                DisposeMailItem(viewModel, true);
            }
        }

        /// <summary>
        /// Returns the signature block that FindE2K locates in NotificationBody, or null when none
        /// is found or any exception occurs, such as a null body.
        /// </summary>
        public static string GetOriginalE2k(this SecureMessageViewModel message)
        {
            try
            {
                var originalE2KIndex = 0;
                var originalE2KLength = 0;

                if (CE2mItem.FindE2K(message.NotificationBody, out originalE2KIndex, out originalE2KLength))
                {
                    return message.NotificationBody.Substring(originalE2KIndex, originalE2KLength);
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Copies the listed X-headers from the mail item into message.XHeaders, and headers that
        /// read as null are skipped so existing cached values stay.
        /// </summary>
        public static void ExtractXHeaders(this SecureMessageViewModel message, _MailItem mailItem)
        {
            var headers = mailItem.GetXHeaders("X-Secure-Message-Id",
                "X-Secure-Message-RetrievedDate",
                "X-Secure-Message-Allow-Content-Save",
                "X-Secure-Message-Standard-Template",
                "X-Secure-Message-PortalId",
                "X-Secure-Message-PortalUser",
                "X-Secure-Message-Action",
                "X-Secure-Message-PreCreateTaskId",
                "X-Secure-Message-SyncSent");

            // Keys are collected into a list before removal, because removing entries from the
            // dictionary while enumerating it would throw.
            var unset = headers.Where(kvp => kvp.Value == null).Select(kvp => kvp.Key).ToList();
            foreach (var key in unset)
            {
                headers.Remove(key);
            }

            foreach (var header in headers)
            {
                message.XHeaders[header.Key] = header.Value;
            }
        }

        /// <summary>
        /// Read-through cache: a non-null cached value is returned directly; otherwise the header
        /// is read from the mail item and cached even when it is null, so a null entry is read
        /// again next time.
        /// </summary>
        public static String GetXHeader(this SecureMessageViewModel message, _MailItem mailItem, String name)
        {
            var value = message.XHeaders.TryGet(name);
            if (value != null)
            {
                return value;
            }
            else
            {
                value = mailItem.GetXHeader(name);
                message.XHeaders[name] = value;
                return value;
            }
        }

        /// <summary>
        /// Write-through: the header goes onto the mail item and into the cache, so a later
        /// GetXHeader returns the new value without reading the item.
        /// </summary>
        public static void SetXHeader(this SecureMessageViewModel message, _MailItem mailItem, String name,
            String value)
        {
            ((MailItem) mailItem).SetXHeader(name, value);
            message.XHeaders[name] = value;
        }

        /// <summary>
        /// The caller-info attributes fill in the calling member, file and line, which are handed
        /// to the holder along with the item.
        /// </summary>
        public static void SetMailItem(this SecureMessageViewModel viewModel, _MailItem item,
            [CallerMemberName] String memberName = "",
            [CallerFilePath] String sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            var holder = RcwHolderFactory.Create<_MailItem>("SetMailItem");
            holder.SetValue(item, memberName, sourceFilePath, sourceLineNumber);
            viewModel.SetItem<RcwHolder<_MailItem>, _MailItem>(holder);
            // OutlookId is taken from the item being wrapped here.
            viewModel.OutlookId = item.GetTorveliaItemId();
        }

        /// <summary>
        /// False both when no holder is set and when the holder is empty.
        /// </summary>
        public static Boolean HasMailItem(this SecureMessageViewModel viewModel)
        {
            var holder = viewModel.GetItem<_MailItem>() as RcwHolder<_MailItem>;
            return holder?.HasValue ?? false;
        }

        /// <summary>
        /// Caches draft info under the item's id, copies body and recipients from the mail item
        /// into NewMessageDetails, then starts the save on the session bound to the message's
        /// PenInfo.
        /// </summary>
        public static void SaveToWeb(this SecureMessageViewModel message, _MailItem mailItem)
        {
            var torveliaId = mailItem.GetTorveliaItemId();

            var draftInfo = new SecureMessageDraftInfo(message.NewMessageDetails.ParentMessageGuid);
            draftInfo.Extract(message);
            AddinModule.CurrentInstance.DraftCache.Insert(torveliaId, draftInfo);

            Boolean shouldUpdateMailItem;
            MessageExtractor.ExtractBodyInto(mailItem, message.NewMessageDetails, true, out shouldUpdateMailItem);
            MessageExtractor.ExtractRecipientsInto(mailItem, message.NewMessageDetails, true);

            var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(message.PenInfo?.Binding);
            // The returned task is not awaited, so this method returns before the save finishes
            // and does not see its exceptions.
            SaveMessageAsync(message, session);
        }

        private static async Task SaveMessageAsync(SecureMessageViewModel vm, MelraRia.ClientLib.Session session)
        {
            var client = await session.GetClient(true);
            await client.SaveMessage(vm);
        }

        /// <summary>
        /// Picks the default activation, or failing that the first one that is not basic; it then
        /// turns security on with tracking allowed and shared and details expanded. Returns false
        /// only when no activation qualifies.
        /// </summary>
        public static Boolean MakeSecureUsingDefault(this SecureMessageViewModel m)
        {
            if (m.IsSecure)
            {
                return m.IsSecure;
            }
            var pi = m.UserActivations.FirstOrDefault(a => a.IsDefault) ?? m.UserActivations.FirstOrDefault(a => !a.IsBasic);
            if (pi != null)
            {
                m.PenInfo = pi;
                m.IsSecure = true;
                m.Options.AllowTracking = true;
                m.Options.ShareTracking = true;
                m.IsDetailsExpanded = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Waits for PreCreateTask to appear, then awaits it; if none appears the method returns
        /// without waiting.
        /// </summary>
        public static async Task WaitForPrecreate(this SecureMessageViewModel m)
        {
            var sw = new Stopwatch();
            sw.Start();
            // Polls every 50 ms; the stopwatch runs across each delay, so the loop gives up after
            // about 5 seconds of waiting, roughly 100 polls.
            while (m.NewMessageDetails.PreCreateTask == null && sw.Elapsed < TimeSpan.FromSeconds(5))
            {
                sw.Start();
                await Task.Delay(TimeSpan.FromMilliseconds(50));
                sw.Stop();
            }

            if (m.NewMessageDetails.PreCreateTask != null)
            {
                await m.NewMessageDetails.PreCreateTask;
            }
        }

        /// <summary>
        /// Rewrites the mail body from Details.Body in the matching HTML or plain format, passing
        /// along the signature block found in NotificationBody; when no block is found the item is
        /// left unchanged.
        /// </summary>
        public static void UpdateMailItem(this SecureMessageViewModel message, _MailItem mailItem)
        {
            var originalE2K = message.NotificationBody;
            var originalE2KIndex = 0;
            var originalE2KLength = 0;

            if (CE2mItem.FindE2K(originalE2K, out originalE2KIndex, out originalE2KLength))
            {
                var e2k = originalE2K.Substring(originalE2KIndex, originalE2KLength);
                COlUIHandler.UpdateMailItemBody(mailItem, null, message.Details.Body,
                    message.Details.BodyFormat == ZendaVo.Messaging.API.ServiceModel.Enumerations.MessageBodyFormatEnum.Html
                        ? OlBodyFormat.olFormatHTML
                        : OlBodyFormat.olFormatPlain,
                    e2k);
            }
        }

        /// <summary>
        /// Removes the Outlook attachments from the mail item and re-adds them as secure files on a
        /// background task; this method returns without waiting for the upload.
        /// </summary>
        public static void ConvertOutlookAttachments(this SecureMessageViewModel message)
        {
            using (var cc = new CComContainer())
            {
                var mailItem = message.GetMailItem(cc);
                var cmd = (AddSecureFileCommand) message.AddSecureFileCommand;
                // ToList makes the removal run now, while cc is still open, rather than later
                // inside the background task.
                var uploadPaths = mailItem.RemoveAttachments(null).ToList();
                Task.Run(async () =>
                {
                    try
                    {
                        await cmd.AddAttachments(uploadPaths, true);
                    }
                    catch (FileLoadException fileTooLarge)
                    {
                        logger.Error("File attached to outlook message was too large. Have to remove.");
                        // The exception message is put in place of {size} in the resource text
                        // shown to the user.
                        ToolbarMessage.ShowMessage(
                            MelraRiaResources.Instance["*" + MelraRiaResourceKey.Pellemex.ATTACHMENTS_SECURE_EMAIL_DISABLE.MESSAGE].Replace("{size}", fileTooLarge.Message),
                            MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.ATTACHMENTS_SECURE_EMAIL_DISABLE.TITLE],
                            EMail2MsgBoxType.selretecOK);
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex, "Can't attach attachment from OL.");
                    }
                });
            }
        }

        /// <summary>
        /// True only when content changes are allowed, saving is not "False" and SyncSent is not
        /// "Processed"; missing headers read as null and so count as allowed. For example,
        /// Allow-Content-Save "False" gives false whatever the other headers are.
        /// </summary>
        public static Boolean IsHidden(this SecureMessageViewModel message)
        {
            using (var cc = new CComContainer())
            {
                var mailItem = message.GetMailItem(cc);
                var synced = message.GetXHeader(mailItem, "X-Secure-Message-SyncSent") == "Processed";
                var allowChanges = message.GetXHeader(mailItem, "X-Secure-Message-Allow-Content-Changes") != "False";
                var saveChanges = message.GetXHeader(mailItem, "X-Secure-Message-Allow-Content-Save");
                if (!allowChanges)
                {
                    logger.Info("Message was auto-retrieved.");
                }
                return allowChanges && saveChanges != "False" && !synced;
            }
        }

        /// <summary>
        /// Each item gets its own try block, so one failure is logged and the rest are still
        /// processed; the mail item is saved only when HideMessageIfNeeded reports a change.
        /// </summary>
        public static void Hide(this IEnumerable<SecureMessageViewModel> items)
        {
            foreach (var vm in items)
            {
                try
                {
                    if (MessageHiding.HideMessageIfNeeded(null, vm))
                    {
                        using (var cc = new CComContainer())
                        {
                            vm.GetMailItem(cc).Save();
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "Can't hide message. Skipping.");
                }
            }
        }
        /// <summary>
        /// Returns the signature block already present in NotificationBody, or builds a new one
        /// from the retrieval status and E2k. A missing RetrievalStatus is filled in first from
        /// IsRetrieved.
        /// </summary>
        public static String GenerateSignature(this SecureMessageViewModel msg)
        {
            if (msg.RetrievalStatus == null)
            {
                if (msg.IsRetrieved)
                {
                    msg.RetrievalStatus = Ee2mRetrievalStatus.rsRetrieved.ToString();
                }
                else
                {
                    msg.RetrievalStatus = Ee2mRetrievalStatus.rsUnknown.ToString();
                }
            }

            var e2k = "";

            if (msg.NotificationBody != null)
            {
                // The extract runs from the start marker through the end of the end marker and is
                // used only when the start is found and the computed end lies after it.
                int firstE2k = msg.NotificationBody.IndexOf(MESSAGE_KEY_START);
                int lastE2k = msg.NotificationBody.IndexOf(MESSAGE_KEY_END) + MESSAGE_KEY_END.Length;
                if (firstE2k >= 0 && lastE2k > firstE2k)
                {
                    e2k = msg.NotificationBody.Substring(firstE2k, lastE2k - firstE2k);
                }
            }

            if (!String.IsNullOrEmpty(e2k))
            {
                return e2k;
            }
            

            // Enum.Parse requires RetrievalStatus to name an Ee2mRetrievalStatus member; values
            // set just above come from ToString, so they parse.
            return String.Format("{0}\r\n{1}\r\n{2}",
                MESSAGE_KEY_START,
                CCryptoEngine.PrettyPrint64(
                    CCryptoEngine.Encrypt(
                        CEnumHelper.RetrievalStatusToString((Ee2mRetrievalStatus) Enum.Parse(typeof (Ee2mRetrievalStatus), msg.RetrievalStatus)) +
                        msg.E2k)),
                MESSAGE_KEY_END);
        }

        /// <summary>
        /// Sends through the Runner. If Send throws, the item is displayed minimized, then after
        /// 100 ms it is closed with save and sent again on a fresh copy.
        /// </summary>
        public static async Task SendMailWithWorkaround(this SecureMessageViewModel message)
        {
            var isSent = false;
            await AddinModule.CurrentInstance.Runner.Run(() =>
            {
                using (var cc = new CComContainer())
                {
                    var mailItem = message.GetMailItem(cc);
                    try
                    {
                        mailItem.Send();
                        isSent = true;
                    }
                    catch
                    {
                        logger.Info("Send() on inline-response. Trying 'alternate' method.");
                    }

                    // Displaying and minimizing is tried whether or not Send succeeded, and its
                    // errors are ignored.
                    try
                    {
                        mailItem.Display(false);
                        cc.Add(mailItem.GetInspector).WindowState = OlWindowState.olMinimized;
                    }
                    catch
                    {
                        
                    }
                }
            });
            // isSent is set inside the first Run delegate and read only after that call has been
            // awaited.
            if (!isSent)
            {
                await Task.Delay(100);
                await AddinModule.CurrentInstance.Runner.Run(() =>
                {
                    using (var cc = new CComContainer())
                    {
                        var mailItem = message.GetMailItem(cc);
                        try
                        {
                            mailItem.Close(OlInspectorClose.olSave);
                            mailItem.Send();
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex, "Could not send.");
                        }
                    }
                });
            }
            
        }
    }
}

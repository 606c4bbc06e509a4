/*
 * Sends a secure message composed in an Outlook mail item through a REST service client, then
 * turns the Outlook item into the matching notification or sent-item copy. Send is the entry
 * point: it pushes a progress page on the UI thread, hands a copy of the mail item to a worker
 * task, and sends every Outlook item change back through the add-in's Runner. On the worker,
 * SendMessage collects FYEO passwords and confirmations. SendMessageIsolated then pre-creates and
 * saves the message, uploads and links attachments, and calls CallSendMessage, which issues the
 * final PUT and retries after invitation or challenge prompts. The outcome travels back as a
 * SendMessageIsoResult, whose flags Send copies into the progress view model and finally into the
 * returned SendResult.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Dialogs.Pages;
using torvelia.Client.ToolbarUi.Dialogs.WPF;
using torvelia.Client.ToolbarUi.Extensions;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.Utilities;
using torvelia.Client.ToolbarUi.ViewModels;
using torvelia.Client.ToolbarUi.Views.ContentViews.Pages;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Drafts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Features;
using galvadex.Client.COMAddin.OL.Implementation.HideEmailAddresses;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.Implementation.Workflow;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Security;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using galvadex.Client.COMAddin.OL.Panes;
using galvadex.client.OL.OutlookToolbar.Wpf;
using NLog;
using RestSharp;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Extensions;
using MelraRia.ClientLib.Utilities;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Services;
using Message = torvelia.Client.ToolbarUi.Message;
using Attachment = Microsoft.Office.Interop.Outlook.Attachment;
using Attachments = Microsoft.Office.Interop.Outlook.Attachments;
using Clipboard = System.Windows.Clipboard;
using DataFormats = System.Windows.DataFormats;
using Extension = ZendaVo.Messaging.API.ServiceModel.Entities.Extension;
using ManualResetEvent = System.Threading.ManualResetEvent;
using MessageBox = System.Windows.MessageBox;
using Task = System.Threading.Tasks.Task;

using FyeoConfirmPasswordVm = torvelia.Client.ToolbarUi.FyeoConfirmPasswordVm;

namespace galvadex.Client.COMAddin.OL.Implementation.Sending
{
    /// <summary>
    /// All members are static, so the logger and the error handler below are shared by every send
    /// running in the process.
    /// </summary>
    public static class SecureMessageSendUsingRest
    {
        #region Properties

        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// A single SendingErrorHandler instance serves every send; Send's catch block routes
        /// service, timeout and other errors through it together with the progress form and the
        /// original mail item.
        /// </summary>
        private static SendingErrorHandler errorHandler = new SendingErrorHandler();

        #endregion Properties

        /// <summary>
        /// Returns true whatever code and pointers it is given.
        /// </summary>
        private static bool ignoreMessage(int nCode, IntPtr wParam, IntPtr lParam)
        {
            return true;
        }

        /// <summary>
        /// Returns a SendResult whose CloseMailNow, DeleteMailNow and IsCancelled flags tell the
        /// caller what to do with the Outlook item. Only the AlreadySent check returns early; every
        /// other path, including errors, ends by copying the progress view model's flags into the
        /// result once the worker task has finished.
        /// </summary>
        public static async System.Threading.Tasks.Task<SendResult> Send( this SecureMessageViewModel message, Microsoft.Office.Interop.Outlook._MailItem mailItem)
        {
            SendResult sr = new SendResult();
            message.IsSending = true;
            message.IsReadOnlyDraft = true;


            //
            // In case we throw an exception in this method
            // the sending flags are reset on dispose,
            // so the user won't be left with a message
            // that looks like it is still being sent.
            //
            using (new ActionOnDispose(() =>
                                       {
                                           message.IsSending = false;
                                           message.IsReadOnlyDraft = false;
                                       }))
            {

                // Raised on every call, including the AlreadySent cancel just below.
                AddinModule.CurrentInstance.RaiseUserInteraction();

                sr.DeleteMailNow = false;

                // A message flagged AlreadySent is cancelled without touching the mail item, and
                // CloseMailNow false leaves the item open; the using block still resets the
                // sending flags on this return.
                if (message.ErrorCode == ToolbarErrorCodes.AlreadySent)
                {
                    logger.Info("User clicked Send Secure on a notification message in the Outbox for an already sent secure message. Cancelling action.");
                    sr.CloseMailNow = false;
                    sr.IsCancelled = true;
                    return sr;
                }

                // Setting the progress UI up so that we can show progress as the message is sent.
                // We also make a duplicate of the MailItem object. The MailItem object is a Com Object.
                // It is shared by the UI thread where the progress bar appears, and by the worker thread that sends the message.
                logger.Trace("Starting send task and opening up progress form. Subject: {0}", mailItem.Subject);
                // These stay null until the Runner delegate assigns them; if FindContentPane or
                // Push throws there, the exception is only logged and the later code works with
                // whatever was assigned before the throw.
                MessageContentPaneForm progressForm = null;
                ProgressPage progressPage = null;
                ProgressViewModel progressVm = null;
                var tokenSource = new CancellationTokenSource();
                var token = tokenSource.Token;
                // The worker passes this copy to SendMessage; mailItem itself is only handed to
                // the error handler.
                Microsoft.Office.Interop.Outlook._MailItem copyOfMailItem = mailItem.CopyRCW();

                // This method actually attaches the progress page to UI visible in the Compose Secure message panel.
                await AddinModule.CurrentInstance.Runner.Run(() =>
                {
                    try
                    {
                        progressForm = MessageContentPaneForm.FindContentPane(message);
                        progressPage = new ProgressPage();
                        progressVm = new ProgressViewModel();
                        tokenSource = new CancellationTokenSource();

                        sr.ContentForm = progressForm;
                        sr.Pages.Add(progressPage);
                        progressPage.DataContext = progressVm;
                        progressForm.Push(progressPage, true);
                    }
                    catch (Exception ex)
                    {
                        logger.Info(ex, "Can't push a message to the progress page.");
                    }
                });


                // Actions in this queue run after the worker finishes, one after another in queue
                // order, each inside its own try so one failure does not stop the rest.
                ConcurrentQueue<Action> AfterSecureSendActions = new ConcurrentQueue<Action>();

                // The whole send runs on a thread-pool task; any Outlook item work inside it goes
                // back to the UI thread through Runner.Run.
                await Task.Run(async () =>
                {
                    try
                    {
                        // Wait until the message is ready to send.

                        if (message.ReadyToSend)
                        {
                            logger.Info("Message is ready to send.");
                        }
                        else
                        {
                            logger.Info("Message is not ready to send. Waiting.");
                        }
                        // Polls every 100 ms; the token check and the cancellable delay let a
                        // cancelled token end the wait with OperationCanceledException, which the
                        // catch below swallows without any dialog.
                        while (!message.ReadyToSend)
                        {
                            token.ThrowIfCancellationRequested();
                            await Task.Delay(TimeSpan.FromMilliseconds(100), token);
                        }
                        logger.Info("Message is now ready to send.");

                        // Here is where the message send is processed.

                        var result = await SendMessage(message, copyOfMailItem, progressForm, progressPage, token);

                        // A cancelled send skips the notification step entirely; the close flag
                        // comes from whichever check cancelled, for example CheckForceSendSecure's
                        // ref flag, or false after the FYEO prompt was dismissed.
                        if (result.Cancel)
                        {
                            logger.Info("SendMessage resulted in cancel.");
                            progressVm.Cancel = true;
                            progressVm.ShouldCloseMailItem = result.CloseMailNow;
                            return;
                        }

                        logger.Info("Sent secure message. Now onto the notification.");
                        // SendMessage set DeleteMessage to the inverse of MustSendNotification, so
                        // the item is marked for deletion exactly when the server reported that it
                        // sent the notification itself.
                        progressVm.ShouldDeleteMailItem = result.DeleteMessage;

                        // Wait until the send has completely ended.
                        var evt = new ManualResetEventSlim();

                        // Prepare the notification.
                        // We're on another thread so marshal this call back to the main Outlook UI thread.
                        await AddinModule.CurrentInstance.Runner.Run(() =>
                        {
                            // Runs on the Outlook UI thread; the container releases the
                            // notification item's COM references when the block ends.
                            using (var container = new CComContainer())
                            {
                                // The item is fetched again from the view model inside this
                                // container rather than reusing copyOfMailItem.
                                var notificationItem = message.GetMailItem(container);
                                try
                                {
                                    // The pen's binding takes precedence over the message's own
                                    // binding. AutoRetrieveSentItems must be explicitly true,
                                    // while EnableAttachmentPlaceholders below counts a missing
                                    // value as enabled.
                                    var binding = message.PenInfo.Binding ?? message.Binding;

                                    // MustSendNotification is false only when the server reported
                                    // NotificationSent, so in that case the Outlook item becomes
                                    // the sent-folder copy instead of an outgoing notification.
                                    var createMessageInSentFolder = !result.MustSendNotification;
                                    // Auto-retrieval also requires MessageRules to allow the
                                    // Outlook store of the account that matches the binding's
                                    // portal user.
                                    var autoRetrieveSentItem = binding?.ServiceSettings?.AutoRetrieveSentItems?.Enabled == true &&
                                        MessageRules.IsOlStoreAllowed(binding, COlState.GetOlAccountFromEmailAddress(binding.PortalUser));

                                    if (message.Options.IsFYEO && autoRetrieveSentItem)
                                    {
                                        logger.Info("AutoRetrieveSentItem is on but message is FYEO. Not auto-retrieving this message.");
                                        autoRetrieveSentItem = false;
                                    }

                                    logger.Info($"MustSendNotification: {result.MustSendNotification}; createMessageInSentFolder: {createMessageInSentFolder}.");

                                    // Entered when the server returned a body to send, or whenever
                                    // the server already sent the notification. Because
                                    // createMessageInSentFolder is just !MustSendNotification, the
                                    // code after this block runs only when MustSendNotification is
                                    // true and both notification bodies are null.
                                    if ((result.MustSendNotification && (result.SendResponse.NotificationBodyHtml != null || result.SendResponse.NotificationBodyText != null)) || createMessageInSentFolder)
                                    {
                                        logger.Info("Response contains body or createMessageInSentFolder is true.");
                                        // Receipt requests are stripped before the body is
                                        // replaced, subject to the user's
                                        // automaticallyRemoveReadRcptRequest setting.
                                        DisableReadReceipt(notificationItem);

                                        // Prepare Notification was part of the send. If its not successful then we cancel.
                                        if (!PrepareNotification(notificationItem, message, result.SendResponse))
                                        {
                                            // Execution continues through the rest of the block;
                                            // result.Cancel stays true, so the final copy into
                                            // progressVm keeps the send cancelled.
                                            result.Cancel = true;
                                            progressVm.Cancel = true;
                                            logger.Error("Can't prepare notification. Not sending.");
                                        }

                                        // Only an explicit false skips the placeholders; a missing
                                        // setting counts as enabled.
                                        if (binding?.ServiceSettings?.EnableAttachmentPlaceholders?.Enabled != false)
                                        {
                                            using (var cc = new CComContainer())
                                            {
                                                // Each call creates a new temp folder, which
                                                // receives the .txt placeholder files before Outlook
                                                // attaches them by value.
                                                var tempFolder = CfsHelper.CreateTempFolder();
                                                var attachments = cc.Add(notificationItem.Attachments);
                                                // fileFreeze is false here, so names keep their
                                                // extensions and each placeholder is the name plus
                                                // .txt, for example report.docx becomes
                                                // report.docx.txt; this is the pattern
                                                // RemoveOutlookPlaceholders recognises.
                                                AddPlaceholderAttachments(false, result.AllAttachmentFileNames, message.PenInfo.Settings.WebAppLink, tempFolder, attachments);

                                                // Use a do not reply address if one is configured.
                                                var doNotReply = binding?.ServiceSettings?.DoNotReplyEmail;
                                                // The configured address is passed as is, including
                                                // null when none is configured, and the success flag
                                                // PrepareReplyTo returns is ignored here.
                                                PrepareReplyTo(notificationItem, doNotReply);

                                                // Keeps the view model's body format in step with
                                                // what PrepareNotification left on the item: plain
                                                // text maps to Text, and every other Outlook format
                                                // maps to Html.
                                                message.Details.BodyFormat = notificationItem.BodyFormat == Microsoft.Office.Interop.Outlook.OlBodyFormat.olFormatPlain ?
                                                    MessageBodyFormatEnum.Text : MessageBodyFormatEnum.Html;
                                            }

                                        }
                                        else
                                        {
                                            logger.Trace("EnableAttachmentPlacholders is false so not adding placeholders.");
                                        }

                                        // Both cases keep a local copy. The draft info is stored
                                        // in the progress session under a DraftKey and also
                                        // written onto the item, and the item is saved in
                                        // SentItemsCache.
                                        if (createMessageInSentFolder || autoRetrieveSentItem)
                                        {
                                            // Copies the composed body into Details before Extract
                                            // takes its snapshot of the message.
                                            message.Details.Body = message.NewMessageDetails.Body;
                                            DraftKey.RemoveDraft(message, false);

                                            var draft = new SecureMessageDraftInfo(message.NewMessageDetails.ParentMessageGuid);
                                            draft.Extract(message);
                                            var draftKey = new DraftKey( message.MessageGuid, message.PenInfo.PenGuid, message.PenInfo.AccountEmailAddress);
                                            // progressVm.Session was set by SendMessageIsolated
                                            // through the progress page's data context, which
                                            // holds this same view model.
                                            progressVm.Session.Store(draftKey, draft);

                                            draftKey.ToMailItem(notificationItem, true, true);

                                            // save a copy of the Sent item in the Sent Items folder
                                            string savedKey = SentItemsCache.SaveMessage(notificationItem, message, "autosaveSentItem");
                                            AddinModule.CurrentInstance.sentItemsEvents.RegisterSentItemFolder(notificationItem);

                                            if (createMessageInSentFolder)
                                            {
                                                EmailAddressConcealer emailConcealer = new EmailAddressConcealer();
                                                // SendItem is not awaited. Its continuation runs
                                                // later, logs a faulted task, and otherwise links
                                                // the alternate entry ID to the saved cache key.
                                                emailConcealer.SendItem(notificationItem, message).ContinueWith(t => 
                                                {
                                                    string altEntryID = t.Exception == null ? t.Result : null;
                                                    if (t.Exception != null)
                                                    {
                                                        logger.Error(t.Exception);
                                                    }
                                                    else
                                                    {
                                                        // If there is an alternate entry, associate it with the saved key
                                                        if (altEntryID != null && savedKey != null)
                                                        {
                                                            SentItemsCache.AddAlias(altEntryID, savedKey);
                                                        }
                                                    } 
                                                });

                                                logger.Info("Message sent from server: cancelling send, closing inspector.");

                                                // Setting cancel, close and delete together tells
                                                // the caller to drop the Outlook send and close the
                                                // item, because the server side already delivered
                                                // the message.
                                                result.Cancel = true;
                                                result.CloseMailNow = true;
                                                result.DeleteMessage = true;
                                            }
                                        }
                                        else
                                        {
                                            logger.Trace("Not an auto-retrieve sent item.");
                                        }

                                        // The draft is removed on every path through this block,
                                        // including when the sent-folder branch did not run.
                                        DraftKey.RemoveDraft(message, false);
                                        progressVm.Cancel = result.Cancel;
                                        progressVm.ShouldCloseMailItem = result.CloseMailNow;
                                        // Returning here still runs the finally below, so evt is
                                        // set whichever branch ends the delegate.
                                        return;
                                    }

                                    if (result.MustSendNotification)
                                    {
                                        logger.Info("Attempted to send directly but server returned null notification bodies indicating that it sent the notification itself.");
                                    }
                                    else if (result.SendResponse.NotificationSent)
                                    {
                                        logger.Info($"Server sent notification.");
                                        DraftKey.RemoveDraft(message, false);

                                        progressVm.Cancel = true;
                                        progressVm.ShouldCloseMailItem = true;
                                        return;
                                    }

                                    // Reached when the server was asked for a body but returned
                                    // none; the item is closed and the send is not cancelled.
                                    progressVm.ShouldCloseMailItem = true;
                                    progressVm.Cancel = false;

                                }
                                finally
                                {
                                    // Set in finally so that the worker's wait below completes
                                    // even if the delegate throws.
                                    evt.Set();
                                }
                            }
                        });

                        await evt.WaitHandle.AsTask();

                        logger.Info($"Sent message {message.Subject} [{message.NewMessageDetails.MessageGuid}]");

                        // Remove the draft cache entry of the sent message on the main Outlook UI thread.
                        await AddinModule.CurrentInstance.Runner.Run(() =>
                        {
                            using (var cc = new CComContainer())
                            {
                                // The item is looked up again in a fresh container to read its ID,
                                // and the draft cache entry stored under that ID is removed.
                                string torveliaItemID = message.GetMailItem(cc).GetTorveliaItemId();
                                AddinModule.CurrentInstance.DraftCache.Remove(torveliaItemID);
                            }
                        });
                    }

                    #region Handling errors
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        // The inner exceptions are flattened once and searched twice, first for a
                        // service exception and then for a timeout; when both are present, the
                        // service error takes precedence.
                        var innerExceptions = ex.GetInnerExceptions().ToList();
                        logger.Info(ex, "DoItemSend", "Stopping send due to exception.");
                        progressVm.ShouldCloseMailItem = false;

                        //
                        // Process the error and notify the user.
                        //
                        ZendaVoServicesException melraRiaEx = innerExceptions.TakeFirst<ZendaVoServicesException>();
                        TimeoutException timeoutEx = innerExceptions.TakeFirst<TimeoutException>();
                        if (melraRiaEx != null)
                        {
                            // The service error code arrives as text; a non-numeric code is
                            // handled as the general error 0.
                            int serviceErrorCode;
                            int.TryParse(melraRiaEx.Response.ErrorCode, out serviceErrorCode);
                            // SELRETECItem is left null on all three paths, and the dialog is the
                            // progress form found at the start of Send.
                            errorHandler.HandleError(
                                serviceErrorCode,
                                new SendingErrorHandler.ErrorData()
                                {
                                    dialog = progressForm,
                                    CurrentItem = mailItem,
                                    SELRETECItem = null,
                                    Message = message,
                                    Error = melraRiaEx
                                });
                            progressVm.Cancel = true;
                            progressVm.ShouldCloseMailItem = false;
                        }
                        else if (timeoutEx != null)
                        {
                            errorHandler.HandleError(
                                ToolbarErrorCodes.TimedOut,
                                new SendingErrorHandler.ErrorData()
                                {
                                    dialog = progressForm,
                                    CurrentItem = mailItem,
                                    SELRETECItem = null,
                                    Message = message,
                                    Error = ex
                                });
                            progressVm.Cancel = true;
                            progressVm.ShouldCloseMailItem = false;
                        }
                        else
                        {
                            // Any other exception is handled as error code 0, the same code that a
                            // non-numeric service code maps to.
                            errorHandler.HandleError(
                                0,
                                new SendingErrorHandler.ErrorData()
                                {
                                    dialog = progressForm,
                                    CurrentItem = mailItem,
                                    SELRETECItem = null,
                                    Message = message,
                                    Error = ex
                                });
                        }

                        // Applied after every handled error, so each of the three branches ends
                        // with the send cancelled and the item left open.
                        progressVm.Cancel = true;
                        progressVm.ShouldCloseMailItem = false;

                    }
                    #endregion
                }); // We revert to the main UI thread above after this line.

                // Now we can perform the actions after send on the main UI thread.
                Action action;
                // By now the await has returned to the context Send was called on, so the queued
                // actions run there rather than on the worker.
                while (AfterSecureSendActions.TryDequeue(out action))
                {
                    try
                    {
                        action.Invoke();
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex);
                    }
                }

                // The worker's outcome reaches the caller only through these progressVm flags.
                sr.CloseMailNow = progressVm.ShouldCloseMailItem;
                sr.DeleteMailNow = progressVm.ShouldDeleteMailItem;
                // IsNotificationSent is set on every path that gets this far, whether the send was
                // cancelled or not.
                message.IsNotificationSent = true;
                sr.IsCancelled = progressVm.Cancel;
            }

            return sr;
        }



        /// <summary>
        /// Lower-cases both addresses to compare them and switches the item's sender to the account
        /// address only when they differ.
        /// </summary>
        private static void CheckAndCorrectSender(SecureMessageViewModel message, Microsoft.Office.Interop.Outlook._MailItem mailItem)
        {
            string mailItemEmailSender = mailItem.SenderEmailAddress.ToLower();
            string infoSender = message.PenInfo.AccountEmailAddress.ToLower();

            if (mailItemEmailSender != infoSender)
            {
                // This should be on the main Outlook UI thread only.
                mailItem.ChangeSender(infoSender);
            }
        }




        /// <summary>
        /// Pushes a password confirmation page onto the dialog and waits until the user confirms or
        /// cancels. The returned view model carries ConfirmedPassword only after a confirmation; on
        /// cancel it stays unset, which SendMessage treats as a cancelled send.
        /// </summary>
        private static async Task<FyeoConfirmPasswordVm> ConfirmFyeoPasswordIfNeeded(IContentViewPage pageDialog, CancellationToken token)
        {
            FyeoConfirmPasswordVm fyeoConfirmVm = null;
            FrameworkElement fyeoPage = null;

            // Only the confirm and cancel commands signal this event; invalid input leaves it
            // unset, so the page stays up.
            var evt = new ManualResetEventSlim();
            pageDialog.Invoke(() =>
            {
                try
                {
                    fyeoConfirmVm = new FyeoConfirmPasswordVm();
                    fyeoConfirmVm.Password = "";
                    fyeoConfirmVm.ConfirmPassword = "";
                    fyeoConfirmVm.ConfirmCommand = new ActionCommand(() =>
                    {
                        var tmpPVm = fyeoConfirmVm;
                        // The checks run in order: an empty password shows the empty error first,
                        // and only a non-empty one is compared with the confirmation through
                        // IsMatch.
                        if (tmpPVm.Password.Length == 0)
                        {
                            tmpPVm.ShowEmptyError = true;
                            return;
                        }
                        if (tmpPVm.IsMatch == false)
                        {
                            tmpPVm.ShowError = true;
                            return;
                        }
                        tmpPVm.ConfirmedPassword = tmpPVm.Password;
                        evt.Set();
                    });
                    fyeoConfirmVm.CancelCommand = new ActionCommand(() =>
                    {
                        try
                        {
                            // Only the confirmation text is cleared; ConfirmedPassword is never
                            // assigned on this path.
                            fyeoConfirmVm.ConfirmPassword = null;
                            evt.Set();
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex);
                        }
                    });

                    fyeoPage = new FyeoPasswordConfirmPage();
                    fyeoPage.DataContext = fyeoConfirmVm;
                    pageDialog.Push(fyeoPage, true);
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                }
            });
            // The wait handle is awaited as a task, so the worker thread is not blocked while the
            // page is shown.
            await evt.WaitHandle.AsTask();

            if (fyeoPage != null)
            {
                // The page is popped on the dialog's thread after either command fires.
                pageDialog.Invoke(() => { pageDialog.Pop(ref fyeoPage); });
            }

            return fyeoConfirmVm;
        }


        /// <summary>
        /// Runs the checks that can stop a send before anything reaches the server, then delegates
        /// to SendMessageIsolated and fills in DeleteMessage. Each early return is a cancelled
        /// result that leaves the item open, except the force-send check, whose close flag comes
        /// back through its ref argument.
        /// </summary>
        private static async Task<SendMessageIsoResult> SendMessage(
            SecureMessageViewModel message,
            Microsoft.Office.Interop.Outlook._MailItem mailItem,
            IContentViewPage progressDialog,
            ProgressPage progressPage,
            CancellationToken token)
        {
            token.ThrowIfCancellationRequested();

            // A password is needed for FYEO messages and for confidential messages that carry a
            // parent message GUID.
            if (message.Options.IsFYEO || (message.Options.IsConfidential && message.NewMessageDetails.ParentMessageGuid != default(Guid)))
            {
                // A stored unlock password is decrypted and replaces any unique password already
                // on the options; the prompt below appears only when neither source yields text.
                if (!string.IsNullOrEmpty(message.Options.FyeoUnlockPassword))
                {
                    message.Options.FYEOUniquePassword = CCryptoEngine.Decrypt(message.Options.FyeoUnlockPassword);
                }
                if (string.IsNullOrEmpty(message.Options.FYEOUniquePassword))
                {
                    // The unique password is assigned before the check, so a cancelled prompt
                    // leaves FYEOUniquePassword null.
                    var fyeoConfirmVm = await ConfirmFyeoPasswordIfNeeded(progressDialog, token);
                    message.Options.FYEOUniquePassword = fyeoConfirmVm.ConfirmedPassword;
                    if (string.IsNullOrEmpty(fyeoConfirmVm.ConfirmedPassword))
                    {
                        return new SendMessageIsoResult { Cancel = true, CloseMailNow = false };
                    }
                }
            }

            if (message == null)
            {
                logger.Warn("SecureMessageViewModel is null. There is no secure message. Sending will continue not secure.");
                return new SendMessageIsoResult { Cancel = false };
            }

            ProgressViewModel.ProgressMessage logingInMsg = null;
            // Progress messages are added on the progress page's dispatcher because the page
            // belongs to the UI thread, while this method runs on the worker.
            progressPage.Dispatcher.Invoke(() =>
            {
                var vm = progressPage.DataContext as ProgressViewModel;
                logingInMsg = vm.AddProgressMessage(MelraRiaResources.Instance[MelraRiaResourceKey.ViewLogin.AUTHENTICATING]);
            });

            bool createMessageInSentFolder = false;
            // When CheckForceSendSecure returns false, the send is cancelled and its ref argument
            // decides whether the item is closed.
            if (!ForceSendSecure.CheckForceSendSecure(message, ref createMessageInSentFolder))
            {
                return new SendMessageIsoResult { Cancel = true, CloseMailNow = createMessageInSentFolder };
            }

            var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(message.Binding);
            // Recipients are resolved from the worker's copy of the item and passed to the
            // e-signature confirmation.
            var recipients = COlUtils.CSmtpRecipients.ResolveRecipients(mailItem, false);



            // Prompt for customer confirmation for digital signature purchase / completion.
            if (!await ESignatureDocumentSending.ConfirmSend(message, progressDialog, recipients))
            { 
                logger.Info("User did not confirm send. Will cancel and user will go back to composing the message.");
                return new SendMessageIsoResult { Cancel = true, CloseMailNow = false };
            }



            token.ThrowIfCancellationRequested();


            // Marks the authenticating step as finished, on the page's dispatcher.
            progressPage.Dispatcher.Invoke(() => { return logingInMsg.IsDone = true; });



            var result = await SendMessageIsolated(message, mailItem, progressDialog, progressPage, session, token);

            try
            {
                // Runs even when the isolated send was cancelled, and uses an uncancellable token;
                // any failure is reduced to a warning, so it never changes the result.
                await SetRecipientExtensions(session, message, mailItem, CancellationToken.None);
            }
            catch
            {
                logger.Warn("API doesn't support SetExtensions");
            }

            // For cancelled results MustSendNotification is still true, so DeleteMessage stays
            // false; it is true only after the server sent the notification itself.
            result.DeleteMessage = !result.MustSendNotification;

            return result;
        }

        /// <summary>
        /// Records the item's sender address and sender type on the server as public message
        /// extensions. The sender fields are read on the UI thread through Runner.Run, and null
        /// values are sent as empty strings.
        /// </summary>
        private static async Task SetRecipientExtensions(Session session, SecureMessageViewModel message, Microsoft.Office.Interop.Outlook._MailItem mailItem, CancellationToken token)
        {
            var client = await session.GetClient();

            string senderEmail = null, senderType = null, senderName = null;

            token.ThrowIfCancellationRequested();

            await AddinModule.CurrentInstance.Runner.Run(() =>
            {
                using (new CComContainer())
                {
                    senderEmail = mailItem.SenderEmailAddress;
                    senderType = mailItem.SenderEmailType;
                    senderName = mailItem.SenderName;
                }
            });

            var result = await client.ExecuteTaskAsync(new SetMessageExtensions
            {
                MessageGuid = message.NewMessageDetails.MessageGuid,
                Extensions =
                {
                    new Extension { IsPublic = true, Name = "OlSenderEmail", Value = senderEmail??"" }, 
                    new Extension { IsPublic = true, Name = "OlSenderType", Value = senderType??"" },
                }
            }, Method.PUT, token);
        }


        /// <summary>
        /// Performs the server side of the send in order: pre-create, save, attachment upload and
        /// linking, then the send call. The result starts with MustSendNotification true and clears
        /// it only when the server reports that it sent the notification; an empty pre-create GUID,
        /// a null save reply or a null send response end with Cancel set.
        /// </summary>
        private static async Task<SendMessageIsoResult> SendMessageIsolated(
            SecureMessageViewModel message,
            Microsoft.Office.Interop.Outlook._MailItem mailItem,
            IContentViewPage progressDialog,
            ProgressPage progressPage,
            Session session,
            CancellationToken token)
        {
            ProgressViewModel progressVm = null;

            token.ThrowIfCancellationRequested();

            // Waits two seconds before any server call; the token can cut this wait short with
            // OperationCanceledException.
            await Task.Delay(TimeSpan.FromSeconds(2), token);

            token.ThrowIfCancellationRequested();

            SendMessageIsoResult result = new SendMessageIsoResult();
            result.MustSendNotification = true;
            result.SendResponse = null;

            var client = await session.GetClient();
            AccountAuthentication.SetupAutoAuthenticationUi(message, client, token);

            token.ThrowIfCancellationRequested();

            ProgressViewModel.ProgressMessage progMsg = null;
            progressPage.Dispatcher.Invoke(() =>
            {
                progressVm = progressPage.DataContext as ProgressViewModel;
                // The session is stored on the progress view model here; Send later uses it to
                // store the draft snapshot.
                progressVm.Session = session;
                progMsg = progressVm.AddProgressMessage(MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.COMPOSE_NEW_SECURE_MESSAGE]);
            });

            token.ThrowIfCancellationRequested();

            // PreCreate reuses a pre-create task already kept on NewMessageDetails when there is
            // one, and writes the resulting GUID back there.
            var preCreateResult = await PreCreate(client, message, token); 
            
            if (preCreateResult != null)
            {
                preCreateResult.ResponseStatus.ThrowIfErrors();
            }
                  

            // A null pre-create response does not stop the send here; only a response that carries
            // an empty GUID cancels.
            if (preCreateResult != null && preCreateResult.MessageGuid == default(Guid))
            {
                logger.Info("PreCreateMessage returned an empty message guid.");
                result.Cancel = true;
                return result;
            }

            token.ThrowIfCancellationRequested();

            // A null save reply cancels, while a reply with errors throws on to Send's catch
            // block.
            var saveResult = await client.SaveMessage(message, token);

            if (saveResult != null)
            {
                saveResult.ResponseStatus.ThrowIfErrors();
            }
            else
            {
                logger.Info("SaveMessage returned null.");
                result.Cancel = true;
                return result;
            }

            token.ThrowIfCancellationRequested();

            progressPage.Dispatcher.Invoke(() => { return progMsg.IsDone = true; });



            CountAttachments(message, mailItem);


            // Get attachment names minus paths.
            List<string> linkedAttachsNames = message.Attachments.Where(e => e.IsLinked).Select(a => Path.GetFileName(a.DisplayName)).ToList();
            // The names of linked attachments and linked e-signature documents, without paths,
            // identify the Outlook .txt placeholders that are removed next.
            List<string> esigDocNames = message.ESignatureDocuments.Where(e => e.IsLinked).Select(a => Path.GetFileName(a.DisplayName)).ToList();
            token.ThrowIfCancellationRequested();
            RemoveOutlookPlaceholders(mailItem, linkedAttachsNames.Concat(esigDocNames));

            // ToList forces PrepareOutlookAttachments to run now, which creates the temp folders
            // and saves every kept Outlook attachment to disk before the upload.
            var allAttachments = PrepareAttachments(message, mailItem).ToList();
            // Counts included e-signature documents, linked or not; together with the Outlook
            // attachments, this decides whether the attach progress line is shown.
            int eSigSendCount = CountEsigDocuments(message);

            logger.Debug("Preparing {0} E-Signature documents.", eSigSendCount);

            if (eSigSendCount > 0 || allAttachments.Count > 0)
            {
                progressPage.Dispatcher.Invoke(() =>
                {
                    progMsg = progressVm.AddProgressMessage(MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.ATTACH_SECURE_FILE_MESSAGE]);
                });
            }

            // Add the attachment names and ESignature doc names to be added as placeholder attachments if needed.
            result.AllAttachmentFileNames.AddRange(GetAllLocalFileNames(message));
            // Outlook attachments contribute the file names of their temp copies, so the
            // placeholder list covers both local and Outlook attachments.
            result.AllAttachmentFileNames.AddRange(allAttachments.Select(a => a.FullPath).Select(Path.GetFileName).Select(Path.GetFileName));


            // The upload mode comes from the activation's pen profile; with no activation or
            // profile, it defaults to asynchronous upload with a threshold of 0.
            var activation = CConfig.GetActivationByPENGuid(session.Email, session.PortalGuid.ToString("D"));
            var handler = new AttachmentHandler(
                activation?.pen?.penProfile?.useAsyncUpload ?? true,
                activation?.pen?.penProfile?.useAsyncUploadThreshold ?? 0L);
            token.ThrowIfCancellationRequested();
            // The upload task is run synchronously through TaskExtensions.Sync, so linking starts
            // only after every file has been uploaded.
            MelraRia.ClientLib.Extensions.TaskExtensions.Sync(() => handler.UploadAttachments(client, message.Binding, message.NewMessageDetails.MessageGuid, allAttachments, progressPage, false, false));

            // Add Linked attachments on a MessageGuid.
            var addedAttachments = AddLinkedAttachments(client, message);
            var addedESigDocuments = AddLinkedESigDocuments(client, message);
            // Each Count enumerates its iterator once; enumerating it a second time would send the
            // link requests again.
            logger.Info($"Linked {addedAttachments.Count()} attachments and {addedESigDocuments.Count()} e-sig docs.");


            logger.Info("Adding linked documents. If any.");

            if (eSigSendCount > 0 || allAttachments.Count > 0)
            {
                progressPage.Dispatcher.Invoke(() => { progMsg.IsDone = true; });
            }

            logger.Info("Calling SendMessage");

            // The cancel control is hidden right before the send call, which itself runs with
            // CancellationToken.None.
            progressPage.Dispatcher.Invoke(() => { progressVm.CancelVisibility = Visibility.Collapsed; });

            token.ThrowIfCancellationRequested();



            // Now we make the actual send call.
            var sendResult = await CallSendMessage(client, message, progressDialog, progressPage, !result.MustSendNotification, CancellationToken.None);
            // MustSendNotification was still true when CallSendMessage was called, so
            // sendNotification was false and the request asked for a notification body in the
            // composed format.
            result.SendResponse = sendResult;

            // Check the results from SendMessage. The server will tell us whether it sent the notification directly
            // or whether we need to send it ourselves. CallSendMessage will return a null object if the user cancelled or an
            // exception occurred such as FYEO password error/bad address.
            if (result.SendResponse == null)
            {
                logger.Info(
                    "SendMessage returned null. This usually means there was an error reported by the service that either cannot be resolved now, or the user clicked No/Cancel.");
                result.CloseMailNow = false;
                result.Cancel = true;
                return result;
            }

            if (result.SendResponse.NotificationSent) // If the server sent the notification directly.
            {
                result.MustSendNotification = false;
            }

            // Errors left in the response status of a returned response still throw here and reach
            // Send's catch block.
            result.SendResponse?.ResponseStatus?.ThrowIfErrors();

            result.CloseMailNow = false;
            result.Cancel = false;
            return result;
        }


        #region Helper methods

        /// <summary>
        /// Collects the file names of attachments and e-signature documents that are either not
        /// linked or linked and marked included. FullPath wins over DisplayName and only the file
        /// name part is kept, for example C:\Temp\a.pdf becomes a.pdf.
        /// </summary>
        private static IEnumerable<string> GetAllLocalFileNames(SecureMessageViewModel message)
        {
            return message.Attachments
                         .Where(a => a.IsLinked == false || a.IsIncluded == true)
                         .Concat(message.ESignatureDocuments.Where(e => e.IsLinked == false || e.IsIncluded == true).Cast<MailAttachment>())
                         .Select(m => m.FullPath ?? m.DisplayName)
                         .Select(Path.GetFileName);
        }

        /// <summary>
        /// Deletes every OLE attachment from the item, then deletes .txt placeholders whose base
        /// name matches a linked name, compared in lower case. A name ending in -temp.txt loses
        /// that suffix, and any other .txt name is cut at its first .txt, so notes.pdf.txt becomes
        /// notes.pdf; attachments of other kinds are kept.
        /// </summary>
        private static void RemoveOutlookPlaceholders(Microsoft.Office.Interop.Outlook._MailItem mailItem, IEnumerable<string> linkedAttachsNames)
        {
            // The lower-casing is deferred and runs again for each Contains check below.
            linkedAttachsNames = linkedAttachsNames.Select(lan => lan.ToLower());

            using (var cc = new CComContainer())
            {
                foreach (Attachment attachment in cc.AddRange<Attachment>(mailItem.Attachments))
                {
                    if (attachment.Type == Microsoft.Office.Interop.Outlook.OlAttachmentType.olOLE)
                    {
                        attachment.Delete();
                        continue;
                    }

                    string filename = attachment.FileName.ToLower();
                    if (filename.EndsWith("-temp.txt"))
                    {
                        filename = filename.Substring(0, filename.IndexOf("-temp.txt"));
                    }
                    else
                    {
                        if (!filename.EndsWith(".txt"))
                            continue;

                        filename = filename.Substring(0, filename.IndexOf(".txt"));
                    }

                    if (linkedAttachsNames.Contains(filename))
                        attachment.Delete();
                }
            }
        }

        /// <summary>
        /// True when the activation's pen profile does not use useEmail2SmtpServer.
        /// </summary>
        private static bool MustWeSendNotification(SecureMessageViewModel message)
        {
            return !CConfig.GetActivationByGUID(message.PenInfo.ActivationGuid).pen.penProfile.useEmail2SmtpServer;
        }

        /// <summary>
        /// Lazy iterator: nothing is linked until it is enumerated, and each enumeration sends the
        /// requests again. After each LinkAttachment PUT succeeds, it yields the display name of
        /// that linked, included attachment, and it yields nothing when NewMessageDetails is null.
        /// </summary>
        private static IEnumerable<string> AddLinkedAttachments(MelraRia.ClientLib.ZendaVoClient client, SecureMessageViewModel message)
        {
            if (message.NewMessageDetails != null)
            {
                foreach (var attachment in message.Attachments.Where(e => e.IsLinked))
                {
                    if (attachment.IsIncluded)
                    {
                        logger.Info($"Linking MelraRiaAttachment {attachment.AttachmentGuid} to message {message.MessageGuid}.");
                        var request = new LinkAttachment
                        {
                            AttachmentGuid = attachment.AttachmentGuid,
                            MessageGuid = message.NewMessageDetails.MessageGuid,
                        };
                        // ThrowIfErrors stops the enumeration at the first failing link, and the
                        // exception surfaces from whatever call is enumerating.
                        client.Put(request).ResponseStatus.ThrowIfErrors();
                        yield return attachment.DisplayName;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the Read Receipt and Delivery Receipt requests from an Outlook message
        /// when the settings allow it.
        /// </summary>
        private static void DisableReadReceipt(Microsoft.Office.Interop.Outlook._MailItem e1mItem)
        {
            if (e1mItem.ReadReceiptRequested)
            {
                logger.Info("Info. Detected Read Receipt Request option. Attempting removal");

                // The same setting controls the removal of both the read receipt and the delivery
                // report below.
                if (CConfig.settings.automaticallyRemoveReadRcptRequest)
                {
                    e1mItem.ReadReceiptRequested = false;
                }
                else
                {
                    logger.Info("Warning. Outgoing galvadex message includes Read Receipt Request option (setting disabled by user)");
                }
            }

            if (e1mItem.OriginatorDeliveryReportRequested)
            {
                logger.Info("Info. Detected Delivery Receipt Request option. Attempting removal");

                if (CConfig.settings.automaticallyRemoveReadRcptRequest)
                {
                    e1mItem.OriginatorDeliveryReportRequested = false;
                }
                else
                {
                    logger.Info("Warning. Outgoing galvadex message includes Delivery Receipt Request option (setting disabled by user)");
                }
            }
        }

        /// <summary>
        /// Fills the item with the server-supplied notification body and tags it with the message
        /// and portal headers. Any exception, such as a PenGuid that does not parse as a GUID, is
        /// logged and makes the method return false, which Send treats as a cancel.
        /// </summary>
        private static bool PrepareNotification(
            Microsoft.Office.Interop.Outlook._MailItem e1mItem,
            SecureMessageViewModel message,
            SendMessageResponse sendResponse)
        {
            try
            {
                logger.Info("Preparing notifcation.");
                string strNotification;
                string format;

                // HTML wins when it is non-empty; otherwise the text body is used, even if it is
                // null or empty.
                if (!string.IsNullOrEmpty(sendResponse.NotificationBodyHtml))
                {
                    format = "HTML";
                    strNotification = sendResponse.NotificationBodyHtml;
                }
                else
                {
                    format = "TEXT";
                    strNotification = sendResponse.NotificationBodyText;
                }

                if (format == "HTML")
                {
                    // The key block is appended only for Outlook major version 12 or later; older
                    // versions get the HTML unchanged.
                    if (COlState.majorOlVersion >= 12.0)
                    {
                        // Add the styled key at the end of the message body if one is found
                        int pos;
                        int length;
                        // FindE2K reports where the key starts and how long it is; the key's CRLF
                        // line breaks become <br /> tags inside a small grey div.
                        if (CE2mItem.FindE2K(strNotification, out pos, out length))
                        {
                            string theE2K = strNotification.Substring(pos, length);
                            string keyHtmlSection =
                                "<div style='padding-left:10px; padding-top:10px; font-family: Tahoma, Arial, Helvetica, sans-serif; font-size:9px; color:#c5c5c5;'>" +
                                theE2K.Replace("\r\n", "<br />") + "</div>";

                            // Insert the styled E2K section at the end of the message within the body tag
                            
                            if ((pos = strNotification.LastIndexOf("</body")) > 0)
                            {
                                // Inserted just before the last </body tag so that it ends the
                                // visible body; a body with no such tag, or with one at index 0,
                                // is left as is.
                                strNotification = strNotification.Insert(pos, keyHtmlSection);
                            }
                            else
                            {
                                logger.Info("DoItemSend: Couldn't find the BODY tag");
                            }
                        }
                        else
                        {
                            logger.Info("DoItemSend: Couldn't find a key!!??");
                        }
                    }
                    // The format is switched to HTML before HTMLBody is written.
                    COlUtils.SetMailFormat(e1mItem, Microsoft.Office.Interop.Outlook.OlBodyFormat.olFormatHTML);
                    e1mItem.HTMLBody = strNotification;
                }
                else
                {
                    // HTMLBody is cleared before the plain body is written and the format is set
                    // to plain.
                    e1mItem.HTMLBody = "";
                    e1mItem.Body = strNotification;
                    COlUtils.SetMailFormat(e1mItem, Microsoft.Office.Interop.Outlook.OlBodyFormat.olFormatPlain);
                }

                message.IsNotificationSent = true;

                // Set the Custom Message Header properties from the original message
                message.SetXHeader(e1mItem, "X-Secure-Message-Id", message.NewMessageDetails.MessageGuid.ToString("D"));
                // Both header values use the D format, 32 hex digits in hyphenated groups; PenGuid
                // is parsed first, so a malformed value throws into the catch.
                message.SetXHeader(e1mItem, "X-Secure-Message-PortalId", Guid.Parse(message.PenInfo.PenGuid).ToString("D"));

                logger.Info("Removing DraftIDs/InspectorInfo.");
                COlUtils.RemoveDraftInspectorInfo(e1mItem);
                COlUtils.RemoveDraftIdFromUserProp(e1mItem);

                // The action header is removed from the item only when the view model's own header
                // map contains it.
                if (message.XHeaders.ContainsKey("X-Secure-Message-Action".ToString()))
                {
                    e1mItem.RemoveXHeader("X-Secure-Message-Action");
                }

                return true;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Couldn't prepare notification. It failed.");
                return false;
            }
        }

        private static bool PrepareReplyTo(Microsoft.Office.Interop.Outlook._MailItem mailItem, string replyToAddress)
        {
            // The out flag from AddReplyToEmail2Field is discarded; only its return value is
            // passed on.
            return COlUtils.AddReplyToEmail2Field(mailItem, replyToAddress, out bool junk);
        }



        // Count attachments to decide if upload progress dialog should be shown
        private static int CountAttachments(SecureMessageViewModel info, Microsoft.Office.Interop.Outlook._MailItem item)
        {
            // Sums the Outlook attachments, the included local attachments and the included
            // e-signature documents; the Outlook count includes every attachment type, OLE ones
            // too.
            return CountOutlookAttachments(item) + CountLocalAttachments(info) + CountEsigDocuments(info);
        }

        private static int CountEsigDocuments(SecureMessageViewModel info)
        {
            return info.ESignatureDocuments.Count(e => e.IsIncluded);
        }

        private static int CountLocalAttachments(SecureMessageViewModel info)
        {
            return info.Attachments.Count(a => a.IsIncluded);
        }

        private static int CountOutlookAttachments(Microsoft.Office.Interop.Outlook._MailItem item)
        {
            // The container releases the Attachments COM object once Count has been read.
            using (CComContainer cc = new CComContainer())
            {
                Attachments atts = cc.Add(item.Attachments);
                return atts.Count;
            }
        }

        // Call the server to send the message.
        private static async Task<SendMessageResponse> CallSendMessage(
            MelraRia.ClientLib.ZendaVoClient client,
            SecureMessageViewModel message,
            IContentViewPage pageDialog,
            ProgressPage progressPage,
            bool sendNotification,
            CancellationToken token)
        {
            // Returns the server's SendMessageResponse, or null whenever the send should stop,
            // after showing any dialog the error needs. Only error codes 30 and 44/45 loop back
            // with an amended request; exceptions that are not service exceptions are rethrown.
            var messageGuid = message.NewMessageDetails.MessageGuid;
            var asHtml = message.NewMessageDetails.Format == NewMessageBodyFormat.HTML;
            var password = message.Options.FYEOUniquePassword;

            SendMessage request;
            // With sendNotification, the request sets both notification flags; without it they are
            // false, and NotificationFormats asks for HTML or TEXT according to the composed body
            // format.
            if (sendNotification)
            {
                request = new SendMessage
                {
                    InviteNewUsers = false,
                    MessageGuid = messageGuid,
                    SendNotification = true,
                    SendEmailNotification = true,
                };
            }
            else
            {
                request = new SendMessage
                {
                    InviteNewUsers = false,
                    MessageGuid = messageGuid,
                    SendNotification = false,
                    SendEmailNotification = false,
                    NotificationFormats = new List<string>() { (asHtml) ? "HTML" : "TEXT" },
                };
            }

            // The FYEO password is attached only when it is non-empty.
            if (!string.IsNullOrEmpty(password))
                request.Password = password;

            bool keepGoing = true;
            while (keepGoing)
            {
                // Cleared at the start of each pass; only the invitation branch and the challenge
                // branch set it again before continue.
                keepGoing = false;

                int errorCode = 0;

                try
                {
                    var result = await client.ExecuteTaskAsync(request, Method.PUT, token);

                    if (result?.Response?.ResponseStatus != null)
                    {
                        // A response status that holds errors throws here and is handled by the
                        // catch like any other service error.
                        result.Response.ResponseStatus.ThrowIfErrors();
                    }

                    return result.Response;
                }
                catch (Exception ex)
                {
                    var melraRiaEx = ex.GetInnerExceptions().ToList().TakeFirst<ZendaVoServicesException>();
                    // Built before the null checks; each newline in the service message starts a
                    // new paragraph, so A, newline, B becomes <p>A</p><p>B</p> inside html and
                    // body tags.
                    var errMsg = $"<html><body><p>{melraRiaEx?.Response?.Message?.Replace("\n", "</p><p>")}</p></body></html>";

                    if (melraRiaEx == null)
                    {
                        // Non-service exceptions propagate to Send's catch block, which maps
                        // timeouts and other errors through the error handler.
                        throw;
                    }
                    
                    // A service exception that carries no response stops the send without a
                    // dialog.
                    if (melraRiaEx.Response == null)
                    {
                        logger.Info($"Unknown error - no ResponseStatus.");
                        return null;
                    }

                    // A non-numeric error code also stops the send without a dialog, logging the
                    // code and message.
                    if (! Int32.TryParse(melraRiaEx.Response.ErrorCode, out errorCode))
                    {
                        logger.Info($"Unknown error - err code: {melraRiaEx.Response.ErrorCode}, message: {melraRiaEx.Response.Message}");
                        return null;
                    }

                    // E-Sign completion failure
                    if (errorCode == 17)
                    {
                        progressPage.Dispatcher.Invoke(() => ToolbarMessage.ShowMessage(
                            errMsg,
                            MelraRiaResources.Instance["Sending.DefaultNotificationDialogTitle"],
                            EMail2MsgBoxType.selretecOK));
                        return null;
                    }
                    
                    // User has no messages remaining; wait for the user to acknowledge.
                    else if (errorCode == 28)
                    {
                        // Unlike the FYEO page, this wait blocks the worker thread; the page's
                        // command sets the event and pops the page itself.
                        var evt = new ManualResetEventSlim();
                        FrameworkElement page = null;
                        pageDialog.Invoke(() =>
                        {
                            page = new NoMessagesRemainingPage(new SimpleCommand(() =>
                            {
                                evt.Set();
                                pageDialog.Pop(ref page);
                            }));
                            pageDialog.Push(page, true);
                        });
                        evt.Wait();

                        return null;
                    }
                    else if (errorCode == 30) // new users need invitation
                    {
                        string errorString = melraRiaEx.Response.Message;

                        List<string> recipients = null;
                        if (melraRiaEx.Response.Errors != null && melraRiaEx.Response.Errors.Any())
                        {
                            // Recipient names come from the per-error messages when the service
                            // lists them; otherwise they are taken from the exception message.
                            recipients = melraRiaEx.Response.Errors.Select(err => err.Message).ToList();
                        }
                        else
                        {
                            // Each match takes the text after a dash and optional whitespace, up
                            // to trailing whitespace, so a line reading "- newuser" followed by a
                            // newline yields newuser.
                            recipients = Regex.Matches(melraRiaEx.Message, @"[-]\s*(.+)\s+").Cast<Match>().Select(m => m.Groups[1].Value.Trim()).ToList();
                        }

                        string invited = recipients.Last();
                        // Several recipients are joined into separate paragraphs; a single
                        // recipient is shown as is.
                        if (recipients.Count > 1)
                        {
                            invited = $"{string.Join("</p><p>", recipients)}";
                        }

                        errorString = string.Format(
                                    MelraRiaResources.Instance.GetString("*Sending.InviteNewUsers.Body"),
                                    MelraRiaResources.Instance["Sending.InviteNewUsers.Title"],
                                    invited);

                        var msgResult = ToolbarMessage.ShowMessage(
                                    pageDialog,
                                    errorString,
                                    MelraRiaResources.Instance["Sending.InviteNewUsers.Title"],
                                    EMail2MsgBoxType.selretecYesNo,
                                    MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.UNINVITE_MEMBER.CONFIRM],
                                    null,
                                    MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.UNINVITE_MEMBER.CANCEL]);

                        // Only No stops the send; any other answer retries the same request with
                        // InviteNewUsers set.
                        if (msgResult == DialogResult.No)
                        {
                            return null;
                        }

                        request.InviteNewUsers = true;
                        logger.Info($"Trying again, user inviting new users.");
                        keepGoing = true;
                        continue;
                    }
                    else if (errorCode == 38) // failed fyeo password
                    {
                        ToolbarMessage.ShowMessage(
                                   pageDialog,
                                   errMsg,
                                   MelraRiaResources.Instance["Sending.DefaultNotificationDialogTitle"],
                                   EMail2MsgBoxType.selretecOK);
                        logger.Info($"Bad FYEO Password. Exiting.");
                        return null;
                    }

                    // Challenge response authentication
                    else if (errorCode == 44 || errorCode == 45)
                    {
                        // Recipients are taken from dash-delimited tokens in the exception
                        // message, and each entry is the full matched text trimmed at both ends.
                        var recipients = Regex.Matches(melraRiaEx.Message, @"\s-\s(\S+)\s").Cast<Match>().Select(m => m.Captures[0].Value.Trim());
                        // The list opens with a newline and joins its entries with a newline and a
                        // space.
                        var sCRAEmailAddress = $"\n{string.Join("\n ", recipients)}";
                        string memberId = "";
                        bool? craDialogResult = null;

                        // When no recipient is found, the NO_MULTIPLE_INVITES message is shown and
                        // the send stops.
                        bool needsCRA = recipients.Any();

                        if (needsCRA)
                        {
                            // The challenge window is shown modally and synchronously on the
                            // page's dispatcher, so memberId and the dialog result are set by the
                            // time Invoke returns.
                            progressPage.Dispatcher.Invoke(() =>
                            {
                                var craVm = new ChallengeResponseAuthViewModel() { NewUserEmail = sCRAEmailAddress };

                                var craWindow = new ChallengeResponseAuthForm();
                                craVm.InviteCommand.CloseRequested += BasicCommand.CreateCloseHandler(craWindow);
                                craVm.CloseCommand.CloseRequested += BasicCommand.CreateCloseHandler(craWindow);

                                // The view model's UI-thread runner calls each action directly
                                // instead of dispatching it.
                                craVm.CustomUiThreadRunner = ((b, a) =>
                                {
                                    a();
                                });

                                // The caption comes from the pen's binding, falling back to the
                                // message binding.
                                var activationInformation = message.PenInfo?.Binding ?? message.Binding;

                                string caption = activationInformation.ServiceSettings?.CRA?.CRACaption;

                                craVm.Caption = caption;

                                ProgressForm.SetAsOwner(craWindow);
                                craWindow.DataContext = craVm;
                                craDialogResult = craWindow.ShowDialog();

                                memberId = craVm.MemberId;
                            });
                        }
                        else
                        {
                            logger.Info("Received this: {0}.", melraRiaEx.Response.Message);
                            progressPage.Dispatcher.Invoke(() =>
                            {
                                ToolbarMessage.ShowOk(MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.CRA.NO_MULTIPLE_INVITES],
                   MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.CRA.TITLE]);
                            });
                            return null;
                        }

                        // Anything but an explicit true, including a closed window, stops the
                        // send.
                        if (craDialogResult != true)
                        {
                            logger.Debug("New galvadex Members with CRA detected and user didn't want to invite them.");
                            return null;
                        }

                        keepGoing = true;
                        logger.Info("Got CRA code, trying again.");
                        // The member ID entered in the dialog is sent as CraCode on the retried
                        // request.
                        request.CraCode = memberId;
                        continue;
                    }
                    else if (errorCode == 49) // failed attachment scan, don't continue
                    {
                        ToolbarMessage.ShowMessage(
                            pageDialog,
                            errMsg,
                            MelraRiaResources.Instance["Sending.DefaultNotificationDialogTitle"],
                            EMail2MsgBoxType.selretecOK);
                        logger.Info($"Got error 49, not continuing.");
                        return null;
                    }
                    else if (errorCode == 51) // no fyeo password, skip
                    {
                        logger.Info($"No FYEO password. Not continuing.");
                        ToolbarMessage.ShowMessage(
                            pageDialog,
                            errMsg,
                            MelraRiaResources.Instance["Sending.DefaultNotificationDialogTitle"],
                            EMail2MsgBoxType.selretecOK);
                        return null;
                    }
                    else if (errorCode == 74) // reached a limit, do not send
                    {
                        logger.Info($"Reached limit. Not continuing.");
                        ToolbarMessage.ShowMessage(
                            pageDialog,
                            errMsg,
                            MelraRiaResources.Instance["Sending.DefaultNotificationDialogTitle"],
                            EMail2MsgBoxType.selretecOK);
                        return null;
                    }
                    else if (errorCode == 800 || errorCode == 27)
                    {
                        // Codes 800 and 27 show the out-of-invitations page when the message
                        // states the remaining count; the s in each phrase is optional. For
                        // example, 2 invitations remaining and 5 new recipients shows 2 remaining
                        // and 5 requested.
                        Match m = Regex.Match(melraRiaEx.Response.Message, @"([0-9]+) invitations{0,1} remaining.");

                        if (m.Success)
                        {
                            var remaining = m.Groups[1].Value;
                            m = Regex.Match(melraRiaEx.Response.Message, @"([0-9]+) new recipients{0,1}");

                            var newRecipients = m.Groups[1].Value;


                            var evt = new ManualResetEventSlim();
                            logger.Info("Out of invitations.");
                            FrameworkElement page = null;
                            pageDialog.Invoke(() =>
                            {
                                page =
                               new OutOfInvitationsPage(new SimpleCommand(() =>
                               {
                                   evt.Set();
                               }))
                               {
                                   InvitesRemaining = int.Parse(remaining),
                                   InvitesRequested = int.Parse(newRecipients)
                               };
                                pageDialog.Push(page, true);
                            });
                            // The token is CancellationToken.None on every call from this file, so
                            // this wait lasts until the page's command fires.
                            evt.Wait(token);
                            pageDialog.Invoke(() => { pageDialog.Pop(ref page); });
                        }
                        else
                        {
                            logger.Info($"800 error but message didn't match regex. Message:\n\n{melraRiaEx.Response.Message}");
                            ToolbarMessage.ShowMessage(
                                 pageDialog,
                                 errMsg,
                                 MelraRiaResources.Instance["Sending.DefaultNotificationDialogTitle"],
                                 EMail2MsgBoxType.selretecOK);
                        }
                        // Both the page path and the plain message path stop the send.
                        return null;
                    }
                    else if (errorCode == 811)
                    {
                        return null; // Do not continue.
                    }
                    else if (errorCode == 915)
                    {
                        ToolbarMessage.ShowMessage(
                               pageDialog,
                               errMsg,
                               MelraRiaResources.Instance["Sending.DefaultNotificationDialogTitle"],
                               EMail2MsgBoxType.selretecOK);
                        return null;
                    }
                    else if (errorCode == 929)
                    {
                        ToolbarMessage.ShowMessage(
                               pageDialog,
                               errMsg,
                               MelraRiaResources.Instance["Sending.DefaultNotificationDialogTitle"],
                                        EMail2MsgBoxType.selretecOK);
                        return null;
                    }
                    else if (errorCode == 8871)
                    {
                        ToolbarMessage.ShowMessage(
                               pageDialog,
                               errMsg,
                               MelraRiaResources.Instance["Sending.DefaultNotificationDialogTitle"],
                               EMail2MsgBoxType.selretecOK);
                        return null;
                    }

                    // Other errors aren't handled seemlessly right now.
                    else
                    {
                        ToolbarMessage.ShowMessage(
                               pageDialog,
                               errMsg,
                               MelraRiaResources.Instance["Sending.DefaultNotificationDialogTitle"],
                               EMail2MsgBoxType.selretecOK);

                        return null;
                    }
                }
            } // end client.ExecuteAsync while keepGoing loop

            // We shouldn't get here.
            return null;
        }

        private static IEnumerable<MailAttachment> PrepareNewESigDocuments(SecureMessageViewModel message)
        {
            // Selects the included e-signature documents that are not linked.
            return message.ESignatureDocuments.Where(e => e.IsLinked == false && e.IsIncluded);
        }

        // Add Linked attachments on a MessageGuid
        private static IEnumerable<string> AddLinkedESigDocuments(MelraRia.ClientLib.ZendaVoClient client, SecureMessageViewModel message)
        {
            // Lazy like AddLinkedAttachments: each enumeration sends one LinkAttachment PUT per
            // linked, included document and yields that document's display name.
            foreach (var eSigDoc in message.ESignatureDocuments.Where(e => e.IsLinked && e.IsIncluded))
            {
                logger.Debug("Linking MelraRiaAttachment {0} to message {1}.", eSigDoc.AttachmentGuid, message.NewMessageDetails.MessageGuid);
                var request = new LinkAttachment
                {
                    AttachmentGuid = eSigDoc.AttachmentGuid,
                    MessageGuid = message.NewMessageDetails.MessageGuid,
                };
                client.Put(request).ResponseStatus.ThrowIfErrors();
                yield return eSigDoc.DisplayName;
            }
        }

        //
        // This method collects the Outlook attachments of the message.
        //
        private static IEnumerable<MailAttachment> PrepareAttachments(SecureMessageViewModel message, Microsoft.Office.Interop.Outlook._MailItem item)

        {
            // Auto-retrieval here depends only on the binding setting and FYEO, and it chooses the
            // temp folder layout used by PrepareOutlookAttachments.
            var binding = message.PenInfo?.Binding ?? message.Binding;
            var autoRetrieveSentItems = binding?.ServiceSettings?.AutoRetrieveSentItems?.Enabled == true;

            if (message.Options.IsFYEO)
                autoRetrieveSentItems = false;

            return PrepareOutlookAttachments(item, message.NewMessageDetails.Action, autoRetrieveSentItems);
        }


        //
        // This method is meant to populate the MailAttachment classes with temp file paths. The Outlook
        // attachments need to be saved into the temp folder before adding them to the message.
        //
        private static IEnumerable<MailAttachment> PrepareOutlookAttachments(Microsoft.Office.Interop.Outlook._MailItem mailItem, NewMessageDetailsViewModel.MessageAction action, bool autoRetrieveSentItems)
        {
            // When we are replying to an existing message, we skip the attachments that
            // are already attached to the parent.
            string draftCachePath = null;
            // As an iterator, this body, including folder creation and parent hashing, runs only
            // when the caller enumerates it, and each enumeration saves the files again.
            string tempAttachPath = null;

            PrepareTempFolders(autoRetrieveSentItems, mailItem, out draftCachePath, out tempAttachPath);

            // Loaded once per enumeration; for any action other than ReGuarddog the set is empty,
            // and the filter below lets every non-OLE attachment through.
            var parentHashes = GetParentAttachmentHashes(mailItem, action);
            var attachmentHashing = new AttachmentHashing();


            using (CComContainer cc = new CComContainer())
            {
                if (mailItem.Attachments.Count > 0)
                {
                    // OLE attachments are always skipped; for ReGuarddog, attachments whose
                    // content hash matches one on the parent are skipped too.
                    foreach (Attachment attachment in cc.AddRange<Attachment>(cc.Add(mailItem.Attachments))
                        .Where(a => a.Type != Microsoft.Office.Interop.Outlook.OlAttachmentType.olOLE)
                        .Where(a => action != NewMessageDetailsViewModel.MessageAction.ReGuarddog ||
                                    !parentHashes.Contains(attachmentHashing.GetAttachmentHash(a))))
                    {
                        // Each kept attachment is written to a temp path built from its file name,
                        // and the yielded MailAttachment points at that copy with status None.
                        string tempAttachFileName = FileUtils.GetTempAttachmentPath(tempAttachPath, attachment.FileName);
                        attachment.SaveAsFile(tempAttachFileName);

                        yield return new MailAttachment { FullPath = tempAttachFileName, AttachmentStatus = AttachmentStatusEnum.None };
                    }
                }
            }

        }

        /// <summary>
        /// Returns the attachment hashes of the item's parent for ReGuarddog when the parent can be
        /// found, and an empty set otherwise. The container releases the parent COM object after
        /// hashing.
        /// </summary>
        private static ISet<string> GetParentAttachmentHashes(
            Microsoft.Office.Interop.Outlook._MailItem item,
            NewMessageDetailsViewModel.MessageAction action)
        {
            var attachmentHashing = new AttachmentHashing();
            ISet<string> result;
            using (var container = new CComContainer())
            {
                Microsoft.Office.Interop.Outlook._MailItem parent;
                if (action == NewMessageDetailsViewModel.MessageAction.ReGuarddog &&
                    container.Add(parent = item.FindParent()) != null)
                {
                    // Get the hashes of the parent attachments
                    result = attachmentHashing.GetAttachmentHashes(parent);
                }
                else
                {
                    result = new HashSet<string>();
                }
                logger.Info($"{result.Count} parent MelraRiaAttachment hashes.");
            }
            return result;
        }

        private static IEnumerable<MailAttachment> PrepareLocalAttachments(SecureMessageViewModel message)
        {
            // Returns the included attachments that are not linked, or an empty array when the
            // message has no attachments.
            if (message.Attachments.Count > 0)
            {
                return message.Attachments.Where(a => !a.IsLinked && a.IsIncluded);
            }
            return new MailAttachment[0];
        }



        // Create the temporary folders for the attachments, and the draft cache folder when auto-retrieving sent items
        private static void PrepareTempFolders(bool isAutoRetrieveSentItem, Microsoft.Office.Interop.Outlook._MailItem mailItem, out string draftCachePath, out string tempAttachPath)
        {
            // draftCachePath stays null unless auto-retrieval is on; tempAttachPath is assigned on
            // both branches.
            draftCachePath = null;

            if (isAutoRetrieveSentItem == true)
            {
                logger.Info("DoItemSend :: AutoRetrieveSentItem is on.");

                // With auto-retrieval, both folders are named after the item's sent-item ID, so
                // the attachment copies share that ID with the drafts cache folder.
                string sentItemId = SentItemsCache.GetOrSetSentItemID(mailItem);
                draftCachePath = Path.Combine(CConfig.draftsCacheFolder, sentItemId);
                tempAttachPath = Path.Combine(CConfig.attachmentsFolder, sentItemId);
            }
            else
            {
                // Otherwise a fresh GUID in N format, 32 hex digits without hyphens, names a
                // one-off attachment folder.
                tempAttachPath = Path.Combine(CConfig.attachmentsFolder, Guid.NewGuid().ToString("N"));
                if (!Directory.Exists(tempAttachPath))
                {
                    Directory.CreateDirectory(tempAttachPath);
                }
                logger.Info("DoItemSend :: AutoRetrieveSentItem is off. We won't create a sentItemId and use it in the temporary file path for the MelraRiaAttachment.");
            }

            // Make sure these folders exist!
            if (!Directory.Exists(tempAttachPath))
            {
                // The auto-retrieve branch did not create its folder above, so this creates it.
                Directory.CreateDirectory(tempAttachPath);
            }

            if(!string.IsNullOrEmpty(draftCachePath))
            {
                if (!Directory.Exists(draftCachePath))
                {
                    Directory.CreateDirectory(draftCachePath);
                }
            }
        }


        /// <summary>
        /// Returns the pre-create response carrying the server's GUID for the new message, and
        /// stores that GUID on NewMessageDetails, or the empty GUID when the response is null. A
        /// PreCreateTask already kept on the details is reused, and an existing GUID with no task
        /// skips the server call.
        /// </summary>
        private static async Task<PreCreateMessageResponse> PreCreate(
            MelraRia.ClientLib.ZendaVoClient client,
            SecureMessageViewModel message,
            CancellationToken token)
        {
            var newMessageDetails = message.NewMessageDetails;

            var preCreateCancellationTokenSource = new CancellationTokenSource();
            string password = null;

            // The plain unique password takes precedence; only without it is the stored unlock
            // password decrypted.
            if (!string.IsNullOrEmpty(message.Options.FYEOUniquePassword))
            {
                password = message.Options.FYEOUniquePassword;
            }
            else if (!string.IsNullOrEmpty(message.Options.FyeoUnlockPassword))
            {
                password = CCryptoEngine.Decrypt(message.Options.FyeoUnlockPassword);
            }


            var preCreateTask = newMessageDetails.PreCreateTask;
            if (preCreateTask == null)
            {
                if (newMessageDetails.MessageGuid != default(Guid))
                {
                    // A synthetic response carries the known GUID without any server call.
                    return new PreCreateMessageResponse { MessageGuid = newMessageDetails.MessageGuid };
                }

                // The POST runs under its own token source, not the caller's token, and the action
                // code falls back to N when GetMsgAction returns none; both the source and the
                // task are stored on the details so that later calls find and reuse this request.
                preCreateTask = client.ExecuteTaskAsync(new PreCreateMessage
                {
                    ActionCode = (MessageComposer.GetMsgAction(newMessageDetails.Action) ?? MessageActionEnum.N).ToString(),
                    ParentGuid = newMessageDetails.ParentMessageGuid == default(Guid) ? (Guid?)null : newMessageDetails.ParentMessageGuid,
                    Password = password
                }, Method.POST, preCreateCancellationTokenSource.Token).ContinueWith(t => t.Result.Response);

                newMessageDetails.PreCreateCancellationTokenSource = preCreateCancellationTokenSource;
                newMessageDetails.PreCreateTask = preCreateTask;
            }

            //
            // This is the PreCreate call.
            //
            var response = await preCreateTask;
            // A null response stores the empty GUID; awaiting a reused task that has already
            // finished yields the same response again without a new request.
            newMessageDetails.MessageGuid = response?.MessageGuid ?? default(Guid);

            return response;

        }

        /// <summary>
        /// Creates the folder, then writes a file named sFileName inside it, with the
        /// PlaceholderText resource on the first line and the manifest on the second. An existing
        /// file is overwritten, and the full path is returned.
        /// </summary>
        public static string CreateAttachmentPlaceholder(string sAttachmentsManifest, string sFolderName, string sFileName)
        {
            CfsHelper.CreateFolder(sFolderName, false);

            string sLocalCopyFilePath = Path.Combine(sFolderName, sFileName);
            string strPlaceholderText = MelraRiaResources.Instance.GetString("Sending.PlaceholderText");

            using (StreamWriter sw = new StreamWriter(sLocalCopyFilePath, false))
            {
                sw.WriteLine(strPlaceholderText);
                sw.WriteLine(sAttachmentsManifest);
                sw.Flush();
            }

            return sLocalCopyFilePath;
        }

        /// <summary>
        /// For each non-empty name, writes a .txt placeholder into sTempFolder and attaches it by
        /// value at position 1. With fileFreeze, .docx and .doc names become .pdf first, so
        /// plan.docx gives plan.pdf.txt. A failed attach is logged and the loop moves on to the
        /// next name.
        /// </summary>
        public static void AddPlaceholderAttachments(bool fileFreeze, IEnumerable<string> oTxtFilenamesToBeAdded, string wciUrl, string sTempFolder, Microsoft.Office.Interop.Outlook.Attachments olAttachmentsList)
        {

            //
            // Add the placeholder files.
            //
            List<string> placeholders = new List<string>();

            foreach (string t in oTxtFilenamesToBeAdded)
            {
                if (!string.IsNullOrEmpty(t))
                {
                    string sFNameOrg = t;

                    if (fileFreeze == true)
                    {
                        //
                        // Replace *.docx and *.doc with *.pdf
                        //
                        if (sFNameOrg.EndsWith(".docx"))
                            sFNameOrg = sFNameOrg.Remove(sFNameOrg.Length - 5) + ".pdf";

                        // The .doc check runs after the .docx one, and a name already turned into
                        // .pdf no longer ends in .doc.
                        if (sFNameOrg.EndsWith(".doc"))
                            sFNameOrg = sFNameOrg.Remove(sFNameOrg.Length - 4) + ".pdf";
                    }

                    // The manifest is empty, so each placeholder holds only the resource text
                    // followed by an empty line.
                    string sLocalCopyFilePath = CreateAttachmentPlaceholder(string.Empty, sTempFolder, sFNameOrg + ".txt");
                    placeholders.Add(sLocalCopyFilePath);

                    try
                    {
                        olAttachmentsList.Add(sLocalCopyFilePath, Microsoft.Office.Interop.Outlook.OlAttachmentType.olByValue, 1, string.Empty);
                    }
                    catch (Exception e)
                    {
                        logger.Info(e, $"DoItemSend", "Attach placeholders failed. Retrying.");
                    }
                }
            }
        }

        #endregion Helper methods

        #region Sub-classes

        /// <summary>
        /// Carries the isolated send's outcome back through SendMessage to Send.
        /// AllAttachmentFileNames feeds the placeholders, SendResponse supplies the notification
        /// bodies, and SendMessage fills in DeleteMessage after the send.
        /// </summary>
        private class SendMessageIsoResult
        {
            public SendMessageResponse SendResponse;
            /// <summary>
            /// Starts true in SendMessageIsolated and turns false only when the server reports that
            /// it sent the notification.
            /// </summary>
            public bool MustSendNotification;
            public ServiceStack.ArrayOfString AllAttachmentFileNames;
            public bool Cancel;
            public bool CloseMailNow;

            public SendMessageIsoResult()
            {
                // The list exists from construction, so SendMessageIsolated can call AddRange on
                // it directly.
                AllAttachmentFileNames = new ServiceStack.ArrayOfString();
            }

            public bool DeleteMessage { get; set; }
        }

        #endregion Sub-classes
    }
}

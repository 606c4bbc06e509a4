/*
 * Maps error codes raised while sending a secure message to reactions the user sees. These include
 * message boxes, clearing stored passwords, turning the message into its recalled form, or pushing
 * a page onto the compose dialog. Handlers are kept in an ErrorHandlerCollection keyed by code.
 * HandleError dispatches on a thread-pool task and returns immediately. Several handlers block
 * that task on a ManualResetEventSlim until the user confirms a pushed page. ErrorData bundles
 * everything the handlers read: the message view model, the mail item, the exception and the
 * dialog.
 */
using Microsoft.Office.Interop.Outlook;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;
using torvelia.Client.ToolbarUi.Views.ContentViews.Pages;
using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using MelraRia.ClientLib;
using MelraRia.Common.ErrorCodes;
using galvadex.Client.COMAddin.OL.Properties;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using System;
using torvelia.Client.ToolbarUi.Dialogs.Pages;
using galvadex.client.OL.OutlookToolbar.Wpf;

namespace galvadex.Client.COMAddin.OL.Implementation.Sending
{
    /// <summary>
    /// Handles the various errors that can occur when sending a secure message.
    /// </summary>
    internal class SendingErrorHandler
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Captures each single-quoted run in an error text, and Match.Value keeps the quotes. For
        /// example, "bad 'a.exe' and 'b.js'" yields 'a.exe' and 'b.js' with their quotes.
        /// </summary>
        private static Regex rgxFiles = new Regex("'([^']+)'", RegexOptions.Compiled);

        /// <summary>
        /// All the data required to handle errors is composed into one object.
        /// </summary>
        public class ErrorData
        {
            public SecureMessageViewModel Message;
            public _MailItem CurrentItem;
            public System.Exception Error;
            public CE2mItem SELRETECItem;
            public IContentViewPage dialog;
        }

        /// <summary>
        /// Error handlers by error code, with a catch-all handler for codes that have none.
        /// </summary>
        private ErrorHandlerCollection<int, ErrorData> handlers =
            new ErrorHandlerCollection<int, ErrorData>(
                // catch-all for error codes without their own handler.
                e =>
                {
                    // Unlisted codes get the same server-error box as code 800; the difference is
                    // the log text and the order of logging and showing.
                    ToolbarMessage.ShowOk(
                        e.dialog,
                        MelraRiaResources.Instance[MelraRiaResourceKey.Lists.SERVER_ERROR],
                        MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.GENERAL_ERROR.TITLE]);
                    logger.Warn(e.Error, "Unexpected error while sending. Displaying error message.");
                })
            {
                // 800 - unspecified error.
                {
                    800,
                    e =>
                    {
                        logger.Warn(e.Error, "Unspecified error: 800 while sending. Displaying error message.");
                        ToolbarMessage.ShowOk(
                            e.dialog,
                            MelraRiaResources.Instance[MelraRiaResourceKey.Lists.SERVER_ERROR],
                            MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.GENERAL_ERROR.TITLE]);
                    }
                },
                // 59, 'ft_not_found'
                {
                    59,
                    e =>
                    {
                        logger.Warn("Unsupported file attachment. Cancel send, show dialog.");
                        var m = e.Error.Message;
                        // Quoted names are listed in message order, joined by a comma and a space,
                        // between the prefix and suffix resources. If the message has no quoted
                        // names, the list between them is empty.
                        var files = rgxFiles.Matches(m).Cast<Match>().Select(m2 => m2.Value);
                        var errorMessage = $"{MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.RESTRICTED_FILE_CONTENT_PREFIX]} {String.Join(", ", files)} {MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.RESTRICTED_FILE_CONTENT_SUFFIX]}";
                        ToolbarMessage.ShowOk(e.dialog, errorMessage, MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.RESTRICTED_FILE_TITLE]);
                    }
                },
                // 38, 'attach_incorrect_password'
                {
                    38,
                    e =>
                    {
                        logger.Error("Failed because password incorrect...");
                        // With FYEOUniquePassword cleared, UnlockPasswordIfNeeded in the download
                        // command no longer adds the password header for this message.
                        e.Message.Options.FyeoUnlockPassword = null;
                        e.Message.Options.FYEOUniquePassword = null;
                        ToolbarMessage.ShowOk(
                            e.dialog,
                            MelraRiaResources.Instance[MelraRiaResourceKey.Message.PASSWORD_INCORRECT],
                            MelraRiaResources.Instance[MelraRiaResourceKey.Message.UNLOCK_INCORRECT_TITLE]);
                    }
                },
                // 915, 'message_recalled'
                {
                    915,
                    e =>
                    {
                        // The cast assumes code 915 only ever arrives on a
                        // ZendaVoServicesException; any other exception type throws here.
                        var exception = ((ZendaVoServicesException) e.Error);
                        // The view model is switched to its recalled form: the recalled subject,
                        // the reason from the server response, an error text, a hidden retrieval
                        // status and IsRecalled. The mail item's body is then replaced before
                        // SetError runs and the box is shown.
                        e.Message.Subject = Properties.Toolbar.readTrkSummTooltipRecalled;
                        e.Message.RecallReason = exception.Response.Message;
                        // A null reason uses the no-reason template instead of formatting a null
                        // into the recalled text.
                        if (exception.Response.Message != null)
                        {
                            e.Message.ErrorMessage =
                                string.Format(
                                    Properties.Toolbar.templateMsgRecalled,
                                    exception.Response.Message);
                        }
                        else
                        {
                            e.Message.ErrorMessage = Properties.Toolbar.templateMsgRecalledNoReason;
                        }
                        e.Message.RetrievalStatus = Legacy.Ee2mRetrievalStatus.rsHidden.ToString();
                        e.Message.IsRecalled = true;
                        RecalledMessageHandler.ReplaceBody(e.CurrentItem, e.Message);
                        e.Message.SetError();
                        logger.Warn(e.Error, "Unspecified error: 800 while sending. Displaying error message.");
                        ToolbarMessage.ShowOk(
                            e.dialog, 
                            MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.RECALLED.TEXT],
                            MelraRiaResources.Instance[MelraRiaResourceKey.ViewCompose.RECALLED.TITLE]);
                    }
                },
                // 28, 'incading_overmaxses'
                {
                    28,
                    e =>
                    {
                        // This runs on the task started by HandleError. Invoke pushes the page on
                        // the dialog's thread, and Wait blocks this task until the page's command
                        // sets the event, so the handler returns only after the user confirms.
                        var ev = new ManualResetEventSlim();
                        var form = e.dialog;
                        form.Invoke(() =>
                        {
                            var page = new NoMessagesRemainingPage(
                                new SimpleCommand(() =>
                                {
                                    ev.Set();
                                }));
                            form.Push(page);
                        });
                        // Wait has no timeout, so if the page's command never runs, this task
                        // stays blocked.
                        ev.Wait();
                    }

                },
                // 27, 'incading_overmaxdeleg'
                {
                    27,
                    e =>
                    {
                        // Same blocking pattern as code 28, but the pushed page is the
                        // out-of-invitations page.
                        var ev = new ManualResetEventSlim();
                        var form = e.dialog;
                        form.Invoke(() =>
                        {
                            var page = new OutOfInvitationsPage(
                                new SimpleCommand(() =>
                                {
                                    ev.Set();
                                }));
                            form.Push(page);
                        });
                        ev.Wait();
                    }
                },
                // 921, 'guest_cannot_send_new_members'
                {
                    921,
                    e =>
                    {
                        logger.Error("Guest user prevented from sending message to new members because they do not have invite privileges.");
                        // Same blocking pattern, using a generic message page. Its confirm button
                        // shows the guest-invite tip text and only sets the event.
                        var ev = new ManualResetEventSlim();
                        var form = e.dialog;
                        form.Invoke(() =>
                        {
                            var page = new MessagePage
                            {
                                DataContext = new Message
                                {
                                    IsConfirmVisible = true,
                                    ConfirmButtonText = MelraRiaResources.Instance[MelraRiaResourceKey.WhatsNew.NewButtonTips.Invite_New_User.desc_guest],
                                    ConfirmCommand = new SimpleCommand(() => ev.Set())
                                }
                            };
                            form.Push(page);
                        });
                        ev.Wait();
                    }
                },
                // connection timed out
                {
                    ToolbarErrorCodes.TimedOut,
                    e =>
                    {
                        logger.Error("Connection timed out while sending. User being asked to try again.");
                        ToolbarMessage.ShowOk(
                            e.dialog,
                            MelraRiaResources.Instance["*" + MelraRiaResourceKey.InternetConnectionCheck.discovery],
                            MelraRiaResources.Instance[MelraRiaResourceKey.InternetConnectionCheck.title]);
                    }
                }
            };

        /// <summary>
        /// Handle an error during sending. Call the right error handler given the error code. If there is no error handler
        /// then handle the error in a 'catch-all' manner.
        /// </summary>
        /// <param name="errorCode">the error code we're mapping back to existing handling code</param>
        /// <param name="data">the data needed to handle the error</param>
        public void HandleError(int errorCode, ErrorData data)
        {
            // The lookup runs on a thread-pool task, and HandleError returns without waiting, so a
            // dialog or a blocking handler never holds the caller's thread. A failing handler is
            // logged together with the original error, then rethrown inside that task.
            Task.Run(() =>
            {
                try
                {
                    handlers.HandleError(errorCode, data);
                }
                catch (System.Exception e)
                {
                    logger.Error(e, "SendingErrorHandler: Failed handling error code {0}.", errorCode);
                    // data?.Error keeps this second log line from throwing when data is null.
                    logger.Error(data?.Error, "This was the exception the error handler was processing when it failed.");
                    throw;
                }
            });
        }

        /// <summary>
        /// Sets each module of the message view to Show or Hide from its flag. By default only the
        /// header and overview are shown; for example, SetStates(m, files: true) shows the header,
        /// overview and secure files.
        /// </summary>
        private static void SetStates(
            SecureMessageViewModel message,
            bool header = true,
            bool overview = true,
            bool securePolicies = false,
            bool files = false,
            bool esigs = false,
            bool tracking = false)
        {
            const SecureMessageModuleState SHOW = SecureMessageModuleState.Show;
            const SecureMessageModuleState HIDE = SecureMessageModuleState.Hide;
            message.HeaderState = (header ? SHOW : HIDE);
            message.OverviewState = overview ? SHOW : HIDE;
            message.SecurePoliciesState = securePolicies ? SHOW : HIDE;
            message.SecureFilesState = files ? SHOW : HIDE;
            message.EsigDocumentsState = esigs ? SHOW : HIDE;
            message.TrackingState = tracking ? SHOW : HIDE;
        }

    }
}

/*
 * Builds and shows the add-in's modal dialogs: a support report dialog that, once confirmed, logs
 * the report and sends it with any prepared log folders through CSupportServices behind a progress
 * window, an About dialog, error pages pushed into a content pane, and message boxes shown either
 * as forms or as pages. Every message box path fills a Message view model through ConfigureVm,
 * which sets button captions and visibility from an EMail2MsgBoxType. One of the two GetResult
 * overloads then turns the user's choice into a DialogResult. The form path reads the bool? from
 * ShowDialog, and the page path reads IsConfirmed and IsAlternate after a wait handle is released.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Dialogs;
using torvelia.Client.ToolbarUi.Dialogs.WPF;
using torvelia.Client.ToolbarUi.Extensions;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;
using torvelia.Client.ToolbarUi.Views.ContentViews.Pages;
using EO.WebEngine;
using galvadex.Client.COMAddin.OL.Dialogs.WPF;
using galvadex.Client.COMAddin.OL.Implementation.ErrorReporting;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Panes;
using galvadex.Client.COMAddin.OL.ViewModels;
using galvadex.client.OL.OutlookToolbar.Wpf;
using NLog;
using Application = System.Windows.Forms.Application;
using Message = torvelia.Client.ToolbarUi.Message;

namespace galvadex.Client.COMAddin.OL.Dialogs
{
    /// <summary>
    /// Contains all error dialogs that can be invoked.
    /// </summary>
    public static class ToolbarErrors
    {



        /// <summary>
        /// Static logger shared by both methods of ToolbarErrors, created once when the class is
        /// first used.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Show the error/support dialog.
        /// </summary>
        public static void ShowContactSupportDialog(string title = null, string buttonCaption = null, string content = null, int errorCode = 0, string errorTitle = null, string systemErrorDetails = null)
        {
            // Only a null argument falls back to the resource string, so a caller passing an empty
            // title gets an empty title.
            title = title ?? Properties.Toolbar.reportContactSupportTitle;
            buttonCaption = buttonCaption ?? Properties.Toolbar.btnContactSupport;

            // Get assembly version
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            string toolbarVersion = string.Format("v {0}.{1} ({2}.{3})", version.Major, version.Minor, version.Build, version.Revision);

            // Create the VM
            ReportErrorVm reportVm = new ReportErrorVm()
            {
                ReportTitle = title,
                ActionButtonContent = buttonCaption,
                ProblemDescription = content,
                SystemMessage = errorCode == 0
                    ? Properties.Toolbar.reportNoSysErrors
                    : string.Format(Properties.Toolbar.reportSysError, errorCode, errorTitle, systemErrorDetails),
                Version = toolbarVersion
            };

            // The contact command is given the view model so it can work with the text the user
            // types into the form.
            reportVm.ContactSupportCommand = new ContactSupportCommand(reportVm);
            reportVm.ViewSupportInfoCommand = new ViewSupportInfoCommand();

            // The verbose log is written only when DetailedLog exists. FileMode.Create truncates
            // any earlier file, so recent_verbose.log holds only the entries returned now.
            // FileShare.ReadWrite lets other handles open the file while it is written.
            if (AddinModule.DetailedLog != null)
            {
                // Write out current log.
                using (var log = new FileStream(Path.Combine(AddinModule.LogPath, "recent_verbose.log"), FileMode.Create,
                    FileAccess.Write, FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new StreamWriter(log))
                    {
                        // Each entry from GetLogs becomes one line, in the order returned.
                        foreach (string sLog in AddinModule.DetailedLog.GetLogs())
                        {
                            sw.WriteLine(sLog);
                        }
                        sw.Close();
                    }
                }
            }

            ReportErrorForm form = new ReportErrorForm();
            WindowExtensions.ClosesForm(reportVm.ContactSupportCommand, form);
            form.SetOwnerToMainWindow();
            form.DataContext = reportVm;
            // ShowDialog returns bool?, so only an explicit true sends the report; false or null
            // closes the dialog with nothing sent and no further message.
            if (form.ShowDialog() == true)
            {
                // A failed send is only logged; the thank-you message below is shown whatever
                // SendReportToSupport returned.
                if (!SendReportToSupport(reportVm.SystemMessage, reportVm.ProblemDescription, reportVm.EmailAddress))
                {
                    logger.Info("There was a problem submitting the error report");
                }

                ToolbarMessage.ShowMessage(ToolbarCommon.ReportAnErrorThankYouBody, ToolbarCommon.ReportAnErrorTitle,EMail2MsgBoxType.selretecOK,null,null);
            }
        }



        /// <summary>
        /// Collects the identifiers that go with the report, logs the full report, then uses
        /// ProgressForm.Start to send a summary message and then one message per prepared log
        /// folder. All messages share sTxId, which is the literal text UTC followed by the current
        /// UTC date and time digits. The method returns false only when an exception reaches its
        /// catch block; the return statements inside the progress lambda leave only that lambda.
        /// </summary>
        private static bool SendReportToSupport(string sSystemMsg, string sUserMsg, string contactEmail)
        {
            // The wait cursor set here is reset in the finally block on both the success and the
            // exception paths.
            try
            {
                // Wait cursor
                Cursor.Current = Cursors.WaitCursor;

                // Add Transaction ID
                //  txID = UTC timestamp of format yyyyMMddhhmmss
                string sTxId = DateTime.UtcNow.ToString("UTCyyyyMMddhhmmss");


                // Get Contact Info
                string sPen = "no activations yet";
                // These placeholder values are sent unchanged when there is no default account
                // binding; sCPGuid comes from CConfig in both cases.
                string sCPGuid = CConfig.cpGUID;
                string sE2UK = "no activations";
                string sEmail = "no activations";


                // Add in diagnostic info of Toolbar settings
                string sDiagInfo = ToolbarDiagnostics.GenerateInitialSettingsText();

                // Get the default pen
                var defaultBinding = Implementation.Accounts.SecureAccountBinding.Default;
                if (defaultBinding != null)
                {
                    // The ?. leaves the service name empty when ServiceSettings is null. The
                    // portal GUID goes inside a span styled with white text, because the report
                    // body is HTML. With a binding present, sE2UK is sent as an empty string and
                    // sEmail becomes the portal user.
                    sPen = $"{defaultBinding.ServiceSettings?.ServiceName} <span style='color:white;'>[{defaultBinding.PortalGuid}]</span>";
                    sCPGuid = CConfig.cpGUID;
                    sE2UK = "";
                    sEmail = defaultBinding.PortalUser;
                }        

                // The whole report, including the diagnostic settings text, is logged at Info
                // level before anything is sent.
                logger.Info($"** Error Report called:\nCONTACT EMAIL: {contactEmail}\nSYSTEM MESSAGE:\n{sSystemMsg}\nUSER MESSAGE:\n{sUserMsg}\n\n*** Current Settings ***\n\n\n{sDiagInfo}");

                // All UI changes in this work are routed through uiAction, which hands the
                // progress model to each callback.
                ProgressForm.Start((isCancelled, uiAction) =>
                {
                    uiAction(model =>
                    {
                        model.PushMessage("Preparing log files.");
                        model.Progress = 0;
                    });

                    // First try to get the logs? Then send them?
                    List<string> logFolders;
                    // The log preparation gets the system and user messages joined by a paragraph
                    // tag. If preparation fails or yields no folders, a single report with a "no
                    // log files" note is sent, progress jumps to 1, and the lambda ends.
                    if (!CSupportServices.PrepareLogZipData(sSystemMsg + "<p>" + sUserMsg, out logFolders) || logFolders.Count == 0)
                    {
                        // There were no logs to send, so just send back the report.
                        CSupportServices.SendCPLogs(null, sPen, sCPGuid, sE2UK, sEmail, sTxId, $"{sSystemMsg}<p/>User Contact / Message:<br/>{contactEmail} / {sUserMsg}<p/>"+
                                                                                               $"<b>NOTE<b/>: There were no log files found in the system!");
                        uiAction(model =>
                        {
                            model.PushMessage("No log files found. Sending report.");
                            model.Progress = 1;
                        });

                        return;
                    }

                    uiAction(model =>
                    {
                        model.PushMessage("Log files prepared.");
                        model.Progress = 0.2;
                    });

                    // The summary tells the recipient how many messages follow; with 3 folders it
                    // reads "in the next 3 messages". If this send fails, the lambda stops before
                    // any log folder is sent and progress stays at 0.2.
                    if (!CSupportServices.SendCPLogs(null, sPen, sCPGuid, sE2UK, sEmail, sTxId, $"{sSystemMsg}<p/>User Contact / Message:<br/>{contactEmail} / {sUserMsg}<p/>" +
                                                                                  $"<b>NOTE<b/>: Log information is available and will arrive in the next {logFolders.Count} messages with transaction ID '{sTxId}'"))
                    {
                        return;
                    }

                    uiAction(model =>
                    {
                        model.PushMessage("Sent Report.");
                        model.Progress = 0.3;
                    });

                    int iCount = 1;
                    // After the summary, progress is 0.3 and the remaining 0.7 is split evenly
                    // across folders. With 4 folders each adds 0.175, giving 0.475, 0.65, 0.825
                    // and 1.0. The count cannot be zero here because the empty case returned
                    // above.
                    double progressPerFolder = 0.7 / logFolders.Count;
                    double progressSoFar = 0.3;
                    foreach (string folder in logFolders)
                    {
                        // iCount is 1-based, so the first folder is described as day 1 of the
                        // total.
                        string log500 = $"<b>{sTxId}<b/><br/><b>NOTE<b/>: Log file for day {iCount} out of {logFolders.Count}";
                        // A failed folder send stops the loop, so later folders are not sent and
                        // progress stays where it was.
                        if (!CSupportServices.SendCPLogs(folder, sPen, sCPGuid, sE2UK, sEmail, sTxId, log500))
                        {
                            return;
                        }

                        // progressSoFar is advanced inside the UI callback, so the shown value
                        // grows only as each update is applied to the model.
                        uiAction(model =>
                        {
                            model.PushMessage($"Sent log file for day {iCount} of {logFolders.Count}.");
                            progressSoFar += progressPerFolder;
                            model.Progress = progressSoFar;
                        });

                        ++iCount;
                    }
                });

                
                return true;
            }
            catch (Exception ex)
            {
                // Any exception is logged at Info level and turned into false, which the caller
                // only logs.
                logger.Info(ex);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }

    /// <summary>
    /// A class containing methods related to displaying messages to the user in a dialog.
    /// </summary>
    public static class ToolbarMessage
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Show the 'About' dialog.
        /// </summary>
        public static void ShowAbout()
        {
            // The About dialog closes through CloseCommand: its CloseRequested event is wired to a
            // handler that closes the form.
            CloseCommand close = new CloseCommand();

            AboutViewModel model = new AboutViewModel();
            Version version = COlState.toolbarVersion;
            model.Version = string.Format(Properties.Toolbar.frmAbout_lblVersionTemplate, version.ToString(4));

            object[] attrs = Assembly.GetAssembly(typeof(AddinModule)).GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            if (attrs != null && attrs.Any())
            {
                model.Copyright = ((AssemblyCopyrightAttribute)attrs[0]).Copyright;
            }
            model.CloseCommand = close;

            

            AboutForm form = new AboutForm();
            form.SetOwnerToActiveOutlookWindow();
            // The handler is attached before the modal ShowDialog call; without it the close
            // command would have no form to close.
            close.CloseRequested += BasicCommand.CreateCloseHandler(form);
            form.DataContext = model;
            form.ShowDialog();
        }

        /// <summary>
        /// Formats msg with msgArgs before showing it. A formatting exception, such as a
        /// placeholder index past the number of arguments, is logged and rethrown, so nothing is
        /// shown. No OK caption is passed on, so the page has no accept button.
        /// </summary>
        public static void ShowErrorMessage(this MessageContentPaneForm pane, string title, string msg,
            params object[] msgArgs)
        {
            var newMsg = msg;
            try
            {
                newMsg = string.Format(msg, msgArgs);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Formatting issue, probably too many arguments or not enough.");
                throw;
            }

            ShowErrorMessageOk(pane, title, newMsg, null, null);

        }

        /// <summary>
        /// The page is built and pushed through the add-in's runner on the UI thread. The accept
        /// button stays hidden unless okCaption is non-empty, in which case it runs okAction. The
        /// secondary and tertiary buttons are always hidden and the error header is always shown.
        /// </summary>
        public static void ShowErrorMessageOk(this MessageContentPaneForm pane, string title, string msg, string okCaption, Action okAction)
        {
            AddinModule.CurrentInstance.Runner.RunInUIThread(() =>
            {
                var dialog = new DialogPage();
                var vm = new DialogViewModel { Message = msg, Title = title };
                dialog.DataContext = vm;

                vm.AcceptVisibility = Visibility.Hidden;
                if (!string.IsNullOrEmpty(okCaption))
                {
                    vm.AcceptVisibility = Visibility.Visible;
                    vm.AcceptCaption = okCaption;
                    vm.AcceptCommand = new SimpleCommand(okAction);
                }
                vm.SecondaryVisibility = Visibility.Hidden;
                vm.TertiaryVisibility = Visibility.Hidden;
                vm.ErrorHeaderVisibility = Visibility.Visible;
                pane.Push(dialog, false);
            });
        }

        /// <summary>
        /// The formatted text is logged before it is shown. The result is OK once the dialog is
        /// shown, but ShowMessage returns Cancel when the UI is not ready or showing fails.
        /// </summary>
        public static DialogResult ShowOk(string msg, string title, params object[] msgArgs)
        {
            string msgFull = string.Format(msg, msgArgs);
            logger.Info($"Showing dialog with title: {title}\r\nbody: {msgFull}");
            return ShowMessage(msgFull, title, EMail2MsgBoxType.selretecOK, null, null);
        }

        /// <summary>
        /// Used *during* a progress dialog if you want to bring up a message.
        /// *DO NOT* use this otherwise!
        /// </summary>
        public static DialogResult ShowMessageDuringProgress(string sMsg, string sTitle, EMail2MsgBoxType e2MsgBoxType,
            string sLink, string sLinkText)
        {
            // Only for use while a progress dialog is up: the progress form is made the owner so
            // the message appears over it.
            var vm = new Message();
            vm.Body = sMsg;
            vm.Title = sTitle;
            ConfigureVm(e2MsgBoxType, vm);

            MessageForm form = new MessageForm();
            ProgressForm.SetAsOwner(form);
            form.DataContext = vm;
            return GetResult(e2MsgBoxType, form.ShowDialog(), form);

        }


        /// <summary>
        /// Same as the other ShowOk, but the message is pushed as a page into pageDialog and
        /// nothing is logged.
        /// </summary>
        public static DialogResult ShowOk(IContentViewPage pageDialog, string msg, string title, params object[] msgArgs)
        {
            string msgFull = string.Format(msg, msgArgs);
            return ShowMessage(pageDialog, msgFull, title, EMail2MsgBoxType.selretecOK, null, null);
        }


        public static DialogResult ShowMessage(
            IContentViewPage pageDialog,
            string sMsg,
            string sTitle,
            EMail2MsgBoxType e2MsgBoxType,
            string customConfirmText = null,
            string customAlternativeText = null,
            string customCancelText = null)
        {
            // The calling thread blocks on this event until the user picks a button on the pushed
            // page. There is no timeout, so the call returns only after SelectionMade fires.
            ManualResetEventSlim evt = new ManualResetEventSlim();
            Message vm = null;
            FrameworkElement page = null;
            // The view model and page are created inside pageDialog.Invoke, so page construction
            // happens wherever that page runs its work, not on the calling thread.
            pageDialog.Invoke(() =>
            {
                vm = new Message();
                page = new torvelia.Client.ToolbarUi.Dialogs.Pages.MessagePage();

                ((torvelia.Client.ToolbarUi.Dialogs.Pages.MessagePage)page).SelectionMade += (s, e) =>
                {
                    // The event is released first and then the page is popped, so the waiting
                    // caller reads the view model once a selection exists.
                    evt.Set();
                    pageDialog.Pop(ref page);
                };

                vm.Body = sMsg;
                vm.Title = sTitle;

                

                ConfigureVm(e2MsgBoxType, vm);

                // Custom texts replace the captions set by ConfigureVm only when they are
                // non-null; an empty string does replace them.
                vm.ConfirmButtonText = customConfirmText ?? vm.ConfirmButtonText;
                vm.AlternateButtonText = customAlternativeText ?? vm.AlternateButtonText;
                vm.CancelButtonText = customCancelText ?? vm.CancelButtonText;

                page.DataContext = vm;
                pageDialog.Push(page, true);

            });

            evt.Wait();
            // Uses the view model overload, which reads IsConfirmed and IsAlternate set by the
            // page.
            return GetResult(e2MsgBoxType, vm);
        }

        public static DialogResult ShowMessage(string sMsg, string sTitle, EMail2MsgBoxType e2MsgBoxType,
            string sLink = null, string sLinkText = null)
        {
            // Cancel is the result unless a dialog is actually shown: it stays Cancel when
            // AddinModule.IsUiReady is false or an InvalidOperationException is caught.
            DialogResult result = DialogResult.Cancel;
            ProgressForm.HideAndRun(() =>
            {
                Action show = () =>
                {
                    try
                    {
                        Message vm = new Message();
                        vm.Body = sMsg;
                        vm.Title = sTitle;

                        // With the UI not ready, nothing is shown and nothing is logged.
                        if (AddinModule.IsUiReady)
                        {

                            MessageForm form = new MessageForm();
                            form.SetOwnerToActiveOutlookWindow();
                            form.DataContext = vm;

                            // In this path ConfigureVm runs after DataContext is set, so the form
                            // sees the captions change on the bound view model.
                            ConfigureVm(e2MsgBoxType, vm);
                            result = GetResult(e2MsgBoxType, form.ShowDialog(), form);
                        }
                    }
                    catch (InvalidOperationException iox)
                    {
                        logger.Warn(iox, "Can't show message due to error. Title/Message is: {0}/{1}", sTitle, sMsg);
                    }
                };

                // Since this is synchronous
                if (AddinModule.CurrentInstance != null)
                {
                    // RunAndWait keeps this method synchronous, so result is assigned before it is
                    // returned. Without an add-in instance, show runs directly on the current
                    // thread.
                    AddinModule.CurrentInstance.Runner.RunAndWait(show);
                }
                else
                {
                    show();
                }
            });

            return result;

        }

        /// <summary>
        /// Maps the form's ShowDialog result. For most types only an explicit true gives OK, and
        /// false or null gives Cancel; selretecOK always gives OK, even if the form was closed some
        /// other way. For selretecDefaultSelretecConfirmation a non-true result gives Cancel, and
        /// true gives Ignore when the alternate button was pressed, otherwise Yes. selretecYesNo
        /// gives Yes or No, and any type not listed gives Abort.
        /// </summary>
        private static DialogResult GetResult(EMail2MsgBoxType e2MsgBoxType, bool? confirmed, MessageForm form)
        {
            switch (e2MsgBoxType)
            {
                case EMail2MsgBoxType.selretecOKCancel:
                    return confirmed == true ? DialogResult.OK : DialogResult.Cancel;
                case EMail2MsgBoxType.selretecOK:
                    return DialogResult.OK;
                case EMail2MsgBoxType.selretecSendCancel:
                    return confirmed == true ? DialogResult.OK : DialogResult.Cancel;
                case EMail2MsgBoxType.selretecAllowIMAPCancel:
                    return confirmed == true ? DialogResult.OK : DialogResult.Cancel;
                case EMail2MsgBoxType.selretecContactSupportCancel:
                    return confirmed == true ? DialogResult.OK : DialogResult.Cancel;
                case EMail2MsgBoxType.selretecContactPenAdminCancel:
                    return confirmed == true ? DialogResult.OK : DialogResult.Cancel;
                case EMail2MsgBoxType.selretecDefaultSelretecConfirmation:
                    return (confirmed != true) ? DialogResult.Cancel : (form.AlternatePressed ? DialogResult.Ignore : DialogResult.Yes);
                case EMail2MsgBoxType.selretecDefaultSelretecAlways:
                    return confirmed == true ? DialogResult.OK : DialogResult.Cancel;
                case EMail2MsgBoxType.selretecYesNo:
                    return confirmed == true ? DialogResult.Yes : DialogResult.No;
                default:
                    return DialogResult.Abort;
            }
        }

        /// <summary>
        /// Maps the page's view model state. For selretecDefaultSelretecConfirmation a confirmed
        /// choice gives OK here rather than Yes, and an unconfirmed one gives Ignore when
        /// IsAlternate is set, otherwise Cancel. The same choice can therefore yield different
        /// values from the form path and the page path. Types not listed give Abort.
        /// </summary>
        private static DialogResult GetResult(EMail2MsgBoxType e2MsgBoxType, Message msg)
        {
            switch (e2MsgBoxType)
            {
                case EMail2MsgBoxType.selretecOKCancel:
                    return msg.IsConfirmed ? DialogResult.OK : DialogResult.Cancel;
                case EMail2MsgBoxType.selretecOK:
                    return DialogResult.OK;
                case EMail2MsgBoxType.selretecSendCancel:
                    return msg.IsConfirmed ? DialogResult.OK : DialogResult.Cancel;
                case EMail2MsgBoxType.selretecAllowIMAPCancel:
                    return msg.IsConfirmed ? DialogResult.OK : DialogResult.Cancel;
                case EMail2MsgBoxType.selretecContactSupportCancel:
                    return msg.IsConfirmed ? DialogResult.OK : DialogResult.Cancel;
                case EMail2MsgBoxType.selretecContactPenAdminCancel:
                    return msg.IsConfirmed ? DialogResult.OK : DialogResult.Cancel;
                case EMail2MsgBoxType.selretecDefaultSelretecConfirmation:
                    return (!msg.IsConfirmed) ? (msg.IsAlternate ? DialogResult.Ignore : DialogResult.Cancel) : DialogResult.OK;
                case EMail2MsgBoxType.selretecDefaultSelretecAlways:
                    return msg.IsConfirmed ? DialogResult.OK : DialogResult.Cancel;
                case EMail2MsgBoxType.selretecYesNo:
                    return msg.IsConfirmed ? DialogResult.Yes : DialogResult.No;
                default:
                    return DialogResult.Abort;
            }
        }

        /// <summary>
        /// Resets the cancel button to visible with the standard caption and stamps the executing
        /// assembly's four-part version, then sets captions per box type. Only selretecOK hides the
        /// cancel button, and only the confirmation type shows the alternate button. It returns
        /// true for a type not listed, in which case the confirm caption is left as the view model
        /// already has it.
        /// </summary>
        private static bool ConfigureVm(EMail2MsgBoxType e2MsgBoxType, Message vm)
        {
            bool custom = false;
            vm.IsCancelVisible = true;
            vm.CancelButtonText = Properties.Toolbar.btnCancel;
            Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            vm.Version = string.Format(Properties.Toolbar.frmAbout_lblVersionTemplate, version.ToString(4));

            switch (e2MsgBoxType)
            {
                case EMail2MsgBoxType.selretecOKCancel:
                    vm.ConfirmButtonText = Properties.Toolbar.btnOK;
                    break;
                case EMail2MsgBoxType.selretecOK:
                    vm.IsCancelVisible = false;
                    vm.ConfirmButtonText = Properties.Toolbar.btnOK;
                    break;
                case EMail2MsgBoxType.selretecSendCancel:
                    vm.ConfirmButtonText = Properties.Toolbar.btnSendAnyway;
                    break;
                case EMail2MsgBoxType.selretecAllowIMAPCancel:
                    vm.ConfirmButtonText = Properties.Toolbar.btnIMAP;
                    break;
                case EMail2MsgBoxType.selretecContactSupportCancel:
                    vm.ConfirmButtonText = Properties.Toolbar.btnContactSupport;
                    break;
                case EMail2MsgBoxType.selretecContactPenAdminCancel:
                    vm.ConfirmButtonText = Properties.Toolbar.btnContactAdmin;
                    break;
                case EMail2MsgBoxType.selretecDefaultSelretecConfirmation:
                    // The confirmation type offers two confirming choices plus cancel; GetResult
                    // tells them apart through the alternate flag.
                    vm.ConfirmButtonText = ToolbarCommon.DefaultSecureSendSecure;
                    vm.AlternateButtonText = ToolbarCommon.DefaultSecureSendBasic;
                    vm.IsAlternateVisible = true;
                    break;
                case EMail2MsgBoxType.selretecDefaultSelretecAlways:
                    vm.IsCancelVisible = true;
                    vm.ConfirmButtonText = ToolbarCommon.DefaultSecureSendSecure;
                    break;
                case EMail2MsgBoxType.selretecYesNo:
                    vm.ConfirmButtonText = Properties.Toolbar.btnYes;
                    // The yes/no type reuses the cancel button as the No button, so closing
                    // through it maps to No rather than Cancel.
                    vm.CancelButtonText = Properties.Toolbar.btnNo;
                    break;
                default:
                    custom = true;
                    break;
            }

            return custom;
        }

    }
}

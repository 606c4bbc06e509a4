/*
 * Decides whether the add-in's toolbar version is behind the version the service requires or
 * offers, and if so shows a dialog in the message's content pane and can start a ClickOnce or MSI
 * update. The async CheckForUpdates calls CheckIfUpdatesNeeded, which uses cached or freshly
 * fetched service settings and CompareVersions to choose None, Require or Suggest. RunUpdates then
 * pushes a dialog page and waits for either the user's answer or cancellation of the message
 * token. The dialog's accept command calls the synchronous CheckForUpdates, which branches on
 * deployment kind and uses COlState.updateNotificationInProgress to block reentry. The binding's
 * LastUpdatePrompt is stamped and saved after most answers, which suppresses the prompt for the
 * next day.
 */
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Panes;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Properties;
using NLog;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Extensions;
using ZendaVo.Messaging.API.ServiceModel.Services;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.ViewModels;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.Views.ContentViews.Pages;
using galvadex.Client.COMAddin.OL.Legacy;

namespace galvadex.Client.COMAddin.OL.Implementation.Update
{
    public static class UpdateCheck
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// True once the calendar day has moved past the last prompt. A prompt at 15:00 yesterday
        /// gives true at 00:01 today, because today's midnight is later; a prompt at 09:00 today
        /// gives false. A null LastUpdatePrompt maps to MinValue, so a binding that was never
        /// prompted always needs a prompt.
        /// </summary>
        public static bool PromptRequired(SecureAccountBinding binding)
        {
            return DateTime.Today > (binding.LastUpdatePrompt ?? DateTime.MinValue);
        }

        /// <summary>
        /// Returns -1, 0 or 1 by comparing dot-separated integer segments from left to right. For
        /// example, "1.2.10" against "1.3.0" gives 1 = 1, then 2 &lt; 3, so the result is -1. It
        /// also returns 0 when either string is null or empty, when the segment counts differ, or
        /// when a segment is not an integer. Callers act only on a negative result, so every one of
        /// these cases suppresses an update.
        /// </summary>
        private static int CompareVersions(string v1, string v2)
        {
            if (string.IsNullOrEmpty(v2) || string.IsNullOrEmpty(v1))
            {
                return 0;
            }
            try
            {
                // int.Parse throws on a non-numeric or empty segment, such as "1.2-beta" or
                // "1..2". The catch below handles it and the result is 0.
                var v1Parts = v1.Split('.').Select((string v) => int.Parse(v)).ToArray();
                var v2Parts = v2.Split('.').Select((string v) => int.Parse(v)).ToArray();
                // "1.2" against "1.2.0" has a different segment count, so it skips the loop and
                // falls through to the final return of 0.
                if (v1Parts.Length == v2Parts.Length)
                {
                    for (int i = 0; i < v1Parts.Length; i++)
                    {
                        if (v1Parts[i] < v2Parts[i])
                        {
                            return -1;
                        }
                        if (v1Parts[i] > v2Parts[i])
                        {
                            return 1;
                        }
                    }
                    return 0;
                }

            }
            catch(Exception e)
            {
                logger.Warn(e, "Can't parse version.");
            }
            return 0;
        }




        /// <summary>
        /// Returns true when no update is needed. Otherwise it returns RunUpdates' answer, which is
        /// false when no pane was found, the message was cancelled, or a required update did not go
        /// ahead. The token is used only for the service request; the dialog waits on
        /// message.Token.
        /// </summary>
        public static async Task<bool> CheckForUpdates(SecureMessageViewModel message, SecureAccountBinding binding, ZendaVoClient client, CancellationToken token)
        {
            var result = await CheckIfUpdatesNeeded(binding, client, token);
            switch (result.Action)
            {
                case UpdateAction.None:
                    return true;
                default:
                    return await RunUpdates(message, result);
            }
        }


        /// <summary>
        /// The rules are checked in this order: a prompt within the last 24 hours gives None; a
        /// newer required version gives Require; a newer current version gives Suggest. bMsi is the
        /// ClickTwice flag, and it is carried along so the dialog can choose its wording.
        /// </summary>
        private static async Task<UpdateCheckInfo> CheckIfUpdatesNeeded(SecureAccountBinding binding, ZendaVoClient client, CancellationToken token)
        {
            logger.Info("Checking if updates are needed.");

            string serviceToolbarVer, currentToolbarVer;
            serviceToolbarVer = currentToolbarVer = null;
            var ourToolbarVer = COlState.toolbarVersionStr;
            var lastPrompt = binding.LastUpdatePrompt;
            bool bMsi = COlState.isClickTwiceDeployed;
            if(lastPrompt != null)
            {
                // This is a rolling 24-hour window, unlike PromptRequired's calendar-day test. A
                // prompt at 15:00 yesterday, checked at 10:00 today, is 19 hours old, so the
                // result is None.
                if(DateTime.Now.Subtract(lastPrompt.Value) < TimeSpan.FromDays(1))
                {
                    return new UpdateCheckInfo(UpdateAction.None, "", bMsi);
                }
            }
            var serviceSettings = binding.ServiceSettings;
            if(serviceSettings != null)
            {
                currentToolbarVer = serviceSettings.CurrentToolbarVersion;
                serviceToolbarVer = serviceSettings.RequiredToolbarVersion;
            }
            // The fetch happens only when the cached settings lack a current version. When it
            // does, the required version is also replaced by the response value, which is null if
            // the response or its body is missing.
            if(currentToolbarVer == null)
            {
                try
                {
                    var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);
                    // The caller's client is reused when one is given; otherwise a client is taken
                    // from the session bound to this account.
                    client = client ?? await session.GetClient(true, false);
                    var serviceSettingResp = await client.ExecuteTaskAsync(new GetServiceSettings(), RestSharp.Method.GET, token);

                    currentToolbarVer = serviceSettingResp?.Response?.CurrentToolbarVersion;
                    serviceToolbarVer = serviceSettingResp?.Response?.RequiredToolbarVersion;
                }
                catch(Exception ex)
                {
                    // Any failure in the session lookup, client creation or request is logged and
                    // reported as None, so the caller goes on as if the toolbar were up to date.
                    logger.Info(ex, "Can't check for updates right now due to error.");
                    return new UpdateCheckInfo(UpdateAction.None, "", bMsi);
                }

            }

            if(!string.IsNullOrEmpty(serviceToolbarVer))
            {
                // For example, ours "5.1.0" against required "5.2.0" gives -1, so the result is
                // Require with version "5.2.0". This happens for every deployment kind.
                if(CompareVersions(ourToolbarVer, serviceToolbarVer) < 0)
                {
                    return new UpdateCheckInfo(UpdateAction.Require, serviceToolbarVer, bMsi);
                }
            }

            // A ClickTwice deployment never receives Suggest; only a required version can prompt
            // it.
            if(!bMsi && !string.IsNullOrEmpty(currentToolbarVer))
            {
                if (CompareVersions(ourToolbarVer, currentToolbarVer) < 0)
                {
                    return new UpdateCheckInfo(UpdateAction.Suggest, currentToolbarVer, bMsi);
                }
            }
            return new UpdateCheckInfo(UpdateAction.None, "", bMsi);

        }


        /// <summary>
        /// Every pane and view-model change is marshalled through Runner.Run. The message is set to
        /// Busy while the dialog is up, and its earlier state is restored only when the user
        /// confirmed and the token was not cancelled. A failed or cancelled flow leaves the message
        /// Busy.
        /// </summary>
        private static async Task<bool> RunUpdates(SecureMessageViewModel message, UpdateCheckInfo uci)
        {
            MessageContentPaneForm contentPane = null;
            PelleMexState initialState = PelleMexState.Neutral;
            FrameworkElement page = null;
            // Completed by the dialog commands with the user's outcome; the wait below races it
            // against the message token.
            var confirmEvt = new TaskCompletionSource<bool>();
            await AddinModule.CurrentInstance.Runner.Run(() => {
                initialState = message.State;
                message.State = PelleMexState.Busy;
                contentPane = MessageContentPaneForm.ActiveContentPane();
            });
            // When no pane is active, it falls back to the pane that shows this particular
            // message.
            if (contentPane == null)
            {
                await AddinModule.CurrentInstance.Runner.Run(() => {
                    contentPane = MessageContentPaneForm.FindContentPane(message);
                });
            }
            if (contentPane != null)
            {
                await AddinModule.CurrentInstance.Runner.Run(() => {

                    var dvm = new DialogViewModel();
                    var res = MelraRiaResources.Instance;
                    page = new DialogPage();
                    page.DataContext = dvm;
                    // The page is pushed before its text is filled in. The view-model values set
                    // below reach the page through its DataContext.
                    contentPane.Push(page, false);
                    try
                    {
                        if (uci.Action == UpdateAction.Require)
                        {
                            // For a ClickTwice required update, neither button is visible and no
                            // command completes confirmEvt. The wait below therefore ends only
                            // when message.Token is cancelled.
                            if (uci.IsMsi)
                            {
                                dvm.Title = res["CheckForUpdates.RequiredUpdateMsi.Title"];
                                dvm.Message = string.Format(res["*CheckForUpdates.RequiredUpdateMsi.Body"], uci.UpdateVersion);
                                dvm.AcceptVisibility = Visibility.Collapsed;
                            }
                            else
                            {
                                dvm.Title = res["CheckForUpdates.RequiredUpdate.Title"];
                                dvm.Message = string.Format(res["*CheckForUpdates.RequiredUpdate.Body"], uci.UpdateVersion);
                                dvm.AcceptVisibility = Visibility.Visible;
                                dvm.AcceptCaption = res["CheckForUpdates.RequiredUpdate.Confirm"];
                                dvm.IsAcceptDefault = true;
                                // Accepting forces the ClickOnce check with warnings shown. On
                                // true, LastUpdatePrompt is stamped and saved before the wait is
                                // released. On false, the mandatory-denied notice is shown and the
                                // flow completes with false.
                                dvm.AcceptCommand = new SimpleCommand(() =>
                                {
                                    // The synchronous overload also returns true when nothing is
                                    // published or the add-in is already current. It returns false
                                    // when the add-in is not ClickOnce deployed or a check is
                                    // already running.
                                    if (CheckForUpdates(true, true))
                                    {
                                        ((SecureAccountBinding)message.Binding).LastUpdatePrompt = DateTime.Now;
                                        SecureAccountBinding.Save();
                                        // if this fails an exception is thrown, binding.LastUpdatePrompt is important so we save ASAP.
                                        confirmEvt.SetResult(true);
                                    }
                                    else
                                    {
                                        ShowRequiredDenied(contentPane, message.Token);
                                        confirmEvt.SetResult(false);
                                    }
                                });
                            }
                            dvm.SecondaryVisibility = Visibility.Collapsed;
                        }
                        else if (uci.Action == UpdateAction.Suggest)
                        {
                            dvm.Title = res["CheckForUpdates.SuggestedUpdate.Title"];
                            dvm.Message = string.Format(res["*CheckForUpdates.SuggestedUpdate.Body"], uci.UpdateVersion);
                            dvm.AcceptVisibility = Visibility.Visible;
                            dvm.AcceptCaption = res["CheckForUpdates.SuggestedUpdate.Confirm"];
                            dvm.IsAcceptDefault = true;
                            dvm.SecondaryVisibility = Visibility.Visible;
                            dvm.SecondaryCaption = res["CheckForUpdates.SuggestedUpdate.Deny"];
                            dvm.AcceptCommand = new SimpleCommand(() => {
                                // The return value is ignored, so accepting a suggestion always
                                // counts as confirmed, whatever happened to the update.
                                CheckForUpdates(false, true);
                                ((SecureAccountBinding)message.Binding).LastUpdatePrompt = DateTime.Now;
                                SecureAccountBinding.Save();
                                // if this fails an exception is thrown, binding.LastUpdatePrompt is important so we save ASAP.
                                confirmEvt.SetResult(true);
                            });

                            // Declining a suggestion shows a notice and still stamps
                            // LastUpdatePrompt, so the suggestion is not repeated for a day. It
                            // completes with true, so the caller carries on normally.
                            dvm.SecondaryCommand = new SimpleCommand(() => {
                                ShowSuggestedDenied(contentPane, message.Token);
                                ((SecureAccountBinding)message.Binding).LastUpdatePrompt = DateTime.Now;
                                SecureAccountBinding.Save();
                                // if this fails an exception is thrown, binding.LastUpdatePrompt is important so we save ASAP.
                                confirmEvt.SetResult(true);
                            });
                        }
                    }
                    catch(OperationCanceledException)
                    {
                        // Removes the page that was just pushed before the cancellation
                        // propagates, so it is not left on the pane.
                        contentPane.Pop(ref page);
                        throw;
                    }
                });
                // Ends on whichever comes first, the user's answer or cancellation of the message.
                await Task.WhenAny(confirmEvt.Task, message.Token.AsTask());
                await AddinModule.CurrentInstance.Runner.Run(() => {
                    contentPane.Pop(ref page);
                    // The short-circuit matters: when the token was cancelled, confirmEvt may
                    // never have completed, and reading Result would block.
                    if (!message.Token.IsCancellationRequested && confirmEvt.Task.Result)
                    {
                        message.State = initialState;
                    }
                });
                // Cancellation wins even when the user had already answered.
                if (message.Token.IsCancellationRequested)
                {
                    return false;
                }

                return confirmEvt.Task.Result;
            }
            return false;
        }




        /// <summary>
        /// An informational notice after a suggestion is declined; its only button closes the
        /// dialog through closeAction.
        /// </summary>
        private static void ShowSuggestedDenied(MessageContentPaneForm contentPane, CancellationToken token)
        {
            contentPane.ShowDialog((dvm, closeAction) =>
            {
                var res = MelraRiaResources.Instance;
                dvm.Title = res["CheckForUpdates.UpdateDenied.Title"];
                dvm.Message = res["*CheckForUpdates.UpdateDenied.Body"];
                dvm.AcceptVisibility = Visibility.Visible;
                dvm.AcceptCaption = res["CheckForUpdates.UpdateDenied.Confirm"];
                dvm.AcceptCommand = new SimpleCommand(closeAction);


            }, token);
        }


        /// <summary>
        /// Shown after a required update did not go ahead. The accept button is collapsed and
        /// closeAction is never used.
        /// </summary>
        private static void ShowRequiredDenied(MessageContentPaneForm contentPane, CancellationToken token)
        {
            contentPane.ShowDialog((dvm, closeAction) => {
                var res = MelraRiaResources.Instance;
                dvm.Title = res["CheckForUpdates.MandatoryUpdateDenied.Title"];
                dvm.Message = res["*CheckForUpdates.MandatoryUpdateDenied.Body"];
                dvm.AcceptVisibility = Visibility.Collapsed;
            }, token);
        }



        /// <summary>
        /// Checks for new updates for ClickOnce plugins and launches ClickOnce update if they exist
        /// </summary>
        public static bool CheckForUpdates( bool bForceMandatoryUpdate, bool bDisplayWarningOnErr )
        {
            // First check if this is an MSI install and handle these new-style updates if true
            if (COlState.isClickTwiceDeployed)
            {
                // Returns true for every ClickTwice outcome, whether there was no update, updates
                // were disabled, or the user said No.
                CheckForMsiUpdates(bDisplayWarningOnErr);
                return true;
            }
            else if (!COlState.isClickOnceDeployed)
            {           // Checking for updates only makes sense in click once deployment
                // A deployment that is neither ClickTwice nor ClickOnce cannot update itself from
                // here, so it returns false.
                logger.Info("CheckForUpdates :: Called but plug-in deployed using MSI");
                return false;
            }

            // Next check for update notification already in progress and do nothing if already in progress
            //----------------------------------------------------------------------------------------------
            if (COlState.updateNotificationInProgress)
            {
                // A second call made while a check is running returns false at once and has no
                // effect.
                logger.Info("CheckForUpdates :: Already checking for updates. Do not enter here again");
                return false;
            }
            else
            {
                // The flag is cleared in the finally block on every exit path.
                COlState.updateNotificationInProgress = true;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                bool newVersionIsPublished = false;
                var m_oManifestInfo = new ManifestInfo().CheckForUpdates();
                // No published version means the manifest could not be read. It returns true and
                // shows a "not available" message only when warnings are requested.
                if (m_oManifestInfo.PublishedVersion == null)
                {
                    if (bDisplayWarningOnErr)
                    {
                        COlUtils.Show(Properties.Toolbar.uiHandlerE2CasNotAvailErr);
                    };
                    COlState.updateNotificationInProgress = false;
                    logger.Info("No published versions.");
                    return true;
                }

                newVersionIsPublished = m_oManifestInfo.IsNewVersionPublished;

                if (!newVersionIsPublished)
                {
                    logger.Info("Add-in is up to date.");
                    if (bDisplayWarningOnErr)
                    {
                        COlUtils.Show(Properties.Toolbar.uiHandlerNoUpdatesAvail, Properties.Toolbar.uiHandlerNoUpdatesAvailTitle);
                    }
                    COlState.updateNotificationInProgress = false;
                    logger.Info("No updates available.");
                    return true;
                }
                var publishedVer = m_oManifestInfo.PublishedVersion;
                logger.Info("New version available: " + publishedVer);

                // The ClickOnce update runs on the thread pool without being awaited. This method
                // returns true before the update finishes, and update errors are only logged.
                Task.Run(() =>
                {
                    try
                    {
                        logger.Info("Starting ClickOnce update.");
                        DoClickOnceUpdate();
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex);
                    }
                });

                return newVersionIsPublished;
            }
            finally
            {
                // Resets the cursor and clears the flag on every exit, including the early returns
                // that already cleared it.
                Cursor.Current = Cursors.Default;
                COlState.updateNotificationInProgress = false;
            }
        }

        #region Misc
        //----------------------------------------------------------------------------
        // Private helpers
        //----------------------------------------------------------------------------
        static private void DoClickOnceUpdate()
        {
            COlState.adxModule.CheckForUpdates();
        }

        static private void CheckForMsiUpdates( bool displayWarningOnErr )
        {
            // A ClickTwice install that is not network deployed returns silently, even when
            // warnings are requested.
            if (!COlState.adxModule.IsMSINetworkDeployed())
            {
                return;
            }

            // If automatic updates are disabled, do nothing
            if (!COlState.adxModule.IsMSIAutoUpdateEnabled())
            {
                if (displayWarningOnErr)
                {
                    COlUtils.Show(Properties.Toolbar.uiHandlerNoUpdatesAvail, Properties.Toolbar.uiHandlerNoUpdatesAvailTitle);
                }
                return;
            }

            // Check for updates
            string updatesUrl = COlState.adxModule.CheckForMSIUpdates();
            // An empty URL means no update is available.
            if (string.IsNullOrEmpty(updatesUrl))
            {
                if (displayWarningOnErr)
                {
                    COlUtils.Show(Properties.Toolbar.uiHandlerNoUpdatesAvail, Properties.Toolbar.uiHandlerNoUpdatesAvailTitle);
                }
                return;
            }

            // Prompt for updates
            DialogResult dlgResult = COlUtils.Show("A new version of the add-in was detected. Would you like to install the update?",
                    Properties.Toolbar.uiHandlerUpdatesAvailTitle, EMail2MsgBoxType.selretecYesNo);
            // Only a Yes answer launches the installer from the URL that was detected.
            if (dlgResult == DialogResult.Yes)
            {
                // Launch updates
                COlState.adxModule.LaunchMSIUpdates(updatesUrl);
            }
        }


        #endregion

    }

    /// <summary>
    /// Immutable result of CheckIfUpdatesNeeded. UpdateVersion is the target version for Require
    /// and Suggest, and an empty string for None.
    /// </summary>
    public class UpdateCheckInfo
    {
        public UpdateAction Action { get; private set; }
        public string UpdateVersion { get; private set; }
        public bool IsMsi { get; private set; }
        public UpdateCheckInfo(UpdateAction action, string updateVersion, bool isMsi )
        {
            Action = action;
            UpdateVersion = updateVersion;
            IsMsi = isMsi;
        }
    }
}

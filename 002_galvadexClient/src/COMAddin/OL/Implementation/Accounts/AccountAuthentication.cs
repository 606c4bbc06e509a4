/*
 * Handles login and re-login for secure-message accounts, both silently and through a web-based
 * auth-ui page. The two setup methods replace a client's BeforeExecute and ExecuteError handlers.
 * They share an AsyncGate, so that while one re-authentication runs, every other request from that
 * client waits. AuthenticateUser runs the auth-ui inside a content pane, and ShowAuthUiInDialog
 * reuses it by passing its own dialog as the pane. AuthenticateInDialog and UnblockUser drive a
 * standalone login window instead. A completed login fills a SecureAccountBinding with the
 * returned tokens, adds it, and makes it the default automatically when it is the only account;
 * otherwise the user is asked. UI work is marshalled through AddinModule.CurrentInstance.Runner,
 * and TaskCompletionSource objects turn page and button events into awaitable results.
 */
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Dialogs.WPF;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.Utilities;
using torvelia.Client.ToolbarUi.ViewModels;
using torvelia.Client.ToolbarUi.Views.ContentViews.Pages;
using galvadex.client.OL.OutlookToolbar;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.Implementation.Async;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.Panes;
using galvadex.Client.COMAddin.OL.Properties;
using galvadex.Client.COMAddin.OL.Views;
using Newtonsoft.Json;
using NLog;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Extensions;
using MelraRia.ClientLib.Utilities;
using ZendaVo.API.ServiceModel;
using ZendaVo.API.ServiceModel.Enumerations;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ZendaVo.Messaging.API.ServiceModel.Services;
using ServiceStack;
using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using RestSharp;

namespace galvadex.Client.COMAddin.OL.Implementation.Accounts
{
    /// <summary>
    /// Holds no state apart from the logger, so each setup call gets its own gate, captured by the
    /// handlers it installs on that client.
    /// </summary>
    public static class AccountAuthentication
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Installs handlers that never show UI. On an expired session, the client first tries a
        /// silent ReAuthenticate with the stored auth token; failing that, it asks for cached data.
        /// Assigning the handlers replaces any BeforeExecute or ExecuteError handler set earlier on
        /// the same client.
        /// </summary>
        public static void SetupAutoAuthenticationOnly(
            ZendaVoClient client,
            CancellationToken token)
        {
            // Shared by the two lambdas below: ExecuteError enters the gate to re-authenticate,
            // and BeforeExecute waits on it, so requests issued meanwhile start only after the
            // re-authentication ends.
            var gate = new AsyncGate();

            client.BeforeExecute =
                async (sender,
                    args) =>
                {
                    // Cancelling token ends the wait with an exception before the request is sent.
                    await gate.Wait(token);
                };

            client.ExecuteError =
                async (sender,
                    args) =>
                {
                    // Only SessionExpired and error code 800 lead to re-authentication; any other
                    // error ends with no retry.
                    if (args.ErrorCode == ToolbarErrorCodes.SessionExpired ||
                        args.ErrorCode == 800)
                    {
                        // A request that failed with an older session token than the account now
                        // holds was sent before another re-authentication finished. Retrying is
                        // enough in that case. For example, a request sent with token A fails
                        // after a re-authentication has stored token B, so it is retried with B
                        // and no new login starts.
                        if (args.SessionToken != client.Account.SessionToken)
                        {
                            args.RetryImmediately = true;
                        }
                        else
                        {
                            // OperationCanceledException is logged and rethrown, while any other
                            // exception is logged and swallowed; in both cases the request is not
                            // retried.
                            try
                            {
                                // Enter runs the lambda while holding the gate. Its result is
                                // assigned after the lambda finishes, so it overrides the
                                // RetryImmediately values the lambda sets; UseCacheOnly is not
                                // touched by this assignment.
                                args.RetryImmediately =
                                   await
                                       gate.Enter(async () =>
                                       {
                                           // Without a stored auth token no silent login is
                                           // possible, and this handler never falls back to the
                                           // auth-ui, so the request is pointed at the cache.
                                           if (client.Account?.AuthToken == null)
                                           {
                                               logger.Info(
                                                   "Can't reauthenticate. Not using auth-ui, not a UI context. Use cache instead.");

                                               args.RetryImmediately = true;
                                               args.UseCacheOnly = true;

                                               return false;
                                           }

                                           logger.Info("AuthToken is not null so we'll try ReAuthenticate.");

                                           // ReAuthenticate uses the account's auth token to
                                           // obtain a new session; true means the client now holds
                                           // a fresh session token for the retry.
                                           if (await client.ReAuthenticate(token))
                                           {
                                               logger.Info("ReAuthenticated.");
                                               return true;
                                           }
                                           else
                                           {
                                               logger.Info("Could not ReAuthenticate.");
                                               logger.Info("Can't reauthenticate. Not using auth-ui, not a UI context. Use cache instead.");

                                               args.RetryImmediately = true;
                                               args.UseCacheOnly = true;

                                               return false;
                                           }
                                       }, token);
                            }
                            catch (OperationCanceledException)
                            {
                                // This results in the request returning a -1 result, and then we send back the
                                // cached result... even though we don't intend to re-use it.
                                logger.Info("Auto ReAuth cancelled by user.");
                                // Clearing the retry flag before rethrowing keeps the cancelled
                                // request from being sent again as the exception propagates.
                                args.RetryImmediately = false;
                                throw;
                            }
                            catch (Exception e)
                            {
                                // Any other failure is logged and absorbed, so the handler
                                // completes normally and the original error stands with no retry.
                                logger.Error(e, "Auto ReAuth interrupted by error.");
                                args.RetryImmediately = false;
                            }
                        }
                    }
                    else
                    {
                        args.RetryImmediately = false;
                    }
                };
        }

        /// <summary>
        /// Works like SetupAutoAuthenticationOnly, with two differences. It also reacts to
        /// BindingBlocked, and when silent re-authentication is not possible or fails, it opens the
        /// interactive auth-ui for the message's account. BeforeExecute waits with the message's
        /// token, while the re-authentication itself uses token.
        /// </summary>
        public static void SetupAutoAuthenticationUi(
            SecureMessageViewModel message,
            ZendaVoClient client,
            CancellationToken token)
        {
            // One gate per message client. While the interactive login is open, every other
            // request from this client waits in BeforeExecute until the login ends.
            var gate = new AsyncGate();

            client.BeforeExecute =
                async (sender,
                    args) =>
                {
                    await gate.Wait(message.Token);
                };

            client.ExecuteError =
                async (sender,
                    args) =>
                {
                    // BindingBlocked joins the expired-session codes here, because a blocked
                    // binding can only be cleared through the auth-ui.
                    if (args.ErrorCode == ToolbarErrorCodes.SessionExpired ||
                        args.ErrorCode == 800 ||
                        args.ErrorCode == ToolbarErrorCodes.BindingBlocked)
                    {
                        // A session token that has already changed means another re-authentication
                        // finished after this request was sent, so a retry with the current token
                        // is enough.
                        if (args.SessionToken != client.Account.SessionToken)
                        {
                            args.RetryImmediately = true;
                        }
                        else
                        {
                            try
                            {
                                args.RetryImmediately =
                                    await
                                        gate.Enter(async () =>
                                        {
                                            // A silent attempt comes first when an auth token is
                                            // stored. Without one, the code goes straight to the
                                            // auth-ui below.
                                            if (client.Account?.AuthToken != null)
                                            {
                                                logger.Info("AuthToken is not null so we'll try ReAuthenticate.");

                                                // For BindingBlocked the silent attempt is skipped,
                                                // because only the auth-ui flow clears a blocked
                                                // state; control falls through to the interactive
                                                // login.
                                                if (args.ErrorCode != ToolbarErrorCodes.BindingBlocked && await client.ReAuthenticate(token))
                                                {
                                                    logger.Info("ReAuthenticated.");

                                                    // Unlike the non-UI setup, the refreshed account is
                                                    // committed here, so the new tokens persist beyond
                                                    // this client.
                                                    client.Account.CommitChanges();

                                                    return true;
                                                }

                                                logger.Info("Could not ReAuthenticate.");
                                            }

                                            logger.Info("Try to log in again using auth-ui.");

                                            // A null binding makes AuthenticateUser use the
                                            // message's binding and its content pane. It returns
                                            // true only when the user completed the login there.
                                            if (await AuthenticateUser(message, null, token))
                                            {
                                                logger.Info("Logged in, retrying request.");
                                                return true;
                                            }

                                            logger.Info("Did not log in, cancelling request.");

                                            // The user closed the auth-ui or logged in as the
                                            // wrong account, so the failed request is not retried.
                                            return false;
                                        }, token);
                            }
                            catch (OperationCanceledException)
                            {
                                // This results in the request returning a -1 result, and then we send back the
                                // cached result... even though we don't intend to re-use it.
                                logger.Info("Auth-UI cancelled by user.");
                                args.RetryImmediately = false;
                                throw;
                            }
                            catch (Exception e)
                            {
                                logger.Error(e, "Auth-UI interrupted by error.");
                                // The request is not retried, and the original error stands for
                                // the caller.
                                args.RetryImmediately = false;
                            }
                        }
                    }
                    else
                    {
                        args.RetryImmediately = false;
                    }
                };
        }


        /// <summary>
        /// Runs the window login with no user or portal hints, so the auth-ui opens without an
        /// email or serviceGuid and the user picks the account.
        /// </summary>
        public static async Task<SecureAccountBinding> DiscoverAndAuthenticateInDialog()
        {
            return await AuthenticateInDialog();
        }

        /// <summary>
        /// Shows a modal DiscoveryAuthUiWindow hosting the auth-ui and turns a completed login into
        /// a new SecureAccountBinding. It returns null if the window closes without a login.
        /// ShowDialog blocks, so this method must run on a thread that can create WPF windows;
        /// UnblockUser calls it through RunInUIThread for that reason.
        /// </summary>
        public static async Task<SecureAccountBinding> AuthenticateInDialog(
            string portalUser = null,
            string portalId = null)
        {
            // Only signals that the flow has ended; its result is always null, and the binding
            // itself travels through the captured local below.
            var tcs = new TaskCompletionSource<SecureAccountBinding>();

            // The embedded browser is initialized before the window that hosts it is constructed.
            BrowserUtil.AddLicenseAndInitialize();

            logger.Info("Starting AUTH-UI login.");

            string auth_ui_url = null;
            // The auth-ui host depends on the directory. A directory URI containing "/devlab" or
            // one fixed id selects the devlab host, and "/staging" or another fixed id selects
            // staging. Anything else uses the configured authUiUrl, or the default host when that
            // setting is empty.
            var dirId = DirectoryClient.DirectoryId;
            var uri = DirectoryClient.Instance.GetDirectoryUriFromId(dirId);
            if (uri.Contains("/devlab") || dirId == "E0BA7C82-0D1E-4C19-998E-EA0D9881E3FC")
            {
                auth_ui_url = "https://devlab-auth.portal.example";

            }
            else if (uri.Contains("/staging") || dirId == "27A11344-CFD4-4D31-8C91-A60F9E397C43")
            {
                auth_ui_url = "https://staging-auth.portal.example";
            }
            else
            {
                auth_ui_url = string.IsNullOrEmpty(CConfig.settings.rtOps.authUiUrl) ? "https://auth.portal.example/" : CConfig.settings.rtOps.authUiUrl;
            }
            // The query always starts with redirect=payload, so the optional parameters are
            // appended with '&'. For example, portalUser "ann@x" and portalId "G" give
            // "?redirect=payload&email=ann@x&serviceGuid=G".
            auth_ui_url += "?redirect=payload";

            if (!string.IsNullOrEmpty(portalUser))
                auth_ui_url += string.Format("&email={0}", portalUser);

            if (!string.IsNullOrEmpty(portalId))
                auth_ui_url += string.Format("&serviceGuid={0}", portalId);


            var authWindow = new DiscoveryAuthUiWindow();

            authWindow.Loaded += (sender, args) =>
            {
                authWindow.AuthPage.Start(auth_ui_url, false);

                authWindow.AuthPage.LogInComplete += delegate (
                    object o,
                    LogInCompleteEventArgs eventArgs)
                {
                    tcs.SetResult(null);
                };
            };

            // Stays null unless LogInComplete fires; the handler assigns it before its first
            // await, so it is set by the time the window closes.
            SecureAccountBinding binding = null;

            // Builds and registers the account from the auth-ui result. It then offers to make it
            // the default and closes the window, which lets ShowDialog return.
            authWindow.AuthPage.LogInComplete +=
                async (sender,
                    args) =>
                {
                    //Make the account the default
                    string userName = args.ViewModel.UserName;
                    Guid portal = args.ViewModel.PortalGuid;

                    // A binding for this user and portal, marked as registered, activated and not
                    // blocked. It carries whatever tokens and SSO proxy URL the auth-ui returned.
                    binding = (SecureAccountBinding)SecureAccountBinding.FromUserAndPortalGuid(userName, portal);
                    binding.IsRegistered = true;
                    binding.IsActivated = true;
                    binding.IsBlocked = false;
                    binding.AuthToken = args.ViewModel.AuthKey;
                    binding.SessionToken = args.ViewModel.SessionToken;
                    binding.SsoIdProxyUrl = args.ViewModel.IdProxyUrl;

                    // Three cases. A session token alone triggers a background fetch of an auth
                    // token. An auth token alone triggers a background ReAuthenticate for a
                    // session. Both present means the binding is committed at once. The background
                    // tasks are not awaited, so they can finish after the window has closed.
                    if (!string.IsNullOrEmpty(binding.SessionToken) && string.IsNullOrEmpty(binding.AuthToken))
                    {
                        //This is unlikely. Auth-UI doesn't have session tokens in the URL without also having an AuthKey
                        logger.Info("Auth-UI returned session token but no auth token. Getting new auth token.");
                        Task.Run(async () =>
                        {
                            try
                            {
                                // The session is looked up from the new binding, and the client it
                                // supplies does the token exchange.
                                var session = await AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding).GetClient(true, false);
                                var client = session;

                                //yes this is silly but copying SessionToken to Account.SessionToken will AuthenticateWithSession
                                client.Account.SessionToken = binding.SessionToken;

                                if ((await client.GetAuthToken(CancellationToken.None)))
                                {
                                    logger.Info("Got new auth token.");

                                    // The client's account is committed here, not the local
                                    // binding, because the new auth token lands on client.Account.
                                    client.Account.CommitChanges();
                                }
                                else
                                {
                                    logger.Warn("Didn't get new auth token.");
                                }
                            }
                            catch (OperationCanceledException)
                            {
                                // Only cancellation escapes this task; any other failure is logged
                                // in the next catch and dropped.
                                throw;
                            }
                            catch (Exception e)
                            {
                                logger.Error(e, "Can't get a new auth token.");
                            }
                        }, CancellationToken.None);
                    }
                    else if (!string.IsNullOrEmpty(binding.AuthToken) && string.IsNullOrEmpty(binding.SessionToken))
                    {
                        // The session is resolved before the background task starts, so the task
                        // only needs to create the client and re-authenticate.
                        var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);

                        logger.Info("Auth-UI returned an auth token but no session. Getting new session.");
                        Task.Run(async () =>
                        {
                            var session_async = await session.GetClient(true, false);
                            var client = session_async;

                            if ((await client.ReAuthenticate(CancellationToken.None)))
                            {
                                logger.Info("Authenticated, got a session token.");

                                // The binding is committed only after a session was obtained, so a
                                // failed attempt saves neither token.
                                binding.CommitChanges();
                            }
                            else
                            {
                                logger.Warn("Attempted to authenticate FAILED with auth token. Not saving either.");
                            }
                        });
                    }
                    else
                    {
                        logger.Info("Auth-UI returned auth token and session.");

                        // With both tokens present nothing needs fetching, and the binding is
                        // persisted immediately.
                        binding.CommitChanges();
                    }

                    // The result of Add is replaced in both branches below, so whether the prompt
                    // appears depends only on the account count.
                    bool showMakeDefault =
                        SecureAccountBinding.Add(binding);

                    // If the new binding is the only account, it silently becomes the default and
                    // is saved. For example, a first login leaves a count of 1, so no prompt is
                    // shown.
                    if (SecureAccountBinding.All.Count() == 1)
                    {
                        showMakeDefault = false;
                        SecureAccountBinding.MakeDefault(binding, true);
                        SecureAccountBinding.Save();
                    }
                    else
                    {
                        showMakeDefault = true;
                    }

                    // With several accounts, the user is asked only if the binding did not already
                    // become the default.
                    if (showMakeDefault && !binding.IsDefault)
                    {
                        // The prompt is shown inside the auth page. Accept makes the binding the
                        // default, and the secondary button, which is the default button, closes
                        // without changing anything. The captions reuse the confirm and cancel
                        // resource strings.
                        await
                            authWindow.AuthPage.ShowDialog(delegate (DialogViewModel dvm,
                                Action close)
                            {
                                string text =
                                    string.Format(
                                        Properties.Toolbar.COlUIHandler_RegisterActivation_SetNewActivationAsDefaultMessage,
                                        binding.ServiceSettings?.ServiceName,
                                        binding.PortalUser);

                                dvm.Title = "Default Activation";
                                dvm.Message = text;
                                dvm.AcceptVisibility = Visibility.Visible;
                                dvm.SecondaryVisibility = Visibility.Visible;
                                dvm.AcceptCaption =
                                    MelraRiaResources.Instance[
                                        MelraRiaResourceKey.ViewMessageList.DELETE_FOREVER.CONFIRM];
                                dvm.IsAcceptDefault = false;
                                dvm.IsSecondaryDefault = true;
                                dvm.SecondaryCaption =
                                    MelraRiaResources.Instance[
                                        MelraRiaResourceKey.ViewMessageList.DELETE_FOREVER.CANCEL];
                                dvm.AcceptCommand = new ActionCommand(delegate
                                {
                                    SecureAccountBinding.MakeDefault(binding, true);

                                    close();
                                });
                                dvm.SecondaryCommand = new ActionCommand(delegate
                                {
                                    close();
                                });
                                dvm.UserHeaderVisibility = Visibility.Visible;
                            }, CancellationToken.None);
                    }

                    // Closing the window ends ShowDialog below. Any exception from Close is
                    // ignored, so a window that is already closing does not break the handler.
                    await AddinModule.CurrentInstance.Runner.Run(delegate
                    {
                        try
                        {
                            authWindow.Close();
                        }
                        catch
                        {
                        }
                    });
                };

            // Blocks until the window closes; tcs is normally already set by then. Closed without
            // a login, the result is null.
            authWindow.ShowDialog();
            // TrySetResult covers a window closed without a login, and does nothing when a login
            // already set the result.
            tcs.TrySetResult(null);

            // Already completed at this point; the returned binding is null when no login
            // finished.
            await tcs.Task;

            return binding;
        }


        /// <summary>
        /// Runs the interactive auth-ui inside a content pane and returns true when a login
        /// finished. When a message is given, its state is switched to Authn during the login and
        /// the pane is looked up from the message. If no pane turns up after several tries, the
        /// login moves to ShowAuthUiInDialog. Cancellation is rethrown, and false comes back when
        /// the user closes the page or logs in as another account.
        /// </summary>
        public static async Task<bool> AuthenticateUser(SecureMessageViewModel message, IAccountBinding binding,
            CancellationToken token, IContentViewPage contentPane = null)
        {
            // The auth page and any dialog page pushed over it. The finally block pops both, so
            // neither stays on the pane whatever path ends the method.
            FrameworkElement page = null;
            FrameworkElement dpage = null;

            try
            {
                //Capture State
                binding = binding ?? message?.Binding;

                // A null binding is allowed: the auth-ui then opens without an email or portal,
                // and a new binding is created from the login result.
                if (binding == null)
                {
                    logger.Info("Binding is null, not associated with message/account.");
                }

                // The message's pellemex state is switched to Authn for the login and
                // restored afterwards on every path that reaches the end.
                PelleMexState initialState = PelleMexState.Authn;
                // Completed by the page callbacks: true after a login that passed the account
                // checks, false when the page is closed or the wrong account was used. Its result
                // is the method's result.
                TaskCompletionSource<bool> logInEvt = new TaskCompletionSource<bool>();

                // The state capture and the pane lookup touch UI objects, so they run on the
                // runner. When a message is given, this lookup replaces any pane the caller passed
                // in.
                if (message != null)
                {
                    await
                    AddinModule.CurrentInstance.Runner.Run(delegate
                    {
                        initialState = message.State;
                        message.State = PelleMexState.Authn;

                        contentPane = MessageContentPaneForm.FindContentPane(message);
                    });

                    logger.Trace($"Captured initial state: {initialState}." + (contentPane != null ? "Found content pane." : "Content pane was not found."));
                }

                PublicGetServiceResponse portalInfo = null;

                // A pane is required to host the auth page. Without one, the else branch retries
                // the lookup and finally falls back to a separate dialog.
                if (contentPane != null)
                {
                    Session session =
                        AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);

                    // Guid.Empty when the binding has no session, which sends the code to the
                    // configured directory id instead of a portal lookup.
                    Guid portalId = session?.PortalGuid ?? Guid.Empty;

                    OutlookTransaction.Continue(OutlookTransaction.GetCurrentTransaction());

                    Guid directoryId = Guid.Empty;
                    // A known portal supplies both the directory id and the portal's service URLs.
                    // Without a portal, the directory id is parsed from the current directory
                    // setting.
                    if (portalId != Guid.Empty)
                    {
                        var tuple =
                            await
                                DirectoryClient.Instance.GetPortalInformation(portalId,
                                    CancellationToken.None, true);

                        portalInfo = tuple.Item2;
                        directoryId = tuple.Item1;

                        // A binding with no base URL takes the portal's messaging API URL, and the
                        // bindings are saved on the runner.
                        if (binding.BaseUrl == null &&
                            portalInfo?.Urls?.ContainsKey(ServiceUrlType.MessagingApi) == true)
                        {
                            binding.BaseUrl =
                                portalInfo.Urls[ServiceUrlType.MessagingApi];

                            await
                            AddinModule.CurrentInstance.Runner.Run(delegate
                            {
                                SecureAccountBinding.Save();
                            });
                        }

                        logger.Info($"BaseUrl: {binding.BaseUrl}");
                    }
                    else
                    {
                        directoryId = Guid.Parse(DirectoryClient.DirectoryId);
                    }

                    // An empty directory id skips the login entirely. logInEvt then never
                    // completes, and the method ends with false, unless the token was cancelled.
                    if (directoryId != Guid.Empty)
                    {
                        logger.Info("Starting AUTH-UI login.");

                        string auth_ui_url = null;
                        // Despite its name, dirId holds the directory URI; the host is chosen by
                        // the same devlab, staging and configured rules as in
                        // AuthenticateInDialog.
                        var dirId = DirectoryClient.Instance.GetDirectoryUriFromId(directoryId.ToString("D"));
                        if (dirId.ToString().Contains("/devlab") || directoryId == Guid.Parse("E0BA7C82-0D1E-4C19-998E-EA0D9881E3FC"))
                        {
                            auth_ui_url = "https://devlab-auth.portal.example";

                        }
                        else if (dirId.ToString().Contains("/staging") || directoryId == Guid.Parse("27A11344-CFD4-4D31-8C91-A60F9E397C43"))
                        {
                            auth_ui_url = "https://staging-auth.portal.example";
                        }
                        else
                        {
                            auth_ui_url = string.IsNullOrEmpty(CConfig.settings.rtOps.authUiUrl) ? "https://auth.portal.example/" : CConfig.settings.rtOps.authUiUrl;
                        }

                        // This flag is set to true here and again on the runner below, so the page
                        // always starts with true; the header check that follows only logs and
                        // records the auth-ui version.
                        var resetBrowserCache = true;
                        if (binding != null)
                        {
                            // Compares a summary of the auth-ui's Last-Modified and Content-Length
                            // headers with the one stored on the binding. On a difference, the new
                            // value is stored and saved. A failed request is logged and the login
                            // goes ahead.
                            try
                            {
                                //Head returns etag/content-length, not a file list. This should indicate there's a change in Auth-UI.
                                string headers =
                                    await GetChangeHeaders(auth_ui_url);

                                var newHead = headers;
                                // The cast assumes every binding that reaches this point is a
                                // SecureAccountBinding.
                                var oldHead = ((SecureAccountBinding)binding).AuthUiHead;

                                if (oldHead != newHead)
                                {
                                    if (!string.IsNullOrEmpty(oldHead))
                                    {
                                        logger.Info($"New version of Auth-UI detected. Resetting cache.\r\n\t-----Current-----\r\n\t{newHead}\r\n\t-----Previous-----\r\n\t{oldHead}\r\n\t");
                                        resetBrowserCache = true;
                                    }
                                    else
                                    {
                                        logger.Info($"Recording auth-ui version for this account for the first time:\r\n\t{newHead}");
                                    }

                                    ((SecureAccountBinding)binding).AuthUiHead = newHead;

                                    SecureAccountBinding.Save();
                                }
                            }
                            catch (Exception e)
                            {
                                logger.Error(e, "Tried to make Head request on auth-ui url but it failed. Can't determine if new version available.");
                            }
                        }

                        await
                            AddinModule.CurrentInstance.Runner.Run(delegate
                            {
                                BrowserUtil.AddLicenseAndInitialize();

                                logger.Info("Reseting the browser cache in case auth-ui has been updated.");
                                resetBrowserCache = true;

                                // The auth page is pushed onto the pane that hosts the message, or
                                // onto the dialog passed by ShowAuthUiInDialog.
                                page = new AuthenticationPage(token);
                                contentPane.Push(page, false);

                                // Builds the query from what is known. No binding gives
                                // "?redirect=payload". A binding without a portal gives
                                // "?email=u&redirect=payload", since {1} picks PortalUser. A full
                                // binding gives "?serviceGuid=G&email=u&redirect=payload".
                                if (binding == null)
                                {
                                    auth_ui_url += "?redirect=payload";
                                }
                                else if (binding.PortalGuid == Guid.Empty)
                                {
                                    auth_ui_url += string.Format(
                                        "?email={1}&redirect=payload",
                                        auth_ui_url,
                                        binding.PortalUser);
                                }
                                else
                                {
                                    auth_ui_url += string.Format(
                                        "?serviceGuid={0}&email={1}&redirect=payload",
                                        binding.PortalGuid,
                                        binding.PortalUser);
                                }

                                // A blocked binding starts the page's unblock flow on the same URL
                                // instead of a normal login.
                                if (binding?.IsBlocked ?? false)
                                {
                                    ((AuthenticationPage)page).UnBlock(auth_ui_url);
                                }
                                else
                                {
                                    ((AuthenticationPage)page).Start(auth_ui_url, resetBrowserCache);
                                }

                                // Closing the page completes the wait with false. The assignment
                                // is queued on the runner and not awaited.
                                AddinModule.CurrentInstance.Runner.Run(delegate
                                {
                                    ((AuthenticationPage)page).ViewModel.CloseCommand = new SimpleCommand(() =>
                                    {
                                        logInEvt.SetResult(false);
                                    });
                                });

                                ((AuthenticationPage)page).LogInComplete += async (sender, args) =>
                                {
                                    var userName = args.ViewModel.UserName;

                                    // The returned user name is compared with the binding's user
                                    // ignoring case, so "Ann@x" and "ann@x" match and skip the
                                    // alias check. Only a real difference fetches the account's
                                    // aliases with a temporary client built from the new tokens.
                                    if (binding != null && string.Compare(userName, binding.PortalUser, StringComparison.CurrentCultureIgnoreCase) != 0)
                                    {
                                        logger.Info(
                                            "Auth-UI UserName: {0}, Expected: {1}. Now check if {2} is an alias.",
                                            args.ViewModel.UserName, binding.PortalUser, args.ViewModel.UserName);

                                        var result = await AddinModule.CurrentInstance.Sessions.GetTempClient(binding.BaseUrl,
                                                             args.ViewModel.UserName,
                                                             binding.PortalGuid,
                                                             args.ViewModel.AuthKey,
                                                             args.ViewModel.SessionToken).ExecuteTaskAsync(new GetUserAliases(),
                                                                 token, true, null, true, false, false, false, false)
                                                         ;

                                        // The fetched aliases are appended to the binding's alias
                                        // list before the check below.
                                        foreach (var alias in result.Response.Results.Cast<EmailAlias>())
                                        {
                                            binding.Aliases.Add(alias.EmailAddress);
                                        }

                                        // If no alias of the account equals the binding's
                                        // PortalUser, ignoring case, the login is treated as the
                                        // wrong account.
                                        if (binding.Aliases.Select(a => a.ToLower())
                                                .All(ua =>
                                                         String.Compare(ua, binding.PortalUser,
                                                             StringComparison.CurrentCultureIgnoreCase) !=
                                                         0))
                                        {
                                            logger.Info(
                                                    "Auth-UI UserName: {0} != binding.PortalUser: {1}, or any alias: {2}. Did user enter wrong credentials?",
                                                    args.ViewModel.UserName,
                                                    binding.PortalUser,
                                                    string.Join(",", binding.Aliases));

                                            //This is incorrect. Cancel current login, 
                                            //update login info, and try again.
                                            binding.PortalUser = args.ViewModel.UserName;
                                            // The binding's user is switched to the name the
                                            // auth-ui returned and committed, so the next login
                                            // attempt opens with that email.
                                            binding.CommitChanges();

                                            // Marks the login as cancelled for the page, then
                                            // shows an error page and completes the wait with
                                            // false. The return skips registering the account.
                                            args.IsCancelled = true;

                                            await
                                                Task.Run((async () =>
                                                {
                                                    await AddinModule.CurrentInstance.Runner.Run(delegate
                                                    {
                                                        //Show an error
                                                        dpage = new DialogPage();
                                                        var errorVm = new DialogViewModel
                                                        {
                                                            Title = MelraRiaResources.Instance[
                                                                MelraRiaResourceKey.ViewLogin.ATTEMPT_FAILED],
                                                            Message = MelraRiaResources.Instance[
                                                                MelraRiaResourceKey.ViewLogin.INCORRECT_EMAIL],
                                                            AcceptVisibility = Visibility.Collapsed,
                                                            ErrorHeaderVisibility = Visibility.Visible
                                                        };
                                                        dpage.DataContext = errorVm;
                                                        contentPane.Push(dpage, false);

                                                        logInEvt.SetResult(false);
                                                    });
                                                }));

                                            return;
                                        }
                                    }

                                    //Make the account the default
                                    if(binding==null)
                                        binding = (SecureAccountBinding)SecureAccountBinding.FromUserAndPortalGuid(userName, args.ViewModel.PortalGuid);

                                    // A binding created without a portal takes the portal the user
                                    // logged into.
                                    if (binding.PortalGuid == Guid.Empty)
                                        binding.PortalGuid = args.ViewModel.PortalGuid;

                                    binding.IsRegistered = true;
                                    binding.IsActivated = true;
                                    binding.IsBlocked = false;
                                    binding.AuthToken = args.ViewModel.AuthKey;
                                    binding.SessionToken = args.ViewModel.SessionToken;
                                    binding.SsoIdProxyUrl = args.ViewModel.IdProxyUrl;

                                    // Same three-way token handling as in AuthenticateInDialog.
                                    // The session captured earlier from the original binding
                                    // supplies the client for the background work, which is not
                                    // awaited.
                                    if (!string.IsNullOrEmpty(binding.SessionToken) && string.IsNullOrEmpty(binding.AuthToken))
                                    {
                                        //This is unlikely. Auth-UI doesn't have session tokens in the URL without also having an AuthKey
                                        logger.Info("Auth-UI returned session token but no auth token. Getting new auth token.");
                                        Task.Run(async () =>
                                        {
                                            try
                                            {
                                                var client = await session.GetClient(true, false);

                                                //yes this is silly but copying SessionToken to Account.SessionToken will AuthenticateWithSession
                                                client.Account.SessionToken = binding.SessionToken;

                                                if (client.GetAuthToken(token).Result)
                                                {
                                                    logger.Info("Got new auth token.");

                                                    // The new auth token lands on the client's account,
                                                    // so that account is committed.
                                                    client.Account.CommitChanges();
                                                }
                                                else
                                                {
                                                    logger.Warn("Didn't get new auth token.");
                                                }
                                            }
                                            catch (OperationCanceledException)
                                            {
                                                throw;
                                            }
                                            catch (Exception e)
                                            {
                                                logger.Error(e, "Can't get a new auth token.");
                                            }
                                        }, token);
                                    }
                                    else if (!string.IsNullOrEmpty(binding.AuthToken) && string.IsNullOrEmpty(binding.SessionToken))
                                    {
                                        logger.Info("Auth-UI returned an auth token but no session. Getting new session.");
                                        Task.Run(async () =>
                                        {
                                            var client = await session.GetClient(true, false);

                                            if (await client.ReAuthenticate(CancellationToken.None))
                                            {
                                                logger.Info("Authenticated, got a session token.");

                                                // The binding is committed only after a session was
                                                // obtained.
                                                binding.CommitChanges();
                                            }
                                            else
                                            {
                                                logger.Warn("Attempted to authenticate FAILED with auth token. Not saving either.");
                                            }
                                        });
                                    }
                                    else
                                    {
                                        logger.Info("Auth-UI returned auth token and session.");

                                        binding.CommitChanges();
                                    }

                                    // As in the window flow, Add's result is replaced below, so a
                                    // lone account becomes the default silently and any other
                                    // account prompts the user.
                                    bool showMakeDefault =
                                        SecureAccountBinding.Add((SecureAccountBinding)binding);

                                    if (SecureAccountBinding.All.Count() == 1)
                                    {
                                        showMakeDefault = false;
                                        SecureAccountBinding.MakeDefault(binding, true);
                                        SecureAccountBinding.Save();
                                    }
                                    else
                                    {
                                        showMakeDefault = true;
                                    }

                                    // Both choices in the prompt complete the wait with true,
                                    // since the login itself succeeded. Only Accept makes the
                                    // binding the default. Without a prompt, the auth page is
                                    // popped and the wait completes at once.
                                    await
                                        AddinModule.CurrentInstance.Runner.Run(delegate
                                        {
                                            if (showMakeDefault && !binding.IsDefault)
                                            {
                                                dpage = new DialogPage();
                                                string text =
                                                    string.Format(
                                                        Properties.Toolbar.COlUIHandler_RegisterActivation_SetNewActivationAsDefaultMessage,
                                                        portalInfo?.ServiceName,
                                                        binding.PortalUser);

                                                var vm = new DialogViewModel
                                                {
                                                    Title = "Default Activation",
                                                    Message = text,
                                                    AcceptVisibility = Visibility.Visible,
                                                    SecondaryVisibility = Visibility.Visible,
                                                    AcceptCaption =
                                                        MelraRiaResources.Instance[
                                                            MelraRiaResourceKey.ViewMessageList.
                                                                DELETE_FOREVER.CONFIRM],
                                                    IsAcceptDefault = false,
                                                    IsSecondaryDefault = true,
                                                    SecondaryCaption =
                                                        MelraRiaResources.Instance[
                                                            MelraRiaResourceKey.ViewMessageList.
                                                                DELETE_FOREVER.CANCEL],
                                                };
                                                vm.AcceptCommand = new ActionCommand(delegate
                                                {
                                                    SecureAccountBinding.MakeDefault(binding,
                                                        true);
                                                    logInEvt.SetResult(true);
                                                    contentPane.Pop(ref dpage);
                                                });
                                                vm.SecondaryCommand = new ActionCommand(delegate
                                                {
                                                    logInEvt.SetResult(true);
                                                    contentPane.Pop(ref dpage);
                                                });
                                                vm.UserHeaderVisibility = Visibility.Visible;
                                                dpage.DataContext = vm;
                                                contentPane.Push(dpage, false);
                                            }
                                            else
                                            {
                                                showMakeDefault = false;

                                                contentPane.Pop(ref page);
                                                logInEvt.SetResult(true);
                                            }
                                        });
                                };
                            });

                        //Wait for login
                        await
                            Task.WhenAny(logInEvt.Task, token.AsTask());

                        // After the wait, a client whose message API version is still unknown is
                        // pinged once, and the version is logged.
                        if (session != null)
                        {
                            var msgClient = await session.GetClient(true, false);

                            if (msgClient != null && string.IsNullOrEmpty(msgClient.Status?.MessageApiVersion))
                            {
                                msgClient.Ping();
                                logger.Info($"MsgAPI Version is now {msgClient.Status.MessageApiVersion}");
                            }
                        }
                    }

                    // The message's state is put back whether or not the login succeeded.
                    logger.Trace($"Restoring state to {initialState}.");
                    await
                        AddinModule.CurrentInstance.Runner.Run(delegate
                        {
                            if (message != null)
                                message.State = initialState;
                        });

                    // A completed wait yields the login result; a successful login with a portal
                    // also reloads the account's settings, aliases and ribbon buttons. An
                    // incomplete wait means the token was cancelled, and the throw reports it;
                    // otherwise control reaches the final return false.
                    if (logInEvt.Task.IsCompleted)
                    {
                        if (logInEvt.Task.Result && binding.PortalGuid != default(Guid))
                        {
                            await
                                SecureAccountBinding.LoadSettingsAndAliases(binding);

                            await
                                AddinModule.CurrentInstance.ReloadAccountRibbonButtons(binding);
                        }
                        else if (logInEvt.Task.Result && binding.PortalGuid == default(Guid))
                        {
                            logger.Info("Missing PortlGuid.");
                        }

                        return logInEvt.Task.Result;
                    }
                    else
                        token.ThrowIfCancellationRequested();
                }
                else
                {
                    // Four more lookups at most, one second apart: attempt goes from 1 to 5, and
                    // the loop stops when it reaches 5 or a pane is found.
                    int attempt = 1;

                    while (contentPane == null && attempt < 5)
                    {
                        logger.Error("Attempt {0} of 5 failed to find content pane. Retrying in 1 second.", attempt);
                        attempt++;
                        await Task.Delay(TimeSpan.FromSeconds(1));

                        await
                            AddinModule.CurrentInstance.Runner.Run(delegate
                            {
                                contentPane = MessageContentPaneForm.FindContentPane(message);
                            });
                    }

                    if (contentPane != null)
                    {
                        logger.Error("Attempt {0} of 5 found the content pane.", attempt);
                        // The state is put back first, so the recursive call captures and later
                        // restores the original state, not Authn.
                        await
                            AddinModule.CurrentInstance.Runner.Run(delegate
                            {
                                if (message != null)
                                    message.State = initialState;
                            });

                        // The recursive call captures the restored state and runs the pane path;
                        // given a message, it looks the pane up again from that message.
                        return await AuthenticateUser(message, binding, token, contentPane);
                    }
                    else
                    {
                        logger.Error("Attempt {0} of 5 didn't find the content pane. Opening up a dialog.", attempt);
                        // With no pane after every retry, the login runs in its own dialog. The
                        // ribbon and pen icons are then refreshed and the message state restored.
                        var authenticated = await
                            ShowAuthUiInDialog(binding, token);

                        await
                            AddinModule.CurrentInstance.Runner.Run(delegate
                            {
                                AddinModule.CurrentInstance.LoadPenIconsAndActivateRibbonButtons();

                                if (message != null)
                                    message.State = initialState;
                            });

                        return authenticated;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation and other failures are logged and rethrown unchanged; the finally
                // block still clears the pane.
                logger.Info("Authenticate cancelled.");
                throw;
            }
            catch (Exception e)
            {
                logger.Error(e, "AuthenticateUser failed.");
                throw;
            }
            finally
            {
                // Pops the dialog page and then the auth page, on the runner, on every exit path,
                // including exceptions.
                await
                    AddinModule.CurrentInstance.Runner.Run(delegate
                    {
                        if (contentPane != null)
                        {
                            contentPane.Pop(ref dpage);
                            contentPane.Pop(ref page);
                        }
                    });
            }

            // Reached when the pane path ended without a completed login and without cancellation,
            // for example when no directory id was found.
            logger.Info("AuthenticateUser returning false.");

            return false;
        }

        //This is an attempt to detect upgrades of the Auth-UI. There's no protocol for that.
        static async Task<string> GetChangeHeaders(string url)
        {
            // Sends a HEAD request and reduces the response to its Last-Modified and
            // Content-Length headers. A header that is absent leaves its value empty. For example,
            // headers X and 512 give "Last-Modified: X\nContent-Length: 512"; the local etag holds
            // the Last-Modified value.
            var response = await ZendaVoClient.Head(url);

            string etag = string.Empty;
            string length = string.Empty;

            foreach (var header in response.Headers)
            {
                if (header.Name == "Last-Modified") etag = header.Value.ToString();
                if (header.Name == "Content-Length") length = header.Value.ToString();
            }

            return $"Last-Modified: {etag}\nContent-Length: {length}";
        }

        /// <summary>
        /// Present the user with an option to unblock the current message.
        /// </summary>
        public static async Task<bool> UnblockUser(SecureMessageViewModel message,
            IAccountBinding binding,
            CancellationToken token,
            IContentViewPage
                contentPane =
                    null)
        {
            // The prompt page and the message state captured before switching to Authn, both
            // restored or removed before the method returns.
            FrameworkElement dpage = null;
            PelleMexState initialState = default(PelleMexState);

            await
             AddinModule.CurrentInstance.Runner.Run(delegate
             {
                 if (message != null)
                 {
                     initialState = message.State;
                     message.State = PelleMexState.Authn;
                 }

                 // The pane is taken first from the caller, then from the message, then from the
                 // active content pane.
                 contentPane = contentPane ?? MessageContentPaneForm.FindContentPane(message) ?? MessageContentPaneForm.ActiveContentPane();
             });

            // No place to show the prompt: the state is restored and the method reports false
            // without asking.
            if (contentPane == null)
            {
                await
                AddinModule.CurrentInstance.Runner.Run(delegate
                {
                    if (message != null)
                    {
                        message.State = initialState;
                    }
                });
                logger.Error("Could not find the content pane.");
                return false;
            }

            // Only the Accept button completes this, with true; the prompt has no decline button,
            // so otherwise the wait ends on cancellation.
            var unblockEvent = new TaskCompletionSource<bool>();

            await AddinModule.CurrentInstance.Runner.Run(delegate
            {
                dpage = new DialogPage();
                DialogViewModel vm = new DialogViewModel
                {
                    Title = MelraRiaResources.Instance["Message.Blocked.Title"],
                    Message = MelraRiaResources.Instance["Message.Blocked.Body"],
                    AcceptVisibility = Visibility.Visible,
                    AcceptCaption = MelraRiaResources.Instance["PelleMex.UnblockActivation"],
                    ErrorHeaderVisibility = Visibility.Visible
                };

                vm.AcceptCommand = new ActionCommand(() => { unblockEvent.SetResult(true); });

                dpage.DataContext = vm;
                contentPane.Push(dpage, false);
            });

            // Waits until the user accepts or token is cancelled.
            await Task.WhenAny(unblockEvent.Task, token.AsTask());

            // The prompt leaves the pane either way.
            await
                AddinModule.CurrentInstance.Runner.Run(delegate
                {
                    contentPane.Pop(ref dpage);
                });

            //Reset state
            if (message != null)
            {
                await
                    AddinModule.CurrentInstance.Runner.Run(delegate
                    {
                        message.State = initialState;
                    });
            }

            // Accepting runs the window login for the message's user and portal; message must be
            // non-null on this path. RunInUIThread returns a task wrapping the async delegate's
            // task, hence the double await.
            if (unblockEvent.Task.IsCompleted)
            {
                // The window login runs on the Outlook UI thread, where its window can be created;
                // success means a binding was saved and returned.
                var unblocked =
                    await await AddinModule.CurrentInstance.Runner.RunInUIThread(async delegate
                    {
                        logger.Debug("User chose to unblock account. Loading auth-ui.");

                        SecureAccountBinding refreshedBinding =
                            await AuthenticateInDialog(message.Binding?.PortalUser, message.Binding?.PortalGuid.ToString());

                        return refreshedBinding != null;
                    });

                return unblocked;
            }

            // The wait ended without Accept, so cancellation is the remaining cause, and the throw
            // reports it.
            logger.Debug("User changed selection or closed inspector.");

            token.ThrowIfCancellationRequested();

            return false;
        }

        /// <summary>
        /// Hosts the pane-based login in an 800 by 800 PageDialog centered on the active window. It
        /// calls AuthenticateUser with no message and the dialog as the pane, and returns its
        /// result. A failure in that login is rethrown here after the dialog closes.
        /// </summary>
        public static async Task<bool> ShowAuthUiInDialog(IAccountBinding binding,
            CancellationToken token)
        {
            var isAuthenticated = false;
            Exception loginError = null;

            PageDialog dialog = null;

            await
                AddinModule.CurrentInstance.Runner.Run(delegate
                {
                    dialog = new PageDialog();
                    dialog.Width = 800;
                    dialog.Height = 800;
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    dialog.SetOwnerToActiveWindow();
                });

            if (binding != null)
            {
                // The portal's web-service URL, when the portal gives one, fills a missing base
                // URL on the binding before login.
                Guid portalId = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding).PortalGuid;

                var portalInfoTask =
                    DirectoryClient.Instance.GetPortalInformation(portalId,
                        token, true);

                // Item2 of the lookup holds the portal's service details, including its URLs.
                PublicGetServiceResponse portalInfo = (await portalInfoTask).Item2;

                if (binding.BaseUrl == null &&
                    portalInfo?.Urls?.ContainsKey(ServiceUrlType.MessagingApi) == true)
                {
                    binding.BaseUrl =
                        portalInfo.Urls[ServiceUrlType.MessagingApi];

                    await
                        AddinModule.CurrentInstance.Runner.Run(delegate
                        {
                            SecureAccountBinding.Save();
                        });
                }

            }

            logger.Info("Starting Auth-UI dialog.");
            await
                AddinModule.CurrentInstance.Runner.Run(delegate
                {
                    dialog.Loaded += (s, a) =>
                    {
                        // The login runs in the background once the window is loaded, since
                        // ShowDialog blocks the runner; the window is closed when it finishes,
                        // and a failure is kept for the caller.
                        Task.Run(async () =>
                        {
                            try
                            {
                                isAuthenticated = await
                                    AccountAuthentication.AuthenticateUser(null, binding, token, dialog);
                            }
                            catch (Exception e)
                            {
                                loginError = e;
                            }

                            await
                                AddinModule.CurrentInstance.Runner.Run(delegate
                                {
                                    dialog.Close();
                                });
                        });
                    };

                    // Returns only after the window closes, by which time isAuthenticated holds
                    // the login result, or loginError its failure.
                    dialog.ShowDialog();
                });

            // ExceptionDispatchInfo rethrows the background login's exception with its original
            // stack trace, so the caller sees it as if AuthenticateUser had thrown directly.
            if (loginError != null)
                ExceptionDispatchInfo.Capture(loginError).Throw();

            return isAuthenticated;
        }
    }
}

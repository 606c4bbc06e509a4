/*
 * Runs a sign-in web page for one account in an embedded browser and turns the page's JSON reply
 * into session credentials on the view model. The constructor first pushes a progress page. It
 * then binds a browser engine keyed by the account id, optionally wiping its cache first, and
 * wires handlers: each IdProxyUrl change navigates the view, new-window requests open in the
 * system browser, and each completed load pops the progress page and runs WebView_OnLoadCompleted.
 * That handler shows a retry dialog on a non-200 status or on error fields in the page. Otherwise
 * it hides a button with injected CSS and, when the body holds a "data" member, parses the
 * credentials and raises LogInComplete. A static per-account count, changed under a shared lock,
 * lets Dispose stop the engine and delete cookies only when the last page for that account goes
 * away.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Dialogs.Pages;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.Views.ContentViews.Pages;
using galvadex.Client.COMAddin.OL.Implementation.Async;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.client.OL.OutlookToolbar.Wpf;
using galvadex.Client.COMAddin.OL.ViewModels;
using galvadex.DataStructures;
using EO.WebBrowser;
using EO.WebEngine;
using Newtonsoft.Json;
using NLog;
using MelraRia.ClientLib.Utilities;
using Newtonsoft.Json.Linq;

namespace galvadex.Client.COMAddin.OL.Views
{
    /// <summary>
    ///     Interaction logic for AuthUiPage.xaml
    /// </summary>
    public partial class AuthUiPage : IDisposable
    {
        private readonly IContentViewPage host;
        /// <summary>
        /// Passed to every dialog this page shows.
        /// </summary>
        private readonly CancellationToken token;
        private readonly string accountId;

        /// <summary>
        /// Set by ShowProgress before any load can complete; the load handler marks it done.
        /// </summary>
        private ProgressViewModel.ProgressMessage progMsg;
        private WebView webView;
        private Engine webEngine;

        private static Logger logger = LogManager.GetCurrentClassLogger();
        private static long nextEngineId = 1;
        /// <summary>
        /// Total live pages across all accounts, raised in the constructor and lowered in Dispose.
        /// </summary>
        private static int InstanceCount = 0;
        /// <summary>
        /// Live pages per account id; Dispose removes the key when its count falls to zero, which
        /// decides whether the engine is stopped.
        /// </summary>
        private static readonly Dictionary<string, int> accountInstanceCounts = new Dictionary<string, int>();

        public AuthUiViewModel ViewModel { get; private set; }

        public event EventHandler<LogInCompleteEventArgs> LogInComplete;

        public AuthUiPage(IContentViewPage host, string accountId, bool resetBrowserCache, CancellationToken token,
            string authUiUrl)
        {
            {
                this.token = token;
                this.host = host;
                this.accountId = accountId;

                // Pushed before the browser is built so the authenticating message shows at once;
                // progPage is captured by the load handler, which pops it later.
                System.Windows.FrameworkElement progPage = ShowProgress(host);

                EO.WebBrowser.Runtime.AddLicense("YOUR_EO_LICENSE_KEY");

                ViewModel = new AuthUiViewModel();

                InitializeComponent();
                webView = this.webControl.WebView;

                // The static logger doubles as the lock object, serializing the count changes and
                // engine creation or cache reset here with the teardown in Dispose.
                lock (logger)
                {
                    Interlocked.Add(ref InstanceCount, 1);
                    int accountCount;
                    // For an account's first page TryGetValue leaves 0, so the stored count
                    // becomes 1; a second page for the same account makes it 2.
                    accountInstanceCounts.TryGetValue(accountId, out accountCount);
                    accountInstanceCounts[accountId] = accountCount + 1;

                    this.webEngine = Engine.FromName(accountId, true);

                    if (resetBrowserCache)
                    {
                        try
                        {
                            // The engine is started so its CachePath can be read, then stopped so
                            // the directory can be deleted; a failure is only logged and login
                            // continues with whatever cache remains.
                            webEngine.Start();
                            var path = webEngine.CachePath;

                            logger.Info("Stopping web engine.");
                            this.webEngine.Stop(false);

                            logger.Info(String.Format("Clearing cache path: {0}.", path));
                            System.IO.Directory.Delete(path, true);
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex, "Attempt to clear cache fauled.");
                        }

                        // The engine is fetched again after the stop and delete so the view gets a
                        // usable engine for the same account name.
                        this.webEngine = Engine.FromName(accountId, true);
                    }
                }

                // Lets the engine start again after being stopped, either by the cache reset above
                // or by another page's Dispose.
                this.webEngine.AllowRestart = true;

                this.webView.Engine = this.webEngine;

                // Runs on every IdProxyUrl change; an empty value is ignored, so clearing the URL
                // does not navigate.
                this.ViewModel.React(() => this.ViewModel.IdProxyUrl, () =>
                {
                    try
                    {
                        if (String.IsNullOrEmpty(ViewModel.IdProxyUrl))
                            return;

                        this.webView.LoadUrl(ViewModel.IdProxyUrl);
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex, String.Format("Failed to navigate to url: {0}", ViewModel?.IdProxyUrl));
                    }
                });

                // Popup links are refused inside the embedded view and handed to the system
                // browser instead.
                this.webView.NewWindow += (sender, args) =>
                    {
                        try
                        {
                            args.Accepted = false;
                            COlUtils.OpenBrowser(args.TargetUrl);
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex,
                                string.Format("User clicked on linke that opens in new window but it failed. Url: {0}.",
                                    args?.TargetUrl));
                        }
                    };

                this.webView.LoadCompleted += (s, e) =>
                {
                    // IsDone is set through the add-in's runner.
                    AddinModule.CurrentInstance.Runner.Run(() =>
                    {
                        progMsg.IsDone = true;
                    });

                    // Removing after a delay to avoid the transition to the auth-ui page
                    Task.Delay(TimeSpan.FromMilliseconds(250))
                        .ContinueInUI(() => host.Pop(ref progPage));

                    this.WebView_OnLoadCompleted(s, e);
                };
            }

            // Logs the URL of each response, which traces every hop of the sign-in redirects.
            this.webView.AfterReceiveHeaders += this.WebView_OnAfterReceiveHeaders;
        }

        /// <summary>
        /// The cancel button is collapsed, so the user cannot leave the authenticating state from
        /// here; the page is returned so the constructor can pop it later.
        /// </summary>
        private ProgressPage ShowProgress(IContentViewPage host)
        {
            var progressPage = new ProgressPage();
            var model = new ProgressViewModel();
            progMsg = model.AddProgressMessage(MelraRiaResources.Instance[MelraRiaResourceKey.ViewLogin.AUTHENTICATING]);
            model.CancelVisibility = System.Windows.Visibility.Collapsed;
            progressPage.DataContext = model;
            host.Push(progressPage);
            return progressPage;
        }


        private void WebView_OnLoadCompleted(object sender, LoadCompletedEventArgs e)
        {
            try
            {
                if (e.HttpStatusCode == 200)
                {
                    var document = this.webView.GetDOMWindow().document;

                    var errorElement = document.getElementById("error");
                    var errorDescriptionElement = document.getElementById("error_description");

                    // Both error and error_description must be non-empty to show the dialog; if
                    // only one is set, control falls to the else branch and the page is treated as
                    // normal.
                    if ((errorElement != null && !string.IsNullOrEmpty(errorElement["value"] as string)) &&
                        (errorDescriptionElement != null && !string.IsNullOrEmpty(errorDescriptionElement["value"] as string)))
                    {
                        var error = errorElement["value"] as string;
                        var errorDescription = errorDescriptionElement["value"] as string;

                        if (!string.IsNullOrEmpty(error))
                        {
                            logger.Info($"error is {error}. Description: '{errorDescription}'.");

                            this.host.ShowDialog((model, hide) =>
                            {
                                model.Title = MelraRiaResources.Instance["LogIn.Error.Title"];
                                model.Message = MelraRiaResources.Instance["*LogIn.Error.Body"];
                                model.AcceptCaption = MelraRiaResources.Instance["LogIn.Error.AcceptCaption"];
                                model.AcceptVisibility = System.Windows.Visibility.Visible;
                                model.ErrorHeaderVisibility = System.Windows.Visibility.Visible;
                                // Accepting closes the dialog and reloads IdProxyUrl, restarting
                                // the sign-in.
                                model.AcceptCommand = new ActionCommand(() =>
                                {
                                    hide();
                                    this.webView.Url = this.ViewModel.IdProxyUrl;
                                });
                            }, this.token);
                        }
                    }
                    else
                    {
                        // This is a workaround to turn off a button on the login page (take it out of DOM).
                        // Not sure exactly when this is going to be replaced so, doing this for now.
                        this.webView.EvalScript(@"
var sheet = (function() {
	// Create the <style> tag
	var style = document.createElement(""style"");

	// Add a media (and/or media query) here if you'd like!
	// style.setAttribute(""media"", ""screen"")
	// style.setAttribute(""media"", ""only screen and (max-width : 1024px)"")

	// WebKit hack :(
	style.appendChild(document.createTextNode(""""));

	// Add the <style> element to the page
	document.head.appendChild(style);

	return style.sheet;
})();
sheet.insertRule(""#liteButton { display: none; }"", 0);

");
                    }
                }
                else if (e.HttpStatusCode != 200)
                {
                    logger.Error("Auth-UI page failed to load or has an error. Displaying error page.");
                    // The transaction may be null; then the {penName} placeholder stays in the
                    // message unchanged.
                    MelraRia.ClientLib.Utilities.ZendaVoTransaction<OutlookTransaction> trans = OutlookTransaction.GetCurrentTransaction();
                    this.host.ShowDialog((model, hide) =>
                    {
                        var message = MelraRiaResources.Instance["*" + MelraRiaResourceKey.InternetConnectionCheck.message];

                        if(trans != null)
                        {
                            message = message.Replace("{penName}", trans.Data.ViewModel?.PenInfo?.Name);
                        }

                        model.Message = message;
                        model.Title = MelraRiaResources.Instance[MelraRiaResourceKey.InternetConnectionCheck.title];
                        model.AcceptVisibility = System.Windows.Visibility.Visible;
                        model.AcceptCaption = MelraRiaResources.Instance[MelraRiaResourceKey.View.RETRY];
                        model.ErrorHeaderVisibility = System.Windows.Visibility.Visible;
                        // Retry closes the dialog and reloads the start URL; the next load runs
                        // this handler again.
                        model.AcceptCommand = new ActionCommand(() =>
                        {
                            hide();
                            this.webView.Url = this.ViewModel.IdProxyUrl;
                        });
                    }, this.token);

                    // Stops here, so an error page's body is never parsed for credentials.
                    return;
                }

                // Reached only after a 200 load, including after the CSS injection, so the body of
                // any successful page is checked for a "data" member.
                var responseJson = this.webView.GetText();

                if (responseJson.Contains("\"data\""))
                {
                    try
                    {
                        // The reply is an object whose data field is itself a JSON string, so it
                        // is parsed twice:
                        // {"data":"{\"Username\":\"u\",\"SessionToken\":\"t\",\"AuthKey\":\"k\"}"}
                        // yields those three values.
                        dynamic outer = JObject.Parse(responseJson);

                        dynamic json = JObject.Parse((string)outer.data);

                        var userName = json.Username;
                        ViewModel.SessionToken = json.SessionToken;
                        ViewModel.AuthKey = json.AuthKey;
                        ViewModel.UserName = userName;

                        var args = new LogInCompleteEventArgs(this.ViewModel);

                        // A handler may set IsCancelled, in which case the three credentials just
                        // stored are cleared again.
                        this.LogInComplete.RaiseEvent(this, args);

                        if (args.IsCancelled)
                        {
                            this.ViewModel.AuthKey = null;
                            this.ViewModel.UserName = null;
                            this.ViewModel.SessionToken = null;
                        }
                    }
                    catch(Exception ex)
                    {
                        // A body that mentions "data" but is not in the expected shape only logs
                        // here; the page stays open.
                        logger.Error(ex, "Not able to parse response.");
                    }
                }

            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to parse response.");
            }
        }

        private void WebView_OnAfterReceiveHeaders(object sender, ResponseEventArgs e)
        {
            try
            {
                logger.Info(string.Format("Auth-UI navigated to {0}", e.Request.Url));
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        #region IDisposable Implementation

        /// <summary>
        /// Ends the page's session: the view model is disposed first, then the account's engine is
        /// torn down only if no other page still uses it.
        /// </summary>
        public void Dispose()
        {
            logger.Info("Clearing cookies.");

            this.ViewModel?.Dispose();

            lock (logger)
            {
                // Only the last live page for an account stops that account's engine and deletes its cookies file;
                // pages still open keep their session. The count is changed under the same lock
                // that guards engine creation, so a page being built cannot race this teardown.
                Interlocked.Add(ref InstanceCount, -1);
                int remaining;
                accountInstanceCounts.TryGetValue(this.accountId, out remaining);
                // With two pages open for one account the stored count is 2: the first Dispose
                // leaves 1 and keeps the engine running, and the second reaches 0, removes the key
                // and stops the engine.
                remaining--;
                if (remaining > 0)
                    accountInstanceCounts[this.accountId] = remaining;
                else
                    accountInstanceCounts.Remove(this.accountId);
                if (remaining == 0)
                {
                    // The cache path is read before the engine is stopped, because the Cookies
                    // file inside it is deleted afterwards.
                    var cachePath = this.webEngine.CachePath;
                    this.webEngine?.Stop(false);

                    try
                    {
                        // Only the Cookies file is removed; the rest of the cache directory stays,
                        // and the next page for this account starts without a saved login.
                        System.IO.File.Delete(System.IO.Path.Combine(cachePath, "Cookies"));
                    }
                    catch (Exception)
                    {
                        logger.Info("Couldn't delete cookies file. Maybe it's in use in another browser instance.");
                    }
                }
            }

            // Drops this page's engine reference.
            this.webEngine = null;
        }

        #endregion
    }
}

/*
 * A WPF control that hosts an embedded browser for a sign-in page and switches between three panes
 * (browser, progress messages, dialog) through visibility properties on its view model. Start or
 * UnBlock points the browser at a URL. Each finished load shows the browser, raises PageLoaded
 * after a short delay, and inspects the page. Hidden error fields or a non-200 status open a
 * dialog with a retry, while a JSON body carrying "data" fills the session fields and is reported
 * through LogInComplete. Dialogs hold a worker thread until one of their buttons calls the
 * supplied hide action.
 */
using EO.WebEngine;
using NLog;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Security.Policy;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.Utilities;
using torvelia.Client.ToolbarUi.ViewModels;
using torvelia.Client.ToolbarUi.Views.ContentViews.Pages;
using galvadex.Client.COMAddin.OL.Implementation.Async;
using galvadex.Client.COMAddin.OL.Implementation.Commands;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.Client.COMAddin.OL.ViewModels;
using EO.Base;
using EO.WebBrowser;
using EO.WebBrowser.DOM;
using galvadex.client.OL.OutlookToolbar.Wpf;
using Task = System.Threading.Tasks.Task;

namespace galvadex.Client.COMAddin.OL.Views
{
    /// <summary>
    /// Interaction logic for AuthenticationPage.xaml
    /// </summary>
    public partial class AuthenticationPage : UserControl, IDisposable
    {
        /// <summary>
        /// Created on the first ShowProgressMsg and then reused, so later messages are added to the
        /// same progress list.
        /// </summary>
        private ProgressViewModel progressVm;
        private WebView webView;
        private Engine webEngine;
        /// <summary>
        /// Stays default (never cancelled) when the parameterless constructor is used; UnBlock and
        /// the error dialogs pass it on.
        /// </summary>
        private CancellationToken token;

        /// <summary>
        /// The getter reads the view model back through GetVm, and the setter writes DataContext
        /// directly, so bindings in the XAML see the same object.
        /// </summary>
        public AuthUiViewModel ViewModel {
            get { return this.GetVm<AuthUiViewModel>();}
            private set { DataContext = value; }
        }
        public event EventHandler<LogInCompleteEventArgs> LogInComplete;
        public EventHandler<EventArgs> PageLoaded;

        /// <summary>
        /// Switches to the progress pane before adding the message, and hides the cancel button
        /// when the progress model is first created.
        /// </summary>
        private void ShowProgressMsg(string msg)
        {
            if (progressVm == null)
            {
                progressVm = new ProgressViewModel();
                progressVm.CancelVisibility = Visibility.Collapsed;
                this.progressPage.DataContext = progressVm;
            }
            ShowProgress();
            progressVm.AddProgressMessage(msg);
        }

        public AuthenticationPage()
        {
            ViewModel = new AuthUiViewModel();
            // Called before InitializeComponent, so it runs before webControl is built from the
            // XAML.
            BrowserUtil.AddLicenseAndInitialize();

            InitializeComponent();
            webView = webControl.WebView;
            webView.NewWindow += (sender, args) =>
            {
                try
                {
                    // Refuses the popup inside the embedded view and opens the target URL through
                    // COlUtils.OpenBrowser instead; a failure is only logged.
                    args.Accepted = false;
                    COlUtils.OpenBrowser(args.TargetUrl, null);
                }
                catch (Exception ex)
                {
                    logger.Error(ex,
                        $"User clicked on linke that opens in new window but it failed. Url: {args?.TargetUrl}.");
                }
            };
            webView.Closed += (s, e) =>
            {
                logger.Info($"WebView closing, reason: {e.Reason}.");
            };
            webView.LoadCompleted += (s, e) =>
            {
                // ShowBrowser goes through Runner, PageLoaded is raised 250 ms later via
                // ContinueInUI, and the page inspection runs straight away, so inspection begins
                // before PageLoaded fires.
                AddinModule.CurrentInstance.Runner.Run(() => ShowBrowser());
                System.Threading.Tasks.Task.Delay(TimeSpan.FromMilliseconds(250)).ContinueInUI(() =>
                {
                    PageLoaded?.Invoke(this, new EventArgs());
                });
                WebView_OnLoadCompleted(s, e);
            };
        }

        void ShowBrowser()
        {
            ViewModel.BrowserVisibility = Visibility.Visible;
            ViewModel.DialogVisibility = Visibility.Collapsed;
            ViewModel.ProgressVisibility = Visibility.Collapsed;
        }

        void ShowProgress()
        {
            ViewModel.BrowserVisibility = Visibility.Collapsed;
            ViewModel.DialogVisibility = Visibility.Collapsed;
            ViewModel.ProgressVisibility = Visibility.Visible;
        }

        void ShowDialog()
        {
            ViewModel.BrowserVisibility = Visibility.Collapsed;
            ViewModel.DialogVisibility = Visibility.Visible;
            ViewModel.ProgressVisibility = Visibility.Collapsed;
        }

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Chains to the parameterless constructor so the view model, browser setup and handlers
        /// exist before the token is stored.
        /// </summary>
        public AuthenticationPage(CancellationToken token) : this()
        {
            this.token = token;
        }

        public static readonly DependencyProperty CloseCommandProperty =
            DependencyProperty.Register("CloseCommand", typeof(ICommand), typeof(AuthenticationPage));

        /// <summary>
        /// Runs on the thread pool and shows the blocked-activation dialog. Accept hides the dialog
        /// and then calls Start(url, true), which also shows the close button. Cancel hides the
        /// dialog and then executes the view model's CloseCommand.
        /// </summary>
        public void UnBlock(string url)
        {
            Task.Run(async () =>
            {
                bool continueToLogin =  true;
                await ShowDialog((dvm, action) =>
                {
                    dvm.Title = MelraRiaResources.Instance["Message.Blocked.Title"];
                    dvm.Message = MelraRiaResources.Instance["Message.Blocked.Body"];
                    dvm.AcceptCaption = MelraRiaResources.Instance["PelleMex.UnblockActivation"];
                    dvm.AcceptVisibility = Visibility.Visible;
                    dvm.AcceptCommand = new SimpleCommand(action);
                    dvm.SecondaryVisibility = Visibility.Visible;
                    dvm.SecondaryCommand = new SimpleCommand(() =>
                    {
                        // Set before action() releases the waiting dialog, so the check after the
                        // await reads false.
                        continueToLogin = false;
                        action();
                    });
                    dvm.SecondaryCaption = MelraRiaResources.Instance[MelraRiaResourceKey.Login.CANCEL];
                    dvm.TertiaryVisibility = Visibility.Collapsed;
                }, token);
                // If the token was cancelled while the dialog was open, this throws inside the
                // Task.Run task, and neither the login nor the close step runs.
                token.ThrowIfCancellationRequested();
                if (continueToLogin)
                {
                    await AddinModule.CurrentInstance.Runner.Run(() =>
                        Start(url, true)
                    );
                }
                else
                {
                    AddinModule.CurrentInstance.Runner.Run(() =>
                    {
                        ViewModel.CloseCommand?.Execute(null);
                    });
                }
            }, this.token);
        }

        /// <summary>
        /// Shows the close button only when asked, puts up the "authenticating" progress message,
        /// and starts navigation. The LoadCompleted handler later swaps the progress pane for the
        /// browser.
        /// </summary>
        public void Start(string url, bool showCloseButton)
        {
            if (showCloseButton) ViewModel.CloseVisibility = Visibility.Visible;
            ShowProgressMsg(MelraRiaResources.Instance[MelraRiaResourceKey.ViewLogin.AUTHENTICATING]);
            webControl.WebView.Url = url;
        }

        /// <summary>
        /// The initiator fills a fresh DialogViewModel and receives a hide action. The returned
        /// Task completes only after some command calls that action, which shows the browser and
        /// releases the wait.
        /// </summary>
        public async Task ShowDialog(Action<DialogViewModel, Action> initiator, CancellationToken token)
        {
            await Task.Run(() => {
                ManualResetEventSlim evt = new ManualResetEventSlim();
                DialogViewModel model = new DialogViewModel();
                initiator(model, () =>
                {
                    ShowBrowser();
                    evt.Set();
                });
                // The dialog model and pane are set through Runner, while the waiting stays on the
                // pool thread started by Task.Run.
                AddinModule.CurrentInstance.Runner.Run(() =>
                {
                    (this.dialogPage as DialogPage).DataContext = model;
                    ShowDialog();
                });
                // Blocks this pool thread until hide() sets the event. The token argument plays no
                // part in this wait.
                evt.Wait();
            });
        }

        static long nextEngineId = 1;
        /// <summary>
        /// Static, so it is shared by every page. Dispose decrements it under a lock and acts only
        /// when the result is exactly zero.
        /// </summary>
        static int InstanceCount = 0;

        /// <summary>
        /// Uses only 200 and non-200 statuses. A 200 page is checked for error fields, or else gets
        /// a style rule injected. Its text is then scanned for the login JSON, while any non-200
        /// page returns after showing the connection dialog.
        /// </summary>
        private void WebView_OnLoadCompleted(object sender, LoadCompletedEventArgs e)
        {
            try
            {
                if (e.HttpStatusCode == 200)
                {
                    Document document = webView.GetDOMWindow().document;
                    var elem = document.getElementById("error");
                    var description = document.getElementById("error_description");
                    // The error dialog appears only when both the "error" and "error_description"
                    // elements exist and have non-empty values. Otherwise the style injection
                    // runs.
                    if (!String.IsNullOrEmpty(elem?["value"] as string) &&
                        !String.IsNullOrEmpty(description?["value"] as string))
                    {
                        var errorString = (elem["value"] as string);
                        string errorDescription = (description["value"] as string);

                        if (!String.IsNullOrEmpty(errorString))
                        {
                            logger.Info(
                                $"error is {errorString}. Description: '{errorDescription}'.");
                            // Not awaited, so the handler goes straight on to the text check while
                            // the dialog is showing.
                            ShowDialog((model, hide) =>
                            {
                                model.Title = MelraRiaResources.Instance["LogIn.Error.Title"];
                                model.Message = MelraRiaResources.Instance["*LogIn.Error.Body"];
                                model.AcceptCaption = MelraRiaResources.Instance["LogIn.Error.AcceptCaption"];
                                model.AcceptVisibility = Visibility.Visible;
                                model.ErrorHeaderVisibility = Visibility.Visible;
                                model.AcceptCommand = new ActionCommand(() =>
                                {
                                    hide();
                                    // Accept hides the dialog and reloads the page at IdProxyUrl,
                                    // which is the retry.
                                    webView.Url = ViewModel.IdProxyUrl;
                                });
                            }, token);
                        }
                    }
                    else
                    {
                        // Adds an empty style element to the page head and inserts a rule that
                        // hides the element with id liteButton.
                        webView.EvalScript(@"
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
                    // Read here, on the handler's thread, and captured by the dialog callback,
                    // which ShowDialog runs on a pool thread.
                    var trans = OutlookTransaction.GetCurrentTransaction();
                    ShowDialog((model, hide) =>
                    {
                        string errorPromt =
                            MelraRiaResources
                                .Instance[$"*{MelraRiaResourceKey.InternetConnectionCheck.message}"];
                        if (trans != null)
                        {
                            // Fills the {penName} placeholder. If the transaction has no pen name,
                            // Replace gets null and the placeholder is simply removed.
                            errorPromt =
                                errorPromt.Replace("{penName}",
                                    trans.Data.ViewModel?.PenInfo?.Name);
                        }

                        model.Message = errorPromt;
                        model.Title =
                            MelraRiaResources
                                .Instance[MelraRiaResourceKey.InternetConnectionCheck.title];
                        model.AcceptVisibility = Visibility.Visible;
                        model.AcceptCaption =
                            MelraRiaResources.Instance[MelraRiaResourceKey.View.RETRY];
                        model.ErrorHeaderVisibility = Visibility.Visible;
                        model.AcceptCommand = new ActionCommand(() =>
                        {
                            hide();
                            webView.Url = ViewModel.IdProxyUrl;
                        });
                    }, token);
                    // Skips the JSON parsing below, so a failed load never completes a login.
                    return;
                }

                string text = webView.GetText();
                // A cheap substring test. The "data" property is itself a JSON string and is
                // parsed a second time. For example,
                // {"data":"{\"Username\":\"u\",\"SessionToken\":\"t\",\"AuthKey\":\"k\",\"ServiceGuid\":\"g\"}"}
                // gives UserName u, SessionToken t, AuthKey k and PortalGuid g.
                if (text.Contains("\"data\""))
                {
                    try
                    {
                        dynamic jobj1 = Newtonsoft.Json.Linq.JObject.Parse(text);
                        dynamic jobj = Newtonsoft.Json.Linq.JObject.Parse((string)jobj1.data);

                        dynamic userName = jobj.Username;
                        ViewModel.SessionToken = jobj.SessionToken;
                        ViewModel.AuthKey = jobj.AuthKey;
                        ViewModel.PortalGuid = jobj.ServiceGuid;
                        ViewModel.UserName = userName;
                        // The event args wrap the same view model, so handlers see the values just
                        // assigned.
                        LogInCompleteEventArgs arg = new LogInCompleteEventArgs(ViewModel);

                        LogInComplete.RaiseEvent(this, arg);
                        // A handler that sets IsCancelled causes the key, user name and session
                        // token to be cleared again. PortalGuid keeps its value.
                        if (arg.IsCancelled)
                        {
                            ViewModel.AuthKey = null;
                            ViewModel.UserName = null;
                            ViewModel.SessionToken = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Malformed JSON, or a missing or non-string "data", ends up here and is
                        // only logged, so LogInComplete is not raised.
                        logger.Error(ex, "Not able to parse response.");
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches DOM access, script and dialog-setup failures, so a problem in the load
                // handler never escapes into the browser's event.
                logger.Error(ex,"Failed to parse response.");
            }
        }

        public void Dispose()
        {
            logger.Info($"Clearing cookies.");
            ViewModel?.Dispose();
            // Locking the static logger serializes the counter check and cookie deletion across
            // all pages.
            lock (logger)
            {
                if (Interlocked.Add(ref InstanceCount, -1) == 0)
                {
                    // Uses the stored engine if there is one, otherwise the view's engine. The
                    // engine is stopped before its Cookies file is deleted from the cache path.
                    Engine engine = webEngine ?? webView.Engine;
                    string path = engine.CachePath;
                    engine?.Stop(false);
                    try
                    {
                        File.Delete(Path.Combine(path, "Cookies"));
                    }
                    catch (Exception)
                    {
                        // A failed delete is logged at Info level and swallowed, so Dispose still
                        // finishes.
                        logger.Info(
                            "Couldn't delete cookies file. Maybe it's in use in another browser instance.");
                    }
                }
            }

            webEngine = null;
        }

        /// <summary>
        /// Blocks a pool thread on the navigation task, then logs the URL once it is done.
        /// </summary>
        private async Task WaitForIt(NavigationTask nt)
        {
            await Task.Run(() => nt.WaitOne());
            logger.Info($"Navigated to {nt.Url}");
        }

        public void Navigate(string url)
        {
            NavigationTask nt = this.webControl.WebView.LoadUrl(url);
            // Not awaited, so Navigate returns at once and the log line appears whenever
            // navigation finishes.
            WaitForIt(nt);
        }
    }
}

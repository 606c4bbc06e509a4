/*
 * Sets up logging, resources and a tray icon, parses command-line options, and exits early if
 * another instance is detected. Only when a leftover argument equals "runall-toolbar" does it
 * build the attachment upload queues and start draining them on a background task. The options
 * fill locals that become the runner's timeout and pipe handles. One CancellationTokenSource is
 * shared by the display updater and the queue task, and OnExit cancels it after disposing the tray
 * icon and the runner. Log and upload-queue folders are both derived from the local application
 * data folder.
 */
#region using

using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Hardcodet.Wpf.TaskbarNotification;
using Mono.Options;
using NLog;
using NLog.Targets.Wrappers;
using MelraRia.ClientLib.Attachments.Queue;
using MelraRia.ClientLib.Utilities;
using MelraRia.QueueMonitor.Queue;
using MelraRia.QueueMonitor.Utilities;
using MelraRia.QueueMonitor.ViewModels;
using MelraRia.QueueMonitor.Views;
using galvadex.Client.COMAddin.OL.Panes.Views.WPF;
using NLog.Config;
using NLog.Targets;
using torvelia.Client.ToolbarUi.Resources;

#endregion using

namespace MelraRia.QueueMonitor {
    public partial class App : Application {
        private const string ROOT_USER_TOOLBAR_FOLDER = @"PelleMex\Toolbar";

        private const string USER_LOG_FOLDER = "logs";

        /// <summary>
        /// Shared by DisplayUpdater.Run and the queue task; it is cancelled only in OnExit.
        /// </summary>
        private CancellationTokenSource tokenSource = new CancellationTokenSource();

        private QueueRunner runner = new QueueRunner();

        /// <summary>
        /// Created on first read of Popup.
        /// </summary>
        private AttachmentsPopup popup;

        public static App CurrentApp {
            get { return Current as App; }
        }

        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();

        #region ApplicationDataPath

        /// <summary>
        /// Evaluated once on first access: ApplicationData is used unless a test write there fails,
        /// in which case LocalApplicationData is used instead.
        /// </summary>
        private static Lazy<string> _appDataPath = new Lazy<String>(() => {
            var path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            if (!CanWriteToFolder(path)) path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return path;
        });

        private static Lazy<string> _localAppDataPath = new Lazy<String>(() => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));

        private const string USER_DATA_FOLDER = "data";

        /// <summary>
        /// Probes by writing a ".test" file into the folder, which is left in place; any exception,
        /// such as denied access or a missing folder, gives false.
        /// </summary>
        private static bool CanWriteToFolder(string path) {
            try {
                using (var fs = File.Open(Path.Combine(path, ".test"), FileMode.OpenOrCreate,
                                           FileAccess.ReadWrite, FileShare.ReadWrite))
                using (var sw = new StreamWriter(fs)) {
                    sw.WriteLine("Test");
                    sw.Close();
                }
                return true;
            } catch (Exception) {
                return false;
            }
        }

        public static string ApplicationDataPath {
            get { return _appDataPath.Value; }
        }

        public static string LocalApplicationDataPath {
            get { return _localAppDataPath.Value; }
        }

        public static string NLogFolder {
            get {
                var path = LocalApplicationDataPath;
                // Keeps only the text before the first double backslash, so "C:\x\\y" becomes
                // "C:\x"; a path with none is kept whole.
                int indx = path.IndexOf(@"\\");
                if (indx >= 0) path = path.Substring(0, indx);

                return Path.Combine(Path.Combine(path, ROOT_USER_TOOLBAR_FOLDER), USER_LOG_FOLDER);
            }
        }

        #endregion ApplicationDataPath

        public AttachmentsPopup Popup {
            get {
                // Built on first access and bound to ViewModel, which OnStartup assigns; before
                // that the popup would get a null DataContext.
                if (popup == null) {
                    popup = new AttachmentsPopup();
                    popup.DataContext = ViewModel;
                }

                return popup;
            }
        }

        public NotifyIconViewModel ViewModel { get; private set; }

        public TaskbarIcon NotifyIcon { get; private set; }

        protected override void OnStartup(StartupEventArgs e) {
            base.OnStartup(e);

            // Registered before any other startup work so later failures are logged. Only this
            // UI-thread handler sets Handled, which keeps the app running; the other two handlers
            // only log and flush.
            DispatcherUnhandledException += (sender, args) => {
                logger.Error(args.Exception, "Uncaught exception!");
                LogManager.Flush();

                args.Handled = true;
            };

            AppDomain.CurrentDomain.UnhandledException += (sender, args) => {
                logger.Error(args.ExceptionObject as Exception, "Unhandled exception!");
                LogManager.Flush();
            };

            TaskScheduler.UnobservedTaskException += (sender, args) => {
                logger.Error(args.Exception, "Unhandled exception!");
                LogManager.Flush();
            };

            SslHandler.Configure();

            ViewModel = new NotifyIconViewModel();

            var runall = false;

            // Default used when no -t option is given.
            var timeOut = TimeSpan.FromSeconds(90);

            string readPipeHandle = null;
            string writePipeHandle = null;

            var options = new OptionSet {
                {"t=|timeout=", (string t) => {
                    // "-t=30" gives 30 seconds, "-t=Infinite" (any case, starting with "inf")
                    // gives TimeSpan.MaxValue, and any other text falls back to 90 seconds.
                    int newTo;
                    if (Int32.TryParse(t, out newTo)) {
                        timeOut = TimeSpan.FromSeconds(newTo);
                    } else if (t.ToLower().StartsWith("inf")) {
                        timeOut = TimeSpan.MaxValue;
                    } else {
                        timeOut = TimeSpan.FromSeconds(90);
                    }
                }},

                {"sa|stop-all", (_) => ProcessHelper.KillAllExistingProcesses()},
                {"ip|inpipe=", (h) => readPipeHandle = h },
                {"op|outpipe=", (h) => writePipeHandle = h }
            };

            try {
                ConfigureNlog();

                ResXCustomProvider.Load();

                AnyConverterFunctions.Initialize();

                var allParams = Environment.GetCommandLineArgs();
                // Parse runs the option actions above and returns the arguments it did not
                // recognise, including the executable path that GetCommandLineArgs puts first.
                // Lowercasing makes the runall check case-insensitive. Because stop-all runs
                // during parsing, it takes effect before the already-running check.
                var lwOptions = options.Parse(allParams).Select(x => x.ToLower()).ToList();

                // Logged after parsing, so the values shown reflect the options that were given.
                logger.Info($"QM started with options:\nt={timeOut:c}\nip={readPipeHandle}\nop={writePipeHandle}\n");

                // When the helper reports another instance within the 15-second span, no tray icon
                // or queue is created.
                if (ProcessHelper.IsAlreadyRunning(TimeSpan.FromSeconds(15))) {
                    logger.Info("Program is already running. Exiting normally.");
                    CurrentApp.Shutdown();
                    return;
                }

                if (lwOptions.Contains("runall-toolbar")) runall = true;

                // Taken from an application resource keyed "NotifyIcon" and bound to the same view
                // model as the popup.
                NotifyIcon = (TaskbarIcon) FindResource("NotifyIcon");
                NotifyIcon.DataContext = ViewModel;

                if (runall) {
                    // The timeout and the static Queues are set before the task starts, so
                    // RunQueue sees them.
                    var q = new AttachmentQueues(AttachmentsUploadFolder);

                    runner.TimeOut = timeOut;
                    Queues = q;

                    DisplayUpdater.Run(tokenSource.Token);

                    // Because the token is also passed to StartNew, the task does not start if the
                    // token is already cancelled. Inside the task a cancellation is rethrown and
                    // leaves the task cancelled, while other exceptions are logged and swallowed;
                    // the outer catches cover only the synchronous startup code.
                    Task.Factory.StartNew(() => {
                        try {
                            Runner.RunQueue(tokenSource.Token, writePipeHandle, readPipeHandle);
                        } catch (OperationCanceledException) {
                            logger.Info("Timed out. Exiting normally.");
                            throw;
                        } catch(Exception ex) {
                            logger.Error(ex);
                        }
                    }, tokenSource.Token);
                }
            } catch (OperationCanceledException) {
                logger.Info("Timed out. Exiting normally.");
            } catch (Exception ex) {
                logger.Fatal(ex);
            }
        }

        public QueueRunner Runner {
            get { return runner; }
        }

        protected override void OnExit(ExitEventArgs e) {
            logger.Info("OnExit called.");

            // The icon is disposed first, then the runner, and the token is cancelled last.
            if (NotifyIcon != null) {
                logger.Info("NotifyIcon disposed.");
                NotifyIcon.Dispose(); //the icon would clean up automatically, but this is cleaner
                NotifyIcon = null;
            }

            runner.Dispose();
            try {
                tokenSource.Cancel();
            } catch(ThreadAbortException) {
                logger.Info("ThreadAbortException - Calling ResetAbort().");
                Thread.ResetAbort();
            }
            base.OnExit(e);
        }

        private static void ConfigureNlog() {
            // Replaces any existing NLog configuration with a single asynchronous file target that
            // receives every logger from Trace upward.
            var nlogConfig = new LoggingConfiguration();

            Target target = null;

            // Writes are queued, so callers do not block. Each day gets a yyyyMMdd folder holding
            // galvadex-queue-yyyy.MM.dd.log.
            var asyncTarget = new AsyncTargetWrapper() {
                WrappedTarget = new FileTarget("f") {
                    FileName = Path.Combine(NLogFolder,
                                            "${date:format=yyyyMMdd}/galvadex-queue-${date:format=yyyy.MM.dd}.log"),
                    Layout = @"          ----------------------====${date:format=yyyy\-MM\-dd hh\:mm\:ss tt K}====----------------------
                    ${level:upperCase=true} ${message}  
                    ${onexception:EXCEPTION OCCURRED\:${exception:format=StackTrace,message,method:maxInnerExceptionLevel=5:innerFormat=shortType,message,method}}
                    (${callsite:includeSourcePath=true}) [Thread: ${threadid}]
"
                },
                Name = "af"
            };
            target = asyncTarget;
            nlogConfig.AddTarget(asyncTarget);

            nlogConfig.LoggingRules.Add(new LoggingRule("*", LogLevel.Trace, target));
            LogManager.Configuration = nlogConfig;
        }

        public static string AttachmentsUploadFolder {
            get {
                var path = LocalApplicationDataPath;
                int indx = path.IndexOf(@"\\");
                if (indx >= 0) path = path.Substring(0, indx);

                return Path.Combine(Path.Combine(Path.Combine(path, ROOT_USER_TOOLBAR_FOLDER), USER_DATA_FOLDER), "upload-queue");
            }
        }

        /// <summary>
        /// Assigned only in runall mode; otherwise it stays null.
        /// </summary>
        public static AttachmentQueues Queues { get; set; }
    }
}

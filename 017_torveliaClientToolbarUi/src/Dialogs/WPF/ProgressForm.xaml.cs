/*
 * Runs one progress window at a time on its own STA thread with its own dispatcher, while the
 * caller's work runs elsewhere and reaches the window through two delegates: one that reports
 * whether the user cancelled and one that runs a view-model update on the window's thread. Start
 * and StartAsync take a static semaphore, build the window on a new thread, wait until it is
 * created, run the work, then close the window. Closing it sets IsCancelled, clears the open flag
 * and shuts the dispatcher down, which ends the thread. HideAndRun, HideAndRunOnFormThread and
 * EnterHide temporarily hide the current window. closeOrHideMutex serializes showing, hiding and
 * closing.
 */
using galvadex.client.OL.OutlookToolbar.Wpf;
using System;
using System.Drawing.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Shell;
using System.Windows.Threading;
using Infralution.Localization.Wpf;
using System.Drawing;
using torvelia.Client.ToolbarUi.Extensions;
using Point = System.Windows.Point;

namespace torvelia.Client.ToolbarUi.Dialogs.WPF
{
    /// <summary>
    /// Interaction logic for ProgressForm.xaml
    /// </summary>
    public partial class ProgressForm : Window
    {
        private static ProgressForm form = null; // only ever allow one progress form at a time
        /// <summary>
        /// Assigned outside this class; HideAndRun uses it to run the action while the window is
        /// hidden, and ignores the bool it returns.
        /// </summary>
        public static Func<Action,bool> HideAndRunFunc;
        /// <summary>
        /// Sets otherForm's Owner to the current progress window while it is open; when no window
        /// exists, the Owner is set to null.
        /// </summary>
        public static void SetAsOwner(Window otherForm)
        {
            ProgressForm f = form;
            if (f == null || f.IsFormOpened)
            {
                otherForm.Owner = f;
            }
        }

        /// <summary>
        /// Set to true by the Closed handlers, whether the user pressed Cancel or the work finished
        /// and the window was closed; the cancel-check delegate given to the work reads it.
        /// </summary>
        public bool IsCancelled { get; set; }

        static SemaphoreSlim formMutex = new SemaphoreSlim(1, 1); // allow only one progress form to be opened at a time; StartAsync may release it on another thread
        Mutex closeOrHideMutex = new Mutex(); // protects showing and closing of forms
        private bool HasReceivedUpdate;
        /// <summary>
        /// Used as a flag that every thread sees; the getter reads it without the mutex, while the
        /// setter takes closeOrHideMutex.
        /// </summary>
        ManualResetEventSlim formOpen = new ManualResetEventSlim();

        public ProgressForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes closeOrHideMutex, and if the window is open, queues the visibility change on the
        /// window's dispatcher, because only that thread may change it. Mutex is recursive, so a
        /// caller already holding it on the same thread can call this.
        /// </summary>
        private void HideOrUnhide(bool hide = true)
        {
            DispatcherOperation op = null;
            try
            {
                if (closeOrHideMutex.WaitOne())
                {
                    var evt = new ManualResetEventSlim();
                    if (IsFormOpened)
                    {
                        op = this.Dispatcher.BeginInvoke((Delegate) new Action(() =>
                        {
                            if (hide)
                            {
                                Visibility = Visibility.Hidden;
                            }
                            else
                            {
                                Visibility = Visibility.Visible;
                            }
                            evt.Set();
                        }));
                    }
                }
            }
            finally
            {
                // A Mutex must be released by the thread that acquired it, so the release stays in
                // this method.
                closeOrHideMutex.ReleaseMutex();
            }
            // Waiting outside the mutex lets the form's thread take it while closing.
            if (op != null) op.Wait();
        }

        /// <summary>
        /// Hides the window and then runs the action synchronously on the window's thread while
        /// holding the mutex. The window is left hidden afterwards.
        /// </summary>
        public static void HideAndRunOnFormThread(Action action)
        {
            ProgressForm f = form;
            if (f != null)
            {
                try
                {
                    if (f.closeOrHideMutex.WaitOne())
                    {
                        f.HideOrUnhide();
                        f.Dispatcher.Invoke(action);
                    }
                }
                finally
                {
                    f.closeOrHideMutex.ReleaseMutex();
                }
            }
        }
        /// <summary>
        /// Hides the window, runs the action through HideAndRunFunc, then shows the window again.
        /// Exceptions from the action are swallowed in both branches. With no current window, the
        /// action runs directly on the caller's thread.
        /// </summary>
        public static void HideAndRun(Action action)
        {
            ProgressForm f = form;
            if (f != null)
            {
                f.HideOrUnhide();
                try
                {
                    HideAndRunFunc(action);
                }
                catch (Exception ex)
                {
                }

                f.HideOrUnhide(hide: false);
            }
            else
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                }
            }
        }

        bool IsFormOpened
        {
            get { return formOpen.IsSet; }
            set
            {
                // Taking the mutex keeps the flag from changing while HideOrUnhide is deciding
                // whether to queue a visibility change.
                if (closeOrHideMutex.WaitOne())
                {
                    if (value)
                    {
                        formOpen.Set();
                    }
                    else
                    {
                        formOpen.Reset();
                    }

                    closeOrHideMutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Asynchronous variant: the window is shown at once, and func runs on the thread pool.
        /// func gets a cancel check and an update delegate that runs the given action with the
        /// shared view model on the window's thread.
        /// </summary>
        public static async Task<T> StartAsync<T>(
            Func<Func<bool>, Action<Action<ProgressViewModel>>, T> func)
        {
            try
            {
                if (formMutex.Wait(Timeout.Infinite))
                {
                    var ev = new ManualResetEventSlim(false);
                    ProgressViewModel vm = new ProgressViewModel();
                    vm.UsingOutlookUiThread = false;
                    // A WPF window needs an STA thread with a running dispatcher. Dispatcher.Run
                    // pumps messages until the Closed handler calls InvokeShutdown.
                    Thread t = new Thread(() =>
                    {
                        {
                            form = new ProgressForm();
                            form.SetOwnerToMainWindow();
                            form.IsFormOpened = true;
                            form.Closed += (sender, args) =>
                            {
                                form.IsCancelled = true;
                                form.IsFormOpened = false;

                                // Stops Dispatcher.Run, so the window's thread exits.
                                form.Dispatcher.InvokeShutdown();
                            };
                            form.DataContext = vm;
                            // Signals only after form and DataContext are assigned, so the
                            // delegates given to func never see the field unset for this run.
                            ev.Set();

                            form.WindowStartupLocation =
                                WindowStartupLocation.CenterScreen;
                            form.Show();


                            Dispatcher.Run();
                        }
                    });
                    t.SetApartmentState(ApartmentState.STA);
                    t.Start();

                    await ev.WaitHandle.AsTask();
                    // Both delegates read the static form field at call time. Updates are
                    // marshalled synchronously with Invoke, so func waits until each update is
                    // applied.
                    var task = Task.Factory.StartNew(() => func(
                        () => form.IsCancelled, (Action<ProgressViewModel> uiAction) =>
                        {
                            if (form != null) form.Dispatcher.Invoke(DispatcherPriority.Normal,
                                uiAction, vm);
                        }
                    ));
                    try
                    {
                        await task;
                    }
                    finally
                    {
                        // Closes the window even if func throws. This raises Closed, which marks
                        // the window cancelled and shuts down its dispatcher.
                        form.Dispatcher.Invoke((Action) (() => form.Close()));
                    }

                    // The task has already completed here, so Result does not block. A fault would
                    // have been rethrown by the await above.
                    return task.Result;
                }

                return default(T);
            }
            finally
            {
                // Lets the next Start or StartAsync create its window once this one has been
                // closed.
                formMutex.Release();
            }
        }


        /// <summary>
        /// Synchronous variant: the caller's thread runs the action and blocks until it ends. The
        /// window stays hidden until the first update arrives, so work that never reports progress
        /// never shows a window.
        /// </summary>
        public static void Start(Action
            <Func<bool>, //check to see if the form has been cancelled
                Action<Action<ProgressViewModel>>
            >
                action)
        {
            try
            {
                if (formMutex.Wait(Timeout.Infinite))
                {
                    var ev = new ManualResetEventSlim(false);
                    ProgressViewModel vm = new ProgressViewModel();
                    vm.UsingOutlookUiThread = false;
                    Thread t = new Thread(() =>
                    {
                        {
                            form = new ProgressForm();
                            form.Closed += (sender, args) =>
                            {
                                // Holds the mutex while cancelling and shutting down, so this
                                // cannot interleave with HideOrUnhide. IsFormOpened is set after
                                // the release and takes the mutex again itself.
                                if (form.closeOrHideMutex.WaitOne())
                                {
                                    form.IsCancelled = true;

                                    form.Dispatcher.InvokeShutdown();
                                    form.closeOrHideMutex.ReleaseMutex();
                                    form.IsFormOpened = false;
                                }
                            };
                            form.DataContext = vm;
                            ev.Set();


                            form.WindowStartupLocation =
                                WindowStartupLocation.CenterScreen;
                            form.IsFormOpened = true;

                            Dispatcher.Run();
                        }
                    });
                    t.SetApartmentState(ApartmentState.STA);
                    t.Start();
                    // Blocks the calling thread until the window object exists.
                    ev.Wait();
                    try
                    {
                    action(() => form.IsCancelled, uiAction =>
                    {
                        if (form != null)
                        {
                            Action<ProgressViewModel> showAndUpdate = (model) =>
                            {
                                // HasReceivedUpdate is only touched on the window's thread, so
                                // showing on the first update needs no further locking.
                                if (!form.HasReceivedUpdate)
                                {
                                    form.HasReceivedUpdate = true;
                                    form.Show();
                                }

                                uiAction(model);
                            };

                            form.Dispatcher.Invoke(DispatcherPriority.Normal, showAndUpdate, vm);
                        }
                    });
                    }
                    finally
                    {
                        form.Dispatcher.Invoke((Action) (() => form.Close()));
                    }
                }
            }
            finally
            {
                formMutex.Release();
            }
        }

        /// <summary>
        /// Closing raises Closed, which sets IsCancelled, so the work's cancel check starts
        /// returning true.
        /// </summary>
        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Returned by EnterHide; disposing it shows the window again, and later Dispose calls do
        /// nothing.
        /// </summary>
        class HideToken : IDisposable
        {
            private ProgressForm f;

            public HideToken(ProgressForm form)
            {
                f = form;
            }

            private bool disposed = false;

            public void Dispose()
            {
                if (!disposed)
                {
                    f.HideOrUnhide(false);
                    disposed = true;
                }
            }
        }

        /// <summary>
        /// Hides the current window and returns a token that shows it again when disposed, for use
        /// with a using block.
        /// </summary>
        public static IDisposable EnterHide()
        {
            form.HideOrUnhide();
            return new HideToken(form);
        }
    }
}

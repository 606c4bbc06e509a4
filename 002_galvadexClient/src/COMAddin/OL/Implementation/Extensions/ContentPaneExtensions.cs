/*
 * Extension methods that show a page on an IContentViewPage and wait for it to finish. Each async
 * method builds the page and pushes it inside AddinModule.CurrentInstance.Runner.Run, awaits
 * either a completion signal or the cancellation token, and finally hands the same page to Pop
 * through Runner.Run again. Show<T> and KeepOnTop<T> let the page's builder complete a
 * TaskCompletionSource<T> to return a value; ShowDialog instead waits for a completion callback
 * given to its initializer.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Threading;
using torvelia.Client.ToolbarUi.Views.ContentViews.Pages;
using torvelia.Client.ToolbarUi.ViewModels;
using torvelia.Client.ToolbarUi.Extensions;
using galvadex.client.OL.OutlookToolbar.Wpf;
using MelraRia.ClientLib.Extensions;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
    public static class ContentPaneExtensions
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Marked obsolete with the error flag set, so any call to this overload fails to compile;
        /// ShowDialog is the async form, where the completion callback sets an event instead of
        /// popping directly.
        /// </summary>
        [Obsolete("Non-async is a bad idea.", true)]
        public static void Show(this IContentViewPage contentView, Action<DialogViewModel, Action> initializer)
        {
            var dialog = new DialogPage();
            var dataContext = new DialogViewModel();
            dialog.DataContext = dataContext;

            Action completeLambda = () => { contentView.Pop(); };

            initializer(dataContext, completeLambda);
            contentView.Push(dialog);
        }

        /// <summary>
        /// Same flow as Show&lt;T&gt; but the dialog is pushed without a preserve flag and no
        /// progress page is added. Returns the value set on the source, or default(T) when the
        /// token fires first.
        /// </summary>
        public static async Task<T> KeepOnTop<T>(this IContentViewPage contentView, Func<TaskCompletionSource<T>, FrameworkElement> initializer, CancellationToken token)
        {
            FrameworkElement dialog = null;
            var tcs = new TaskCompletionSource<T>();

            await AddinModule.CurrentInstance.Runner.Run(() =>
            {
                dialog = initializer.Invoke(tcs);
                logger.Info($"Opening dialog {dialog.GetType().Name}.");
                contentView.Push(dialog);
            });

            try
            {
                // WhenAny does not throw for a faulted input, so completion is checked explicitly:
                // if the token won, tcs is still pending and default(T) is returned after the pop.
                // If tcs was faulted or cancelled, reading Result throws an AggregateException,
                // which the general catch logs.
                await Task.WhenAny(tcs.Task, token.AsTask());
                if (tcs.Task.IsCompleted)
                    return tcs.Task.Result;
            }
            catch (OperationCanceledException)
            {
                // Task has finished.
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            finally
            {
                logger.Info($"Closing dialog {dialog.GetType().Name}.");
                // The pop sits in finally, so the pushed dialog is handed to Pop on a value, on
                // cancellation and on error, and the method returns only after that Run completes.
                await AddinModule.CurrentInstance.Runner.Run(() => { contentView.Pop(ref dialog); });
            }

            return default(T);
        }

        /// <summary>
        /// preserve is passed to the dialog's Push; the optional progressPage is pushed after it,
        /// so it sits above the dialog, and only the dialog is handed to Pop at the end.
        /// </summary>
        public static async Task<T> Show<T>(this IContentViewPage contentView, Func<TaskCompletionSource<T>, FrameworkElement> initializer, bool preserve, CancellationToken token, FrameworkElement progressPage = null)

        {
            FrameworkElement dialog = null;
            var tcs = new TaskCompletionSource<T>();

            await AddinModule.CurrentInstance.Runner.Run(() =>
            {
                dialog = initializer.Invoke(tcs);
                logger.Info($"Opening dialog {dialog.GetType().Name}.");
                contentView.Push(dialog, preserve);
                if (progressPage != null) contentView.Push(progressPage);
            });

            try
            {
                await Task.WhenAny(tcs.Task, token.AsTask());
                if (tcs.Task.IsCompleted)
                    return tcs.Task.Result;
            }
            catch (OperationCanceledException)
            {
                // Task has finished.
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            finally
            {
                logger.Info($"Closing dialog {dialog.GetType().Name}.");
                await AddinModule.CurrentInstance.Runner.Run(() => {
                    contentView.Pop(ref dialog);
                });
            }
            return default(T);
        }

        public static async Task ShowDialog(this IContentViewPage contentView, Action<DialogViewModel, Action> initializer, CancellationToken token)
        {
            // Starts unset; the completeLambda passed to the initializer sets it, which ends the
            // wait below.
            var evt = new ManualResetEventSlim(false);

            FrameworkElement dialog = null;
            await AddinModule.CurrentInstance.Runner.Run(() =>
            {
                dialog = new DialogPage();
                var dataContext = new DialogViewModel();
                dialog.DataContext = dataContext;

                Action completeLambda = () => { evt.Set(); };

                initializer(dataContext, completeLambda);
                contentView.Push(dialog);
            });

            try
            {
                await Task.WhenAny(evt.WaitHandle.AsTask(), token.AsTask());
                return;
            }
            catch (OperationCanceledException)
            {
                // Task has finished.
                return;
            }
            catch (System.Exception ex)
            {
                logger.Error(ex);
                return;
            }
            finally
            {
                // This Run is started without being awaited, so the returned task can complete
                // before the page is popped.
                AddinModule.CurrentInstance.Runner.Run(() => {
                    contentView.Pop(ref dialog);
                });
            }
        }
    }
}

using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;

namespace galvadex.client.OL.OutlookToolbar.Wpf
{
    public static class WpfExtensions
    {
        /// <summary>
        /// Makes the main window of this process (the host's window) the owner of the WPF window and
        /// centres the window on it. Without a main window the owner is left unset.
        /// </summary>
        public static void SetOwnerToMainWindow(this Window window)
        {
            var handle = Process.GetCurrentProcess().MainWindowHandle;
            if (handle != IntPtr.Zero)
            {
                new WindowInteropHelper(window).Owner = handle;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
        }

        /// <summary>A task that completes when the handle is signalled.</summary>
        public static Task AsTask(this WaitHandle handle)
        {
            var tcs = new TaskCompletionSource<bool>();
            RegisteredWaitHandle registration = null;
            registration = ThreadPool.RegisterWaitForSingleObject(handle, (state, timedOut) =>
            {
                registration?.Unregister(null);
                tcs.TrySetResult(true);
            }, null, Timeout.Infinite, true);
            return tcs.Task;
        }

        /// <summary>The element's DataContext as T (null when it is something else).</summary>
        public static T GetVm<T>(this FrameworkElement element) where T : class
        {
            return element.DataContext as T;
        }
    }
}

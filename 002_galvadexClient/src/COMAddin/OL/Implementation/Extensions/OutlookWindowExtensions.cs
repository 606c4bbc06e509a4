using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using torvelia.Client.ToolbarUi.Dialogs;
using galvadex.Client.COMAddin.OL;

namespace galvadex.client.OL.OutlookToolbar.Wpf
{
    /// <summary>
    /// WPF window helpers that tie a window to Outlook.
    /// </summary>
    public static class OutlookWindowExtensions
    {
        /// <summary>
        /// Makes the active Outlook window (inspector or explorer) the owner of the WPF window, so
        /// the window stays in front of it and centres on it.
        /// </summary>
        public static void SetOwnerToActiveOutlookWindow(this Window window)
        {
            var handle = AddinModule.CurrentInstance?.NativeWindowHandle ?? 0;
            if (handle != 0)
            {
                new WindowInteropHelper(window).Owner = new IntPtr(handle);
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
        }

        /// <summary>
        /// A command that closes the window with the given dialog result.
        /// </summary>
        public static ICommand CreateCloseCommand(this Window window, bool closeResult)
        {
            var command = new CloseCommand(closeResult);
            command.CloseRequested += BasicCommand.CreateCloseHandler(window);
            return command;
        }

        /// <summary>
        /// Shows the file dialog owned by the native window <paramref name="ownerHandle"/> (0: no
        /// owner); true when the user confirmed.
        /// </summary>
        public static bool ShowDialog(this Microsoft.Win32.CommonDialog dialog, int ownerHandle)
        {
            return dialog.ShowDialog(new IntPtr(ownerHandle));
        }

        /// <summary>
        /// Shows the file dialog owned by the native window <paramref name="ownerHandle"/>
        /// (IntPtr.Zero: no owner); true when the user confirmed.
        /// </summary>
        public static bool ShowDialog(this Microsoft.Win32.CommonDialog dialog, IntPtr ownerHandle)
        {
            if (ownerHandle == IntPtr.Zero)
            {
                return dialog.ShowDialog() == true;
            }

            // A hidden WPF window stands for the native owner, as the WPF dialog only takes a Window.
            var owner = new Window
            {
                Width = 0,
                Height = 0,
                WindowStyle = WindowStyle.None,
                ShowInTaskbar = false,
                ShowActivated = false
            };
            new WindowInteropHelper(owner).Owner = ownerHandle;
            owner.Show();
            try
            {
                return dialog.ShowDialog(owner) == true;
            }
            finally
            {
                owner.Close();
            }
        }
    }
}

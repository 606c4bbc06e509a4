/*
 * Exposes User32's GetActiveWindow, which returns the handle of the calling thread's active
 * window.
 */
using System;
using System.Runtime.InteropServices;
namespace galvadex.Client.COMAddin.OL
{
    public class Win32API
    {
        [DllImport("User32", EntryPoint = "GetActiveWindow")]
        public static extern IntPtr GetActiveWindow();
    }
}

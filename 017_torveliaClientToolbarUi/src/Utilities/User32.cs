/*
 * Declares the native DestroyIcon call, which frees an icon handle after the icon has been cloned.
 */
using System;
using System.Runtime.InteropServices;

namespace torvelia.Client.ToolbarUi.Utilities {
    public class User32
    {
        [DllImport("User32.dll")]
        public extern static int DestroyIcon(IntPtr hIcon);
    }
}

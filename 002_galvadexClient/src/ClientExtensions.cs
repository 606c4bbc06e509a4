using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using galvadex.Client.Utils;

namespace galvadex.Client
{
    /// <summary>
    /// Copies of COM wrappers: a copy is a second runtime callable wrapper on the same COM object,
    /// so releasing one leaves the other usable. Objects that are not COM objects are returned as they are.
    /// </summary>
    public static class RcwExtensions
    {
        public static T CopyRCW<T>(this T rcw)
        {
            if (rcw == null || !Marshal.IsComObject(rcw)) return rcw;
            IntPtr unknown = Marshal.GetIUnknownForObject(rcw);
            try
            {
                return (T)Marshal.GetUniqueObjectForIUnknown(unknown);
            }
            finally
            {
                Marshal.Release(unknown);
            }
        }
    }

    /// <summary>
    /// WinForms forms and native handles as owners: a form is centred on the owner it is shown with.
    /// </summary>
    public static class FormExtensions
    {
        public static void SetOwnerToMainWindow(this Form form)
        {
            form.StartPosition = FormStartPosition.CenterParent;
        }

        public static System.Windows.Forms.IWin32Window ToIWin32Window(this IntPtr handle)
        {
            return new CWinRef(handle);
        }
    }
}

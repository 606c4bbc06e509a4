/*
 * Decides whether two references point at the same COM object by comparing their IUnknown
 * pointers. Under COM identity rules these are equal for one object, even across different
 * wrappers or interfaces. The two MailItem overloads only cast and forward to the object version.
 */
using System;
using System.Runtime.InteropServices;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
    public static class RcwComparisonExtension
    {
        public static bool IsSameComObject(this Outlook._MailItem m1, Outlook._MailItem m2)
        {
            return RcwComparisonExtension.IsSameComObject((object)m1, (object)m2);
        }

        public static bool IsSameComObject(this Outlook.MailItem m1, Outlook.MailItem m2)
        {
            return RcwComparisonExtension.IsSameComObject((object)m1, (object)m2);
        }

        public static bool IsSameComObject(object comObj, object otherComObj)
        {
            IntPtr pUnk = IntPtr.Zero;
            IntPtr pOtherUnk = IntPtr.Zero;

            try
            {
                // Two nulls count as the same object; a single null does not.
                if (comObj == null && otherComObj == null)
                    return true;

                if (comObj == null || otherComObj == null)
                    return false;

                pUnk = Marshal.GetIUnknownForObject(comObj);
                pOtherUnk = Marshal.GetIUnknownForObject(otherComObj);

                return pUnk.Equals(pOtherUnk);
            }
            finally
            {
                // GetIUnknownForObject adds a reference for each pointer, so both are released
                // here. This includes the case where the second call throws after the first one
                // succeeded.
                if (pUnk != IntPtr.Zero)
                    Marshal.Release(pUnk);

                if (pOtherUnk != IntPtr.Zero)
                    Marshal.Release(pOtherUnk);
            }
        }
    }
}

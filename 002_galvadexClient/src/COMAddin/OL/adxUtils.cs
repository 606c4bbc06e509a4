/*
 * Finds the form instance the user is working in. An instance qualifies if it is visible and
 * active, and either its own handle or its Outlook window handle equals the Win32 active window.
 */
using AddinExpress.OL;
using System;
using System.Windows.Forms;

namespace galvadex.Client.COMAddin.OL
{
    class adxUtils
    {
        public static AddinExpress.OL.ADXOlForm FindCurrentForm(AddinExpress.OL.ADXOlFormsCollectionItem item)
        {
            IntPtr activeWindow = Win32API.GetActiveWindow();

            for (int i = 0; i < item.FormInstanceCount; i++)
            {
                if (item.FormInstances(i).Visible && item.FormInstances(i).Active)
                {
                    if (activeWindow == item.FormInstances(i).Handle || activeWindow == item.FormInstances(i).CurrentOutlookWindowHandle)
                    {
                        return item.FormInstances(i);
                    }
                }
            }
            // Reached when no instance matches, including when the item has no form instances.
            return null;
        }
    }
}

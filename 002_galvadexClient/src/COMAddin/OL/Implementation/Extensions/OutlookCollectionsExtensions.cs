/*
 * Turns an untyped enumerable, such as an Outlook COM collection, into a typed list built by the
 * container's AddRange.
 */
using Microsoft.Office.Interop.Outlook;
using System.Collections.Generic;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
    public static class OutlookCollectionsExtensions
    {
        public static List<T> ToList<T>(this System.Collections.IEnumerable collection, CComContainer cc) where T: class
        {
            return cc.AddRange<T>(collection);
        }
    }
}

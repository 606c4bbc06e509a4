/*
 * Adds items one at a time in enumeration order, so each insertion raises its own change
 * notification.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
    public static class ObservableCollectionExtensions
    {
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach(var item in items)
            {
                collection.Add(item);
            }
        }
    }
}

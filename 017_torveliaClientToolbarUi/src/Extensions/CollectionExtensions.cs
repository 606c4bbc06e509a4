/*
 * Helpers that append each element of a sequence to an ObservableCollection or Queue one at a
 * time, add a pair to a list of tuples, and split a sequence into fixed-size chunks that are
 * produced lazily.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace torvelia.Client.ToolbarUi.Extensions
{
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> toAdd)
        {
            foreach (var item in toAdd)
            {
                collection.Add(item);
            }
        }
        public static void Add<T,U>(this List<Tuple<T,U>> list, T a, U b)
        {
            list.Add(Tuple.Create(a,b));
        }

        /// <summary>
        /// Nothing runs until the result is enumerated. For example, five items with size 2 yield
        /// [1,2], [3,4], [5], and an empty sequence yields nothing. A size of zero never equals the
        /// count after an add, so every item lands in the single final chunk.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> Partition<T>(this IEnumerable<T> sequence, int size)
        {
            var list = new List<T>(size);

            foreach (var item in sequence)
            {
                list.Add(item);
                if (list.Count == size)
                {
                    yield return list;
                    // A fresh list is needed because the previous one has been handed to the
                    // caller; clearing it instead would change a chunk already returned.
                    list = new List<T>(size);
                }
            }

            if (list.Count > 0)
                yield return list;
        }

        public static void EnqueueRange<T>(this Queue<T> q, IEnumerable<T> items)
        {
            foreach(var i in items)
            {
                q.Enqueue(i);
            }
        }
    }
}

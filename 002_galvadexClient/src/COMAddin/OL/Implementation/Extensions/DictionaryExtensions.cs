/*
 * Returns the value stored for a key, or the type's default (null, 0, false) when the key is
 * absent.
 */
using System.Collections.Generic;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
    public static class DictionaryExtensions
    {
        public static U TryGet<T, U>(this Dictionary<T, U> d, T key)
        {
            U result;
            return d.TryGetValue(key, out result) ? result : default(U);
        }

    }
}

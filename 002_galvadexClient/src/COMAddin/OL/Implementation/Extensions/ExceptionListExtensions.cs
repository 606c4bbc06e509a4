using System;
using System.Collections.Generic;
using System.Linq;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
    /// <summary>
    /// Picks an exception of a given type out of a flattened exception list
    /// (see <c>GetInnerExceptions</c>).
    /// </summary>
    public static class ExceptionListExtensions
    {
        /// <summary>
        /// The first exception in the list that is a <typeparamref name="T"/>, or null.
        /// </summary>
        public static T TakeFirst<T>(this IEnumerable<Exception> exceptions) where T : Exception
        {
            return exceptions?.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Same as <see cref="TakeFirst{T}"/>.
        /// </summary>
        public static T GetFirst<T>(this IEnumerable<Exception> exceptions) where T : Exception
        {
            return exceptions.TakeFirst<T>();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MelraRia.ClientLib.Extensions
{
    /// <summary>
    /// Runs asynchronous library calls from synchronous code, and digs the wanted exception out of
    /// the wrappers that tasks put around it.
    /// </summary>
    public static class TaskExtensions
    {
        /// <summary>
        /// The task is started on the thread pool, so awaits inside it do not need the caller's
        /// (possibly blocked UI) thread. The first inner exception is thrown, not the wrapper.
        /// </summary>
        public static T Sync<T>(Func<Task<T>> func)
        {
            return Task.Run(func).GetAwaiter().GetResult();
        }

        public static void Sync(Func<Task> func)
        {
            Task.Run(func).GetAwaiter().GetResult();
        }

        /// <summary>
        /// The first exception of type T anywhere below the aggregate, or null (also for a null
        /// aggregate, as a task that did not fail has none).
        /// </summary>
        public static T GetInner<T>(this AggregateException ex) where T : Exception
        {
            return ex?.GetInnerExceptions().OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The exception itself followed by everything it wraps, depth first: the inner exceptions
        /// of an aggregate, the InnerException of any other.
        /// </summary>
        public static IEnumerable<Exception> GetInnerExceptions(this Exception ex)
        {
            if (ex == null)
                yield break;

            yield return ex;

            var inners = ex is AggregateException agg ? agg.InnerExceptions : (IEnumerable<Exception>)new[] { ex.InnerException };
            foreach (var inner in inners.Where(i => i != null))
                foreach (var e in inner.GetInnerExceptions())
                    yield return e;
        }
    }
}

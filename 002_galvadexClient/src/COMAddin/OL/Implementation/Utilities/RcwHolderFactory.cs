/*
 * Creates RcwHolder instances with unique ids and keeps each one in a concurrent registry until it
 * is disposed. Create assigns the id atomically, stores the holder, and subscribes to its
 * Disposing event, whose handler removes the entry. The overload that takes an object also sets
 * the holder's value. DisposeAll sets a flag that makes the handler skip removal, then disposes
 * every registered holder and swallows any exception.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.Utilities {
    [ComVisible(false)]
    public static class RcwHolderFactory {
        private static bool disposing;
        /// <summary>
        /// The first id handed out is long.MinValue + 1, because Increment returns the new value.
        /// </summary>
        private static long nextId = long.MinValue;
        private static readonly ConcurrentDictionary<long, System.IDisposable> holders = new ConcurrentDictionary<long, System.IDisposable>();
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public static RcwHolder<T> Create<T>(T obj,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0) where T : class {
            // The inner Create logs "Create" as its member name, while the original caller's
            // location is passed on to SetValue.
            var create = Create<T>("Create");
            create.SetValue(obj, memberName, sourceFilePath, sourceLineNumber);
            return create;
        }


        public static RcwHolder<T> Create<T>(
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0) where T : class {
            var id = Interlocked.Increment(ref nextId);

            var r = new RcwHolder<T>(id);

            logger.Info($"RcwHolder<{typeof(T).Name}> created at {memberName} [{sourceFilePath}:{sourceLineNumber}]");

            // The holder is registered before its value is set by the caller overload.
            holders[id] = r;
            r.Disposing += Holder_Disposing;
            return r;
        }

        public static void DisposeAll() {
            disposing = true;
            if (holders.Count > 0) {
                logger.Info($"Disposing of {holders.Count} RCWHolders that are still in memory.");
                // The disposing flag is never reset, so holders disposed after this call also stay
                // in the dictionary.
                foreach (var holder in holders) {
                    try {
                        holder.Value.Dispose();
                    }
                    catch {
                    }
                }

                logger.Info("Finished disposing of RCWHolders.");
            }
        }

        private static void Holder_Disposing(object sender, RcwHolderDisposingEventArgs e) {
            if (disposing) return;
            System.IDisposable x;
            holders.TryRemove(e.Id, out x);
        }
    }
}

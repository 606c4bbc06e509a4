using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using torvelia.Client.ToolbarUi.Extensions;
using galvadex.client.OL.OutlookToolbar.Wpf;

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    /// <summary>
    /// Lets one caller wait for a named event that another part of the messaging flow raises with a
    /// result object.
    /// </summary>
    public static class ZendaVoEventHook
    {
        static ConcurrentDictionary<string, ManualResetEventSlim> evts = new ConcurrentDictionary<string, ManualResetEventSlim>();
        static ConcurrentDictionary<string, object> results = new ConcurrentDictionary<string, object>();

        /// <summary>
        /// Does nothing when no waiter is registered for the key, so a trigger sent before AddHook
        /// is lost.
        /// </summary>
        public static void TriggerHook(string key, object arg)
        {
            ManualResetEventSlim resetEventSlim = null;
            if (evts.TryRemove(key, out resetEventSlim))
            {
                // The result is stored before Set so the woken waiter finds it.
                results[key] = arg;
                resetEventSlim.Set();
            }
        }

        public static async Task<T> AddHook<T>(string key) where T : class
        {
            var resetEventSlim = new ManualResetEventSlim(false);
            // When a waiter is already registered under this key, this call shares its event; only
            // one of the waiters receives the stored result, the others get null.
            resetEventSlim = evts.GetOrAdd(key, resetEventSlim);
            await resetEventSlim.WaitHandle.AsTask();
            if (results.TryRemove(key, out var result))
            {
                // Returns null when the stored result is not a T.
                return result as T;
            }
            return null;
        }
    }
}

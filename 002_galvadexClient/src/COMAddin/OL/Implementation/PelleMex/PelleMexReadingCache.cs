/*
 * Keeps reading-mode inspector info and view models by key for 30 seconds, after which Get still
 * returns them but reports them as expired. The class is marked Obsolete with error set to true,
 * so any code that refers to it fails to compile.
 */
using torvelia.Client.ToolbarUi;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace galvadex.Client.COMAddin.OL.Implementation.PelleMex
{
    [Obsolete("This thing is redundant.", true)]
    public static class PelleMexReadingCache
    {
        static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        static Dictionary<string, Tuple<CInspectorInfo, SecureMessageViewModel>> cache = new Dictionary<string, Tuple<CInspectorInfo, SecureMessageViewModel>>();
        /// <summary>
        /// Insertion times, oldest first, each mapped to its key; Sweep consumes it from the front.
        /// </summary>
        static SortedList<DateTime, string> cacheTimes = new SortedList<DateTime, string>();
        /// <summary>
        /// Holds entries that Sweep moved out of cache; adding the same key again removes it from
        /// here.
        /// </summary>
        static Dictionary<string, Tuple<CInspectorInfo, SecureMessageViewModel>> expiredCache = new Dictionary<string, Tuple<CInspectorInfo, SecureMessageViewModel>>();

        /// <summary>
        /// Takes time entries older than 30 seconds off the front of cacheTimes and moves the
        /// matching cache entry to expiredCache. The loop repeats while an entry was removed and
        /// ends at the first recent entry or an empty list.
        /// </summary>
        static void Sweep()
        {
            var expireTime = DateTime.Now.Subtract(TimeSpan.FromSeconds(30));
            bool stop = true;

            while (stop)
            {
                stop = false;
                if (cacheTimes.Count > 0)
                {
                    var firstEntry = cacheTimes.First();

                    if (firstEntry.Key < expireTime)
                    {
                        cacheTimes.RemoveAt(0);
                        if (cache.TryGetValue(firstEntry.Value, out Tuple<CInspectorInfo, SecureMessageViewModel> res))
                        {
                            cache.Remove(firstEntry.Value);
                            expiredCache[firstEntry.Value] = res;
                        }
                        stop = true;
                    }
                }
            }
        }

        public static void Add(string key, Tuple<CInspectorInfo, SecureMessageViewModel> infoSlip)
        {
            // Only reading view models are stored; editing ones are logged and dropped.
            if (!infoSlip.Item2.IsReading)
            {
                logger.Warn("Trying to add editing view model to pellemex cache. Discarding view model.");
                return;
            }
            cacheTimes.Add(DateTime.Now, key);
            cache[key] = infoSlip;
            if (expiredCache.ContainsKey(key))
                expiredCache.Remove(key);
        }

        public static CacheItemStatus Get(string key, out Tuple<CInspectorInfo, SecureMessageViewModel> slip)
        {
            // Sweeping first means an entry added more than 30 seconds ago is reported as Expired,
            // not Fresh.
            Sweep();
            slip = null;
            Tuple<CInspectorInfo, SecureMessageViewModel> res;
            if (cache.TryGetValue(key, out res))
            {
                slip = res;
                return CacheItemStatus.Fresh;
            }
            else if (expiredCache.TryGetValue(key, out res))
            {
                slip = res;
                return CacheItemStatus.Expired;
            }

            return CacheItemStatus.NotFound;
        }
    }
}

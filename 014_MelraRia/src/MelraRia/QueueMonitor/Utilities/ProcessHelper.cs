using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using NLog;

namespace MelraRia.QueueMonitor.Utilities
{
    /// <summary>
    /// The other queue monitors of this user: the add-in's first launch stops them (-stop-all), and
    /// a monitor started while another one still runs exits at once.
    /// </summary>
    public static class ProcessHelper
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private static IEnumerable<Process> OtherInstances()
        {
            var me = Process.GetCurrentProcess();
            return Process.GetProcessesByName(me.ProcessName).Where(p => p.Id != me.Id);
        }

        public static void KillAllExistingProcesses()
        {
            foreach (var p in OtherInstances())
            {
                try
                {
                    logger.Info("Stopping queue monitor process {0}.", p.Id);
                    p.Kill();
                }
                catch (Exception e)
                {
                    // It may have ended on its own meanwhile.
                    logger.Warn(e, "Cannot stop process {0}.", p.Id);
                }
            }
        }

        /// <summary>
        /// True if another monitor is still running after waiting up to wait for the others to end
        /// (a stopped monitor takes a moment to go).
        /// </summary>
        public static bool IsAlreadyRunning(TimeSpan wait)
        {
            var until = DateTime.UtcNow + wait;
            foreach (var p in OtherInstances())
            {
                var left = until - DateTime.UtcNow;
                if (left < TimeSpan.Zero || !p.WaitForExit((int)left.TotalMilliseconds))
                    return true;
            }
            return false;
        }
    }
}

using System;

namespace galvadex.Client.COMAddin.OL.Implementation.Features
{
    public static class Locks
    {
        /// <summary>
        /// Object used to synchronized access to sent items
        /// </summary>
        private static readonly object lockSyncSentItems = new object();

        /// <summary>
        /// Runs the action while holding one process-wide lock, so all sent-item work passed
        /// through here runs one action at a time.
        /// </summary>
        public static void SyncSentRun(Action a)
        {
            lock (lockSyncSentItems)
            {
                a();
            }
        }
    }
}

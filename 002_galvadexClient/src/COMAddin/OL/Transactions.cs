using System;
using System.Threading;
using torvelia.Client.ToolbarUi;

namespace MelraRia.ClientLib.Utilities
{
    /// <summary>
    /// The flow of work (a user action or an Outlook event) the current thread runs for. Log lines
    /// carry its prefix and id; work handed to another thread takes it along with Suspend or
    /// GetTransaction and Continue.
    /// </summary>
    public class ZendaVoTransaction<T> where T : class, new()
    {
        [ThreadStatic]
        private static ZendaVoTransaction<T> current;

        private static long nextId;

        public long Id { get; private set; }
        public string Prefix { get; private set; }
        public string Description { get; private set; }
        public DateTime Started { get; private set; }
        public T Data { get; private set; }

        public static ZendaVoTransaction<T> GetTransaction() => current;

        public static ZendaVoTransaction<T> Start(string prefix, string description)
        {
            current = new ZendaVoTransaction<T>
            {
                Id = Interlocked.Increment(ref nextId),
                Prefix = prefix,
                Description = description,
                Started = DateTime.Now,
                Data = new T()
            };
            return current;
        }

        /// <summary>
        /// Makes the given transaction (null for none) the current one of this thread.
        /// </summary>
        public static void Continue(ZendaVoTransaction<T> transaction)
        {
            current = transaction;
        }

        /// <summary>
        /// Ends the current transaction on this thread and returns it, so it can be continued later.
        /// </summary>
        public static ZendaVoTransaction<T> Suspend()
        {
            var t = current;
            current = null;
            return t;
        }
    }
}

namespace galvadex.Client.COMAddin.OL
{
    using MelraRia.ClientLib.Utilities;

    /// <summary>
    /// The data of an Outlook-side transaction: the secure message it works on.
    /// </summary>
    public class OutlookTransaction
    {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public SecureMessageViewModel ViewModel { get; set; }

        public static OutlookTransaction Start(string prefix, string description)
        {
            var t = ZendaVoTransaction<OutlookTransaction>.Start(prefix, description);
            logger.Info($"Transaction {prefix}{t.Id} started: {description}");
            return t.Data;
        }

        public static ZendaVoTransaction<OutlookTransaction> GetCurrentTransaction() => ZendaVoTransaction<OutlookTransaction>.GetTransaction();

        public static void Continue(ZendaVoTransaction<OutlookTransaction> transaction) => ZendaVoTransaction<OutlookTransaction>.Continue(transaction);
    }
}

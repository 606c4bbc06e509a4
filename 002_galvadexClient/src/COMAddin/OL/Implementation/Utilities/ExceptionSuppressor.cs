/*
 * Runs a delegate and swallows any exception it throws, logging it at Info level with the caller's
 * reason; the generic form then returns the type's default value.
 */
using System;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.Utilities
{
    public static class ExceptionSuppressor
    {
        public static T Suppress<T>(Func<T> func, string reason)
        {
            try
            { return func(); }
            catch (Exception ex)
            {
                logger.Info(ex, "ExceptionSuppressor.Suppress", reason);
                // For reference types this default is null, so callers must cope with a null
                // result.
                return default(T);
            }
        }

        public static void Suppress(Action action, string reason)
        {
            try
            { action(); }
            catch (Exception ex)
            {
                logger.Info(ex, "ExceptionSuppressor.Suppress", reason);
            }
        }

        private static Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }
}

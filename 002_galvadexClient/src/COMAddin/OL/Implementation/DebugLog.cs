/*
 * Declares a static Log method taking a format string and arguments, beside a class logger.
 */
namespace galvadex.Client.COMAddin.OL.Implementation
{
    public static class DebugLog
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public static void Log(string fmt, params object[] args)
        {
        }
    }
}

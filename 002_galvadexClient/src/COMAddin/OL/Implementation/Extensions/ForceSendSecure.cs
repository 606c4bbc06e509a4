/*
 * Blocks a send when a message flagged for forced secure conversion cannot be pre-created through
 * the message creation workflow. Messages that already count as galvadex, or that carry no
 * forced-conversion flag, pass without any work.
 */
using galvadex.Client.COMAddin.OL.Implementation.Workflow;
using torvelia.Client.ToolbarUi;
using NLog;
using System;
using System.IO;
using torvelia.Client.ToolbarUi.Resources;
using Exception = System.Exception;
using File = System.IO.File;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
    public static class ForceSendSecure
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns false only when a conversion was needed and PreCreateMessage failed. keepOpen is
        /// written only in that case, so callers must set its starting value themselves.
        /// </summary>
        public static bool CheckForceSendSecure(this SecureMessageViewModel message, ref bool keepOpen)
        {
            if (!message.IsGalvadex && message.ForceSecureConversion)
            {
                // A null second argument is passed as is; the whole send depends on this
                // pre-creation succeeding.
                if (!MessageCreationWorkflow.PreCreateMessage(message, null))
                {
                    logger.Error("PreCreateMessage unexpectantly failed. Not going to send or close inspector/draft.");
                    keepOpen = true;
                    return false;
                }
                // Cleared only after success, so a later call skips pre-creation while a failed
                // one keeps the flag set for a retry.
                message.ForceSecureConversion = false;
            }
            return true;
        }
    }
}

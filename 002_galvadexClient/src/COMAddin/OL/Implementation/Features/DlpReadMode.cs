/*
 * Holds a process-wide list of read-mode features and offers a received message's extended headers
 * to each feature in order, until one matches and configures the view model. The list is empty
 * until Load replaces it, and until then CheckAndConfigure returns false.
 */
using torvelia.Client.ToolbarUi;
using NLog;
using System;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using Microsoft.Office.Interop.Outlook;

namespace galvadex.Client.COMAddin.OL.Implementation.Features
{
    /// <summary>
    /// Checks the headers of a received message against the loaded DLP features and lets the first match configure the message.
    /// </summary>
    internal static class DlpReadMode
    {
        private static IDlpReadModeFeature[] features = new IDlpReadModeFeature[] { };
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Replaces the list rather than adding to it; argument order is the order in which
        /// features are tried.
        /// </summary>
        internal static void Load(params IDlpReadModeFeature[] newFeatures)
        {
            features = newFeatures;
        }

        internal static bool CheckAndConfigure(_MailItem mailItem, SecureMessageViewModel message)
        {
            // When the setting is off, no headers are read at all.
            if (!CConfig.settings.scanBasicDlpHeaders)
            {
                return false;
            }
            // Headers are read once and shared by every feature's IsMatch and SetupMessage.
            var allHeaders = mailItem.GetAllXHeaders();
            foreach (var f in features)
            {
                try
                {
                    if (f.IsMatch(allHeaders))
                    {
                        f.SetupMessage(mailItem, message, allHeaders);
                        return true;
                    }
                }
                catch (System.Exception ex)
                {
                    // A feature that throws is logged and the next one is tried, even if its
                    // SetupMessage had already changed message in part.
                    logger.Error(ex, "Skipping DlpReadMode:{0} due to error.", f.GetType().Name);
                }
            }
            return false;
        }
    }
}

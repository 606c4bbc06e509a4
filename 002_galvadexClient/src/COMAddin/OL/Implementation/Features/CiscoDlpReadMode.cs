/*
 * Recognises received messages whose headers carry an IronPort anti-spam filter marker, and fills
 * the Cisco DLP section of the secure message view model from three header lines. DlpReadMode
 * calls IsMatch with the full header text, and on a match passes the same text to SetupMessage.
 * Each of the three flags starts false and is set true only when its header line is found. Each
 * flag then picks one of two localised strings. The module is shown expanded and the message is
 * marked as not secure.
 */
using System;
using System.IO;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using Microsoft.Office.Interop.Outlook;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.Features
{
    /// <summary>
    /// Fills the pellemex from IronPort anti-spam, SPF and AMP headers of a received message.
    /// </summary>
    internal class CiscoDlpReadMode : IDlpReadModeFeature
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();


        /// <summary>
        /// Plain substring search over the whole header block, so the marker counts wherever it
        /// appears, not only at the start of a line.
        /// </summary>
        public bool IsMatch(string allHeaders)
        {
            var isMatch = allHeaders.Contains("X-IronPort-Anti-Spam-Filtered:");
            if (isMatch)
            {
                logger.Debug("MailItem contains X-Forefront-Antispam-Report. Loading CiscoDLP module.");
            }
            return isMatch;
        }

        #region IDlpReadModeFeature Members

        public void SetupMessage(_MailItem mailItem, SecureMessageViewModel message, string headers)
        {
            // Delivered rather than SecureDelivered, which the Forefront feature uses.
            message.State = PelleMexState.Delivered;

            message.IsReading = true;
            message.IsInbox = true;
            message.PenInfo = new PenInformation
            {
                Name = "This is an Office 365 Message",
            };
            MessageRetriever.PrepopulateParticipants(mailItem, message);

            // Headers are fetched from the mail item only when the caller passes null or an empty
            // string.
            if (string.IsNullOrEmpty(headers))
            {
                headers = mailItem.GetAllXHeaders();
            }

            // All flags start false, so a header that is absent leaves the negative text.
            message.CiscoDlp = new torvelia.Client.ToolbarUi.ViewModels.CiscoDlpViewModel
            {
                IsSenderCleared = false,
                IsSpamFree = false,
                IsMalwareFree = false
            };

            using (StringReader reader = new StringReader(headers))
            {
                string line = null;
                // Prefix matches are case-sensitive, so "Received-SPF: pass" in lower case is not
                // counted. Flags are only ever set to true, so repeated lines change nothing.
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.StartsWith("Received-SPF: Pass"))
                    {
                        message.CiscoDlp.IsSenderCleared = true;
                    }
                    else if (line.StartsWith("X-IronPort-Anti-Spam-Filtered: true"))
                    {
                        // "X-IronPort-Anti-Spam-Filtered: false" matches no branch and leaves
                        // IsSpamFree false.
                        message.CiscoDlp.IsSpamFree = true;
                    }
                    else if (line.StartsWith("X-Amp-File-Uploaded:"))
                    {
                        // The header only has to be present; its value is not checked.
                        message.CiscoDlp.IsMalwareFree = true;
                    }

                }
                var ciscoDlp = message.CiscoDlp;
                // Texts are chosen after the scan, so they reflect the final flags.
                ciscoDlp.SenderText = (ciscoDlp.IsSenderCleared ? MelraRiaResources.Instance["PelleMex.CiscoDlp.SenderKnown"] : MelraRiaResources.Instance["PelleMex.CiscoDlp.SenderUnknown"]);
                ciscoDlp.SpamText = (ciscoDlp.IsSpamFree ? MelraRiaResources.Instance["PelleMex.CiscoDlp.SpamFree"] : MelraRiaResources.Instance["PelleMex.CiscoDlp.SpamDetected"]);
                ciscoDlp.MalwareText = (ciscoDlp.IsMalwareFree ? MelraRiaResources.Instance["PelleMex.CiscoDlp.MalwareFree"] : MelraRiaResources.Instance["PelleMex.CiscoDlp.MalwareDetected"]);

            }
            message.CiscoDlpState = torvelia.Client.ToolbarUi.ViewModels.SecureMessageModuleState.Private;
            message.IsCiscoDlpExpanded = true;
            message.IsDetailsExpanded = true;
            message.IsSecure = false;

        }

        #endregion
    }
}

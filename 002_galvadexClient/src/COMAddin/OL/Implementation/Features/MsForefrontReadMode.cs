/*
 * Recognises received messages carrying a Forefront anti-spam report and fills the MsForefront
 * section of the secure message view model. Only the sender flag comes from the headers. The spam
 * and malware flags start true and nothing here changes them, so their texts are always the
 * SecureTide "free" strings. The message state is SecureDelivered, the module is shown expanded,
 * and IsSecure is cleared.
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
    /// Fills the pellemex for messages carrying a Forefront anti-spam report.
    /// </summary>
    internal class MsForefrontReadMode : IDlpReadModeFeature
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public bool IsMatch(string allHeaders)
        {
            var isMatch = allHeaders.Contains("X-Forefront-Antispam-Report:");
            if (isMatch)
            {
                logger.Info("MailItem contains X-Forefront-Antispam-Report. Loading Forefront module.");
            }
            return isMatch;
        }

        #region IDlpReadModeFeature Members



        /// <summary>
        /// Explicit interface implementation, so it can be called only through IDlpReadModeFeature,
        /// as DlpReadMode does.
        /// </summary>
        void IDlpReadModeFeature.SetupMessage(_MailItem mailItem, SecureMessageViewModel message, string headers)
        {
            message.State = PelleMexState.SecureDelivered;

            message.IsReading = true;
            message.IsInbox = true;
            message.PenInfo = new PenInformation
            {
                Name = "This is an Office 365 Message",
            };
            MessageRetriever.PrepopulateParticipants(mailItem, message);

            message.MsForefront = new MsForefrontViewModel
            {
                IsSenderCleared = false,
                IsSpamFree = true,
                IsMalwareFree = true
            };

            // Headers are fetched from the mail item only when the caller passes null or an empty
            // string.
            if (string.IsNullOrEmpty(headers))
            {
                headers = mailItem.GetAllXHeaders();
            }
            
            using (StringReader reader = new StringReader(headers))
            {
                string line = null;
                while ((line = reader.ReadLine()) != null)
                {
                    // Case-sensitive prefix match; "Received-SPF: Pass (sender IP is ...)" sets
                    // the flag, while "Received-SPF: Fail" leaves it false.
                    if (line.StartsWith("Received-SPF: Pass"))
                    {
                        message.MsForefront.IsSenderCleared = true;
                    }
                }
                var msForefront = message.MsForefront;
                msForefront.SenderText = (msForefront.IsSenderCleared ? MelraRiaResources.Instance["PelleMex.SecureTide.SenderKnown"] : MelraRiaResources.Instance["PelleMex.SecureTide.SenderUnknown"]);
                msForefront.SpamText = (msForefront.IsSpamFree ? MelraRiaResources.Instance["PelleMex.SecureTide.SpamFree"] : MelraRiaResources.Instance["PelleMex.SecureTide.SpamDetected"]);
                msForefront.MalwareText = (msForefront.IsMalwareFree ? MelraRiaResources.Instance["PelleMex.SecureTide.MalwareFree"] : MelraRiaResources.Instance["PelleMex.SecureTide.MalwareDetected"]);
            }
            // Unlike the Cisco feature, IsDetailsExpanded is left unchanged.
            message.MsForefrontState = torvelia.Client.ToolbarUi.ViewModels.SecureMessageModuleState.Private;
            message.IsMsForefrontExpanded = true;
            message.IsSecure = false;
            
        }
        #endregion
    }
}

/*
 * Prepares an ordinary mail item to be shown in a scan-report reading mode. IsMatch looks for the
 * scanner's X-Note line in the header text. SetupMessage then marks the message as an available
 * inbox item being read and loads its participants. It also derives sender, spam and malware flags
 * from the X-Note header lines, each paired with a resource text.
 */
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using NLog;
using System.IO;
using MailItemEx = Microsoft.Office.Interop.Outlook.MailItem;

namespace galvadex.Client.COMAddin.OL.Implementation.Features
{
    /// <summary>
    /// SecureTide reading mode support.
    /// </summary>
    class SecureTideReadMode : IDlpReadModeFeature
    {
        static Logger logger = LogManager.GetCurrentClassLogger();

        public SecureTideReadMode()
        {
        }

        public bool IsMatch(string allHeaders)
        {
            // The check is a case-sensitive substring search over the whole header block.
            var isMatch = allHeaders.Contains("X-Note: This PortalUser was scanned by AppRiver SecureTide");
            if (isMatch) logger.Info("MailItem contains X-Note: This PortalUser was scanned by AppRiver SecureTide. Loading SecureTide module.");
            return isMatch;
        }

        /// <summary>
        /// Setup normal mail item to read with SecureTide
        /// </summary>
        /// <param name="mailItem">Normal mailitem</param>
        void IDlpReadModeFeature.SetupMessage(Microsoft.Office.Interop.Outlook._MailItem mailItem, SecureMessageViewModel message, string headers)
        {
            message.State = PelleMexState.Available;
            message.IsReading = true;
            message.IsInbox = true;
            message.PenInfo = new PenInformation() { Name = "This is an Office 365 Message" };

            // Load To, Cc, Bcc
            MessageRetriever.PrepopulateParticipants(mailItem, message);

            // When no headers are passed in, they are read from the mail item's X-headers.
            if (string.IsNullOrEmpty(headers))
            {
                headers = ((MailItemEx)mailItem).GetAllXHeaders();
            }
            // The flags start as sender not cleared, spam free and malware free. Each header line
            // can only flip a flag one way, and later lines never flip it back.
            message.SecureTide = new SecureTideViewModel
            {
                IsSenderCleared = false,
                IsSpamFree = true,
                IsMalwareFree = true,
            };
            using (var sr = new StringReader(headers))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    // For example, a line starting "X-Note: SPF: Pass" sets IsSenderCleared, and a
                    // line containing both "Malware" and "Failed" clears IsMalwareFree. Because of
                    // the else-if order, a line matching the spam-failure prefix is not also
                    // tested for malware.
                    if (line.StartsWith("X-Note: SPF: Pass"))
                    {
                        message.SecureTide.IsSenderCleared = true;
                    }
                    else if (line.StartsWith("X-Note: Spam Tests Failed"))
                    {
                        message.SecureTide.IsSpamFree = false;
                    }
                    else if (line.Contains("Malware") && line.Contains("Failed"))
                    {
                        message.SecureTide.IsMalwareFree = false;
                    }
                }
            }

            // Each flag selects one of two resource keys, so the texts always match the flags
            // computed above.
            message.SecureTide.SenderText = MelraRiaResources.Instance[message.SecureTide.IsSenderCleared ? "PelleMex.SecureTide.SenderKnown" : "PelleMex.SecureTide.SenderUnknown"];
            message.SecureTide.SpamText = MelraRiaResources.Instance[message.SecureTide.IsSpamFree ? "PelleMex.SecureTide.SpamFree" : "PelleMex.SecureTide.SpamDetected"];
            message.SecureTide.MalwareText = MelraRiaResources.Instance[message.SecureTide.IsMalwareFree ? "PelleMex.SecureTide.MalwareFree" : "PelleMex.SecureTide.MalwareDetected"];
            message.SecureTideState = SecureMessageModuleState.Default;

            // Both panels open expanded, and the message is marked as not secure.
            message.IsSecureTideExpanded = true;
            message.IsDetailsExpanded = true;
            message.IsSecure = false;
        }
    }
}

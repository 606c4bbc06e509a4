using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.Client.COMAddin.OL.Implementation.Sending;

namespace galvadex.Client.COMAddin.OL.Implementation
{
    /// <summary>
    /// Puts the recall notice in place of a recalled secure message's content in its Outlook item.
    /// </summary>
    public static class RecalledMessageHandler
    {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Replaces the item's body with the recall notice (the reason when the view model has one)
        /// and its secure attachments with placeholders, then saves the item.
        /// </summary>
        public static void ReplaceBody(_MailItem mailItem, SecureMessageViewModel message)
        {
            if (mailItem == null || message == null)
            {
                logger.Info("ReplaceBody :: no mail item or message, nothing replaced.");
                return;
            }
            AddinModule.CurrentInstance.Runner.RunAndWait(mi =>
            {
                var content = string.IsNullOrEmpty(message.ErrorMessage)
                    ? MelraRiaResources.Instance.GetString(MelraRiaResourceKey.Message.MESSAGE_RECALLED_CONTENT)
                    : message.ErrorMessage;
                var body = StandardInfoTemplate.Apply(mi, message, "recall", TorveliaColours.Recall, content);

                COlUtils.SetMailFormat(mi, OlBodyFormat.olFormatHTML);
                mi.HTMLBody = body;
                if (message.Attachments.Any() || message.ESignatureDocuments.Any())
                {
                    ReplaceOlAttachments(mi, message);
                }
                mi.Save();
            }, mailItem);
        }

        /// <summary>
        /// Removes the Outlook copies of the message's secure attachments and e-signature documents
        /// and adds a placeholder (a .txt file named after each) in their stead.
        /// </summary>
        public static void ReplaceOlAttachments(_MailItem mailItem, SecureMessageViewModel message)
        {
            var names = new HashSet<string>(message.Attachments.Select(a => a.DisplayName)
                .Concat(message.ESignatureDocuments.Select(d => d.DisplayName))
                .Where(n => !string.IsNullOrEmpty(n)), StringComparer.OrdinalIgnoreCase);
            using (var cc = new CComContainer())
            {
                var attachments = cc.Add(mailItem.Attachments);
                // Outlook collections are 1-based; going backwards keeps the indexes valid while deleting.
                for (int i = attachments.Count; i >= 1; i--)
                {
                    var attachment = cc.Add(attachments[i]);
                    if (names.Contains(attachment.FileName))
                    {
                        attachment.Delete();
                    }
                }
                var tempFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(tempFolder);
                SecureMessageSendUsingRest.AddPlaceholderAttachments(false, names, message.PenInfo?.Settings?.WebAppLink, tempFolder, attachments);
            }
        }
    }
}

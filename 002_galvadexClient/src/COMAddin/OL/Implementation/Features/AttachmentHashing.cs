using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace galvadex.Client.COMAddin.OL.Implementation.Features
{
    class AttachmentHashing
    {
        private const string attachmentHashUserPropName = "e2AttachmentHashes";

        /// <summary>
        /// The hashes go into a set, so identical attachments produce one entry and order is lost.
        /// </summary>
        public ISet<string> GetAttachmentHashes(Microsoft.Office.Interop.Outlook._MailItem mailItem)
        {
            var hashes = new HashSet<string>();
            using (var cComContainer = new CComContainer())
            {
                foreach (Microsoft.Office.Interop.Outlook.Attachment attachment in cComContainer.AddRange<Microsoft.Office.Interop.Outlook.Attachment>(mailItem.Attachments))
                {
                    hashes.Add(GetAttachmentHash(attachment));
                }
            }
            return hashes;
        }

        /// <summary>
        /// Returns the MD5 of the saved file as dash-separated hex pairs, for example
        /// "9E-10-7D-...".
        /// </summary>
        public string GetAttachmentHash(Microsoft.Office.Interop.Outlook.Attachment attachment)
        {
            // Save attachment to temp file. Hash the resulting file and save it's hash value to a comparable string to store in the Secure-Message MailItem property.

            string fileName = null;
            try
            {
                // Create attachment temp file name and then save the attachment to temp file.
                fileName = Path.GetTempFileName();
                attachment.SaveAsFile(fileName);

                // Hash the temp file.
                using (var hasher = MD5.Create())
                {
                    using (var stream = File.OpenRead(fileName))
                    {
                        var hash = hasher.ComputeHash(stream);
                        return BitConverter.ToString(hash);
                    }
                }
            }
            finally
            {
                // The temp file is always deleted, even when saving or hashing throws.
                if (fileName != null && File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
            }
        }
    }
}

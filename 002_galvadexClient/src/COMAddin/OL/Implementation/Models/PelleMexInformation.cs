/*
 * Stores a list of attachment records on an Outlook mail item as JSON in a MAPI string property.
 * Load reads and deserializes that property. Save serializes the current instance into the same
 * property tag and saves the item, so both methods must use one tag for the data to round-trip.
 */
using System;
using System.Collections.Generic;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.ViewModels;
using Microsoft.Office.Interop.Outlook;
using Newtonsoft.Json;

namespace galvadex.Client.COMAddin.OL.Implementation.Models
{
    public class PelleMexInformation
    {
        #region Static Methods

        public static PelleMexInformation Load(_MailItem mailItem)
        {
            string serializedInformation = MapiHelper.GetMapiProp(mailItem, 0x6800001Fu);
            // A missing property, an empty string or the literal "0" all mean nothing is stored,
            // so null is returned. Malformed JSON also returns null rather than an exception.
            if (String.IsNullOrEmpty(serializedInformation) || serializedInformation == "0")
                return null;

            try
            {
                return JsonConvert.DeserializeObject<PelleMexInformation>(serializedInformation);
            }
            catch(System.Exception)
            {
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Backs up the pellemex attachment information.
        /// </summary>
        public void Save(_MailItem mailItem)
        {
            string output = JsonConvert.SerializeObject(this, jsonSettings);
            MapiHelper.SetMapiProp(mailItem, 0x6800001Fu, output);
            mailItem.Save();
        }

        private JsonSerializerSettings jsonSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None };
        public List<PelleMexAttachmentInformation> Attachments { get; set; }

        public PelleMexInformation()
        {
            Attachments = new List<PelleMexAttachmentInformation>();
        }
    }
}

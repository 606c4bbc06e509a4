/*
 * Defines a service message that carries three extra header values, cp-guid, e2uk and
 * email_address, on top of what CServiceMessage writes and reads. Outgoing messages are built from
 * a command plus the values, and incoming ones from raw text through Decode. AddHeaderInfo and
 * GetHeaderInfo must keep using the same element names, or the values will not round-trip.
 */
using System.Xml;

namespace galvadex.Client.COMAddin.OL.Legacy.Support
{
    public class CRequestSupportMessage : CServiceMessage
    {
        private string _sCpGuid;
        private string _sE2UK;
        private string _sEmail;

        public CRequestSupportMessage(EMail2Service eCommand, string sCpGuid, string sE2UK, string sEmail)
            : base(eCommand)
        {
            _sCpGuid = sCpGuid;
            _sE2UK = sE2UK;
            _sEmail = sEmail;
        }

        /// <summary>
        /// Uses the base parameterless constructor and gets the three values only through decoding;
        /// until something sets them they are null.
        /// </summary>
        public CRequestSupportMessage(string sRawMessage)
        {
            Decode(sRawMessage);
        }

        public CRequestSupportMessage(EMail2Service eCommand, string sRawData, string sCpGuid, string sE2UK, string sEmail)
            : base(eCommand, sRawData)
        {
            _sCpGuid = sCpGuid;
            _sE2UK = sE2UK;
            _sEmail = sEmail;
        }

        public string cpGuid { get { return _sCpGuid; } }
        public string e2uk { get { return _sE2UK; } }
        public string email_address { get { return _sEmail; } }

        /// <summary>
        /// Calls the base first so its header elements come before cp-guid, e2uk and email_address,
        /// written in that order.
        /// </summary>
        protected override void AddHeaderInfo(XmlElement xmlHeader, XmlDocument xmlDoc)
        {
            base.AddHeaderInfo(xmlHeader, xmlDoc);

            XmlElement xmlItem = xmlDoc.CreateElement("cp-guid");
            XmlText xmlText = xmlDoc.CreateTextNode(_sCpGuid);
            xmlItem.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlItem);

            xmlItem = xmlDoc.CreateElement("e2uk");
            xmlText = xmlDoc.CreateTextNode(_sE2UK);
            xmlItem.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlItem);

            xmlItem = xmlDoc.CreateElement("email_address");
            xmlText = xmlDoc.CreateTextNode(_sEmail);
            xmlItem.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlItem);
        }

        /// <summary>
        /// Reads back the three elements written by AddHeaderInfo, after the base has read its own
        /// fields.
        /// </summary>
        protected override void GetHeaderInfo(XmlNode oHeader)
        {
            base.GetHeaderInfo(oHeader);

            _sCpGuid = CEncoding.GetValue(oHeader, "cp-guid");
            _sE2UK = CEncoding.GetValue(oHeader, "e2uk");
            _sEmail = CEncoding.GetValue(oHeader, "email_address");
        }

        /// <summary>
        /// Empty override that does not call the base, so no checks run here for this message type.
        /// </summary>
        protected override void ValidateMessage()
        {
        }
    }
}

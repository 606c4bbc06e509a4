/*
 * Carries a support request as an XML service message whose header adds three texts, cp-guid, e2uk
 * and email_address, after the common command, timestamp and priority fields. Building a message
 * stores the three values, and the inherited Encode writes them through AddHeaderInfo. Receiving
 * one runs the inherited Decode, which reads them back through GetHeaderInfo.
 */
using System.Xml;
using galvadex.Utils;
using EMail2Service = galvadex.Client.COMAddin.OL.Legacy.EMail2Service;

namespace galvadex.Services.Support
{
    public class CRequestSupportMessage : CServiceMessage
    {
        //*** Properties ***
        string _sCpGuid;
        string _sE2UK;
        string _sEmail;


        public CRequestSupportMessage(EMail2Service eCommand, string sCpGuid, string sE2UK, string sEmail)
            : base(eCommand)
        {
            _sCpGuid = sCpGuid;
            _sE2UK = sE2UK;
            _sEmail = sEmail;
        }

        /// <summary>
        /// Runs the parameterless base constructor, then the envelope Decode, which fills the
        /// command, priority, timestamp and these three fields from the header and copies the
        /// payload.
        /// </summary>
        public CRequestSupportMessage(string sRawMessage)
        {
            Decode(sRawMessage);
        }

        /// <summary>
        /// The base treats sRawData as the payload only, so the three header values must be passed
        /// in here.
        /// </summary>
        public CRequestSupportMessage(EMail2Service eCommand, string sRawData, string sCpGuid, string sE2UK, string sEmail) : base(eCommand, sRawData)
        {
            _sCpGuid = sCpGuid;
            _sE2UK = sE2UK;
            _sEmail = sEmail;
        }
        //*** Properties ***
        public string cpGuid
        {
            get
            {
                return _sCpGuid;
            }
        }
        public string e2uk
        {
            get
            {
                return _sE2UK;
            }
        }
        public string email_address
        {
            get
            {
                return _sEmail;
            }
        }

        protected override void AddHeaderInfo(XmlElement xmlHeader, XmlDocument xmlDoc)
        {
            // Use base rules
            base.AddHeaderInfo(xmlHeader, xmlDoc);

            // Add CP GUID
            XmlElement xmlElement = xmlDoc.CreateElement("cp-guid");
            XmlText xmlText = xmlDoc.CreateTextNode(_sCpGuid);
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);

            // Add e2UK
            xmlElement = xmlDoc.CreateElement("e2uk");
            xmlText = xmlDoc.CreateTextNode(_sE2UK);
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);

            // Add email_address
            xmlElement = xmlDoc.CreateElement("email_address");
            xmlText = xmlDoc.CreateTextNode(_sEmail);
            xmlElement.AppendChild(xmlText);
            xmlHeader.AppendChild(xmlElement);
        }

        /// <summary>
        /// Reads by the same element names AddHeaderInfo writes, so renaming one side breaks the
        /// round trip.
        /// </summary>
        protected override void GetHeaderInfo(XmlNode oHeader)
        {
            // Use base rules
            base.GetHeaderInfo(oHeader);

            _sCpGuid = GetValue(oHeader, "cp-guid");
            _sE2UK = GetValue(oHeader, "e2uk");
            _sEmail = GetValue(oHeader, "email_address");

        }

        /// <summary>
        /// Makes no checks, so decoding never rejects a message of this type for empty or absent
        /// fields.
        /// </summary>
        protected override void ValidateMessage()
        {
        }
    }
}

/*
 * Authentication responses pair a service command with an error code and description, placing both
 * in the XML header of a CServiceMessage. The constructors set the two values directly when a
 * reply is built. AddHeaderInfo serialises them as err-code and err-desc elements after the base
 * header, and GetHeaderInfo restores them from those elements, so the element names in both
 * methods must match.
 */
using System;
using System.Xml;
using EMail2Service = galvadex.Client.COMAddin.OL.Legacy.EMail2Service;

namespace galvadex.Utils
{
    public class CResponseAuthMessage : CServiceMessage
    {
        private int _iErrCode;
        private string _sErrDesc;

        public CResponseAuthMessage(EMail2Service eCommand) : base(eCommand)
        {
            _iErrCode = 0;
            _sErrDesc = "";
        }

        public CResponseAuthMessage(EMail2Service eCommand, int iErrCode, string sErrDesc) : base(eCommand)
        {
            _iErrCode = iErrCode;
            _sErrDesc = sErrDesc;
        }

        public CResponseAuthMessage(string sRawMessage) : base(sRawMessage)
        {
        }

        /// <summary>
        /// Passes the raw data to the base but assigns no error fields, so the code stays 0 and the
        /// description stays null.
        /// </summary>
        public CResponseAuthMessage(EMail2Service eCommand, string sRawData) : base(eCommand, sRawData) { }

        public CResponseAuthMessage(EMail2Service eCommand, string sRawData, int iErrCode, string sErrDesc) : base(eCommand, sRawData)
        {
            _iErrCode = iErrCode;
            _sErrDesc = sErrDesc;
        }

        public int errCode
        {
            get
            {
                return _iErrCode;
            }
        }

        public string errDesc
        {
            get
            {
                return _sErrDesc;
            }
        }

        protected override void AddHeaderInfo(XmlElement xmlHeader, XmlDocument xmlDoc)
        {
            base.AddHeaderInfo(xmlHeader, xmlDoc);

            // The base header elements come first; these two are appended after them in this fixed
            // order.
            XmlElement nElem = xmlDoc.CreateElement("err-code");
            XmlText nText = xmlDoc.CreateTextNode(Convert.ToString(_iErrCode));
            nElem.AppendChild(nText);
            xmlHeader.AppendChild(nElem);

            nElem = xmlDoc.CreateElement("err-desc");
            nText = xmlDoc.CreateTextNode(_sErrDesc);
            nElem.AppendChild(nText);
            xmlHeader.AppendChild(nElem);
        }

        protected override void GetHeaderInfo(XmlNode oHeader)
        {
            base.GetHeaderInfo(oHeader);

            string errCode = CEncoding.GetValue(oHeader, "err-code");
            // Empty text maps to 0 rather than failing; any other text must be a valid Int32 or
            // Convert.ToInt32 throws.
            _iErrCode = errCode.Length > 0 ? Convert.ToInt32(errCode) : 0;

            // Stored exactly as CEncoding.GetValue returns it, with no default put in its place.
            _sErrDesc = CEncoding.GetValue(oHeader, "err-desc");
        }

    }
}

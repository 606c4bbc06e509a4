/*
 * Adds an error code and description to a service message and carries them in its XML header.
 * AddHeaderInfo writes them as err-code and err-desc after the base header fields, and
 * GetHeaderInfo reads them back in the same order.
 */
using galvadex.Client.COMAddin.OL.Legacy.Support;
using System;
using System.Xml;

namespace galvadex.Client.COMAddin.OL.Legacy.Support
{
    public class CResponseSupportMessage : CServiceMessage
    {
        private int _iErrCode;
        private string _sErrDesc;

        public CResponseSupportMessage(EMail2Service eCommand)
            : base(eCommand)
        {
            _iErrCode = 0;
            _sErrDesc = "";
        }

        public CResponseSupportMessage(EMail2Service eCommand, int iErrCode, string sErrDesc)
            : base(eCommand)
        {
            _iErrCode = iErrCode;
            _sErrDesc = sErrDesc;
        }

        /// <summary>
        /// The error fields are not assigned here, so they stay 0 and null unless GetHeaderInfo
        /// later fills them.
        /// </summary>
        public CResponseSupportMessage(string sRawMessage)
            : base(sRawMessage)
        {

        }

        public CResponseSupportMessage(EMail2Service eCommand, string sRawData)
            : base(eCommand, sRawData)
        {
        }

        public CResponseSupportMessage(EMail2Service eCommand, string sRawData,
            int iErrCode, string sErrDesc)
            : base(eCommand, sRawData)
        {
            _iErrCode = iErrCode;
            _sErrDesc = sErrDesc;
        }

        public int errCode
        {
            get { return _iErrCode; }
        }

        public string errDesc
        {
            get { return _sErrDesc; }
        }

        protected override void AddHeaderInfo(XmlElement xmlHeader, XmlDocument xmlDoc)
        {
            // Base header fields go first, so the error elements always follow them.
            base.AddHeaderInfo(xmlHeader, xmlDoc);

            XmlElement elem = xmlDoc.CreateElement("err-code");
            // The code is written as decimal text, for example 404 becomes "404", which
            // GetHeaderInfo converts back.
            XmlText ecode = xmlDoc.CreateTextNode(_iErrCode.ToString());
            elem.AppendChild(ecode);
            xmlHeader.AppendChild(elem);

            elem = xmlDoc.CreateElement("err-desc");
            ecode = xmlDoc.CreateTextNode(_sErrDesc);
            elem.AppendChild(ecode);
            xmlHeader.AppendChild(elem);
        }

        protected override void GetHeaderInfo(XmlNode oHeader)
        {
            base.GetHeaderInfo(oHeader);

            string sTmp = CEncoding.GetValue(oHeader, "err-code");
            // An empty value yields 0, while non-numeric text such as "x" makes Convert.ToInt32
            // throw a FormatException.
            _iErrCode = (sTmp.Length > 0) ? Convert.ToInt32(sTmp) : 0;
            _sErrDesc = CEncoding.GetValue(oHeader, "err-desc");
        }
    }
}

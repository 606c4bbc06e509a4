/*
 * Mirrors the auth response: a service message extended with an error code and description stored
 * in two header elements. Serialization appends err-code and err-desc after the base header, and
 * parsing reads the same two names back, so renaming one side breaks round trips.
 */
using System;
using System.Xml;

namespace galvadex.API.Deprecated
{
    public class CResponseSupportMessage : CServiceMessage
    {
        #region DataMembers

        private int _iErrCode;
        private string _sErrDesc;

        #endregion
        
        #region Constructors
        
        public CResponseSupportMessage(EMail2Service eCommand) : base(eCommand)
        {
            _iErrCode = 0;
            _sErrDesc = "";
        }

        public CResponseSupportMessage(EMail2Service eCommand, int iErrCode, string sErrDesc) : base(eCommand)
        {
            _iErrCode = iErrCode;
            _sErrDesc = sErrDesc;
        }

        public CResponseSupportMessage(string sRawMessage) : base(sRawMessage) {}

        /// <summary>
        /// The empty body assigns nothing, so the error fields keep whatever the base constructor
        /// left them with, which defaults to 0 and null.
        /// </summary>
        public CResponseSupportMessage(EMail2Service eCommand, string sRawData) : base(eCommand, sRawData) {}

        public CResponseSupportMessage(EMail2Service eCommand, string sRawData, int iErrCode, string sErrDesc) : base(eCommand, sRawData)
        {
            _iErrCode = iErrCode;
            _sErrDesc = sErrDesc;
        }

        #endregion

        #region Properties

        public int errCode
        {
            get{return _iErrCode;}
        }

        public string errDesc
        {
            get{return _sErrDesc;}
        }

        #endregion

        #region Serialization
        
        /// <summary>
        /// Calling base first keeps the inherited header fields ahead of the error elements. The
        /// code is written as its decimal ToString, such as "-1" for -1.
        /// </summary>
        protected override void AddHeaderInfo(XmlElement xmlHeader, XmlDocument xmlDoc)
        {
            base.AddHeaderInfo(xmlHeader, xmlDoc);

            XmlElement xe = xmlDoc.CreateElement("err-code");
            XmlText xt = xmlDoc.CreateTextNode(_iErrCode.ToString());
            xe.AppendChild(xt);
            xmlHeader.AppendChild(xe);

            xe = xmlDoc.CreateElement("err-desc");
            xt = xmlDoc.CreateTextNode(_sErrDesc);
            xe.AppendChild(xt);            
            xmlHeader.AppendChild(xe);
        }
    
        protected override void GetHeaderInfo(XmlNode oHeader)
        {
            base.GetHeaderInfo(oHeader);
                    
            string sErrCode = galvadex.Utils.Deprecated.CEncoding.GetValue(oHeader, "err-code");
            // Empty code text becomes 0, while non-numeric text throws a FormatException from
            // Convert.ToInt32.
            _iErrCode = (sErrCode.Length > 0) ? Convert.ToInt32(sErrCode) : 0;
            _sErrDesc = galvadex.Utils.Deprecated.CEncoding.GetValue(oHeader, "err-desc");
        }

        #endregion
    
    }
}

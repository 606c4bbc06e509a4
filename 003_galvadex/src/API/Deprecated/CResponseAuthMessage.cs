/*
 * Carries an error code and description alongside a service message by extending the base header
 * with two elements. AddHeaderInfo writes them after the base header content, and GetHeaderInfo
 * reads them back under the same names, so the two methods must stay in step.
 */
using System;
using System.Xml;

namespace galvadex.API.Deprecated
{
    public class CResponseAuthMessage : CServiceMessage
    {
        #region DataMembers

        private int _iErrCode;
        private string _sErrDesc;

        #endregion
        
        #region Constructors
        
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

        /// <summary>
        /// No error fields are set here, so unless the base sets them they remain 0 and null rather
        /// than 0 and empty.
        /// </summary>
        public CResponseAuthMessage(string sRawMessage) : base(sRawMessage) {}

        public CResponseAuthMessage(EMail2Service eCommand, string sRawData) : base(eCommand, sRawData) {}

        public CResponseAuthMessage(EMail2Service eCommand, string sRawData, int iErrCode, string sErrDesc) : base(eCommand, sRawData)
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
        /// Base content is written first, so the error elements follow it. For code 5 and
        /// description "busy", the header gains err-code "5" and then err-desc "busy".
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
            // An empty err-code yields 0, while text that is not an integer makes Convert.ToInt32
            // throw.
            _iErrCode = (sErrCode.Length > 0) ? Convert.ToInt32(sErrCode) : 0;
            _sErrDesc = galvadex.Utils.Deprecated.CEncoding.GetValue(oHeader, "err-desc");
        }

        #endregion
    
    }
}

/*
 * Defines the custauth request, whose payload carries a customer authorization code, the current
 * authorization GUID, a seed key and an admin user name. The request object passes the custauth
 * command string, token and timestamp to the CSvcReqObj base.
 */
using System;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;

namespace galvadex.Services.AuthServices
{
    public class CSvcReqDataCustAuth : CSvcReqData
    {
        private string _sCustAuthCode;
        /// <summary>
        /// Exposed under the property name curAuthGuid, which does not match this field's name.
        /// </summary>
        private string _sCurrentAuthGuid;
        private string _sSeedKey;
        private string _sAdminUser;

        public CSvcReqDataCustAuth()
            : base()
        {
        }
        public string custAuthCode
        {
            get { return _sCustAuthCode; }
            set { _sCustAuthCode = value; }
        }
        public string curAuthGuid
        {
            get { return _sCurrentAuthGuid; }
            set { _sCurrentAuthGuid = value; }
        }
        public string seedKey
        {
            get { return _sSeedKey; }
            set { _sSeedKey = value; }
        }
        public string adminUser
        {
            get { return _sAdminUser; }
            set { _sAdminUser = value; }
        }
    }

    /// <summary>
    /// A request to authorize a customer
    /// </summary>
    public class CSvcReqObjCustAuth : CSvcReqObj
    {
        protected CSvcReqDataCustAuth _oData;

        public static string commandStr
        {
            get { return "custauth"; }
        }

        public CSvcReqObjCustAuth()
            : base()
        {
        }

        public CSvcReqObjCustAuth(string sToken, DateTime dtTimeStamp)
            : base(commandStr, sToken, dtTimeStamp)
        {
            // The full constructor creates an empty payload, and all four of its fields stay null
            // until they are set through data.
            _oData = new CSvcReqDataCustAuth();
        }

        public CSvcReqDataCustAuth data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}

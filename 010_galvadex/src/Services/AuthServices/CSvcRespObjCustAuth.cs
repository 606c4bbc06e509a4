/*
 * Defines the response to custauth, whose payload returns a seed token and a new authorization
 * GUID. Both constructors take the command from CSvcReqObjCustAuth.commandStr and create an empty
 * payload; the second also gives the CSvcRespObj base a timestamp, error code and message.
 */
using System;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;

namespace galvadex.Services.AuthServices
{
    public class CSvcRespDataCustAuth : CSvcRespData
    {
        private string _sSeedToken;
        /// <summary>
        /// Both strings start null and are set by the code that builds the response.
        /// </summary>
        private string _sNewAuthGuid;

        public CSvcRespDataCustAuth()
        {
        }
        public string seedToken
        {
            get { return _sSeedToken; }
            set { _sSeedToken = value; }
        }
        public string newAuthGuid
        {
            get { return _sNewAuthGuid; }
            set { _sNewAuthGuid = value; }
        }
    }

    /// <summary>
    /// Response to a request to authorize a customer.
    /// </summary>
    public class CSvcRespObjCustAuth : CSvcRespObj
    {
        protected CSvcRespDataCustAuth _oData;

        public CSvcRespObjCustAuth()
                : base(CSvcReqObjCustAuth.commandStr)
        {
            _oData = new CSvcRespDataCustAuth();
        }

        public CSvcRespObjCustAuth(DateTime dtTimeStamp, int iErrCode, string sErrMsg)
                : base(CSvcReqObjCustAuth.commandStr, dtTimeStamp, iErrCode, sErrMsg)
        {
            _oData = new CSvcRespDataCustAuth();
        }

        public CSvcRespDataCustAuth data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}

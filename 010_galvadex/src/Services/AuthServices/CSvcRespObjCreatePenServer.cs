/*
 * Wraps a CSvcRespDataCreatePenServer payload in a response whose command comes from
 * CSvcReqObjCreatePenServer.commandStr. Both constructors create the payload, and the second also
 * passes a timestamp, error code and message to the CSvcRespObj base.
 */
using System;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;

namespace galvadex.Services.AuthServices
{
    /// <summary>
    /// Responds to a request to create a PEN server.
    /// </summary>
    public class CSvcRespObjCreatePenServer : CSvcRespObj
    {
        protected CSvcRespDataCreatePenServer _oData;

        public CSvcRespObjCreatePenServer()
                : base(CSvcReqObjCreatePenServer.commandStr)
        {
            // Created here so data is non-null on any newly built response.
            _oData = new CSvcRespDataCreatePenServer();
        }

        public CSvcRespObjCreatePenServer(DateTime dtTimeStamp, int iErrCode, string sErrMsg)
                : base(CSvcReqObjCreatePenServer.commandStr, dtTimeStamp, iErrCode, sErrMsg)
        {
            _oData = new CSvcRespDataCreatePenServer();
        }

        public CSvcRespDataCreatePenServer data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}

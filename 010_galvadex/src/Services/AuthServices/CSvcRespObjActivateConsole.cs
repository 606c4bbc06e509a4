/*
 * Defines the response to activateconsole: an empty payload type and a response object that names
 * its command through CSvcReqObjActivateConsole.commandStr. One constructor passes only the
 * command; the other also passes a timestamp, error code and error message to the CSvcRespObj
 * base.
 */
using System;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;

namespace galvadex.Services.AuthServices
{
    public class CSvcRespDataActivateConsole : CSvcRespData
    {
        public CSvcRespDataActivateConsole()
        {
        }
    }

    /// <summary>
    /// Responds to a request to activate a PEN console.
    /// </summary>
    public class CSvcRespObjActivateConsole : CSvcRespObj
    {
        protected CSvcRespDataActivateConsole _oData;

        /// <summary>
        /// Both constructors create the payload, so data is non-null on a newly built response.
        /// </summary>
        public CSvcRespObjActivateConsole() : base(CSvcReqObjActivateConsole.commandStr)
        {
            _oData = new CSvcRespDataActivateConsole();
        }

        public CSvcRespObjActivateConsole(DateTime dtTimeStamp, int iErrCode, string sErrMsg) : base(CSvcReqObjActivateConsole.commandStr, dtTimeStamp, iErrCode, sErrMsg)
        {
            _oData = new CSvcRespDataActivateConsole();
        }

        public CSvcRespDataActivateConsole data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}

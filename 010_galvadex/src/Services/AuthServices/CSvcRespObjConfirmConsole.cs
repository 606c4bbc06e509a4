/*
 * Defines the response to confirmconsole, whose payload returns a single key string. Both
 * constructors use CSvcReqObjConfirmConsole.commandStr as the command and create an empty payload;
 * the second adds a timestamp, error code and message for the CSvcRespObj base.
 */
using System;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;

namespace galvadex.Services.AuthServices
{
    public class CSvcRespDataConfirmConsole : CSvcRespData
    {
        /// <summary>
        /// Null until the code building the response assigns it, including on error responses made
        /// with the three-argument constructor.
        /// </summary>
        private string _sKey;

        public CSvcRespDataConfirmConsole()
        {
        }
        public string key
        {
            get { return _sKey; }
            set { _sKey = value; }
        }
    }

    /// <summary>
    /// Responds to a request to confirm a PEN console. Contains the key.
    /// </summary>
    public class CSvcRespObjConfirmConsole : CSvcRespObj
    {
        protected CSvcRespDataConfirmConsole _oData;

        public CSvcRespObjConfirmConsole() : base(CSvcReqObjConfirmConsole.commandStr)
        {
            _oData = new CSvcRespDataConfirmConsole();
        }

        public CSvcRespObjConfirmConsole(DateTime dtTimeStamp, int iErrCode, string sErrMsg) : base(CSvcReqObjConfirmConsole.commandStr, dtTimeStamp, iErrCode, sErrMsg)
        {
            _oData = new CSvcRespDataConfirmConsole();
        }

        public CSvcRespDataConfirmConsole data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}

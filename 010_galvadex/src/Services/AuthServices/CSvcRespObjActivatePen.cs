/*
 * Defines the response to activatepen, whose payload carries a GUID and a video folder. Both
 * constructors name the command through CSvcReqObjActivatePen.commandStr and create an empty
 * payload; the second also hands a timestamp, error code and message to the CSvcRespObj base.
 */
using System;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;

namespace galvadex.Services.AuthServices
{
    public class CSvcRespDataActivatePen : CSvcRespData
    {
        /// <summary>
        /// Plain strings set by the code that builds the response; both start null.
        /// </summary>
        private string _sGuid;
        private string _sVideoFolder;

        public CSvcRespDataActivatePen()
        {
        }
        public string guid
        {
            get { return _sGuid; }
            set { _sGuid = value; }
        }
        public string videoFolder
        {
            get { return _sVideoFolder; }
            set { _sVideoFolder = value; }
        }
    }

    /// <summary>
    /// Responds to a request to activate a new PEN.
    /// </summary>
    public class CSvcRespObjActivatePen : CSvcRespObj
    {
        protected CSvcRespDataActivatePen _oData;

        public CSvcRespObjActivatePen()
            : base(CSvcReqObjActivatePen.commandStr)
        {
            _oData = new CSvcRespDataActivatePen();
        }

        public CSvcRespObjActivatePen(DateTime dtTimeStamp, int iErrCode, string sErrMsg)
            : base(CSvcReqObjActivatePen.commandStr, dtTimeStamp, iErrCode, sErrMsg)
        {
            _oData = new CSvcRespDataActivatePen();
        }

        public CSvcRespDataActivatePen data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}

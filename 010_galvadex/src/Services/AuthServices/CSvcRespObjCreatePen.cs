/*
 * Defines the response to createpen, which returns a video folder and a GUID. Both constructors
 * take the command name from CSvcReqObjCreatePen.commandStr and create an empty payload; the
 * second also passes a timestamp, error code and message to the CSvcRespObj base.
 */
using System;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;

namespace galvadex.Services.AuthServices
{
    public class CSvcRespDataCreatePen : CSvcRespData
    {
        private string _sVideoFolder;
        private string _sGuid;

        public CSvcRespDataCreatePen()
        {
        }
        public string videoFolder
        {
            get { return _sVideoFolder; }
            set { _sVideoFolder = value; }
        }
        public string guid
        {
            get { return _sGuid; }
            set { _sGuid = value; }
        }
    }

    /// <summary>
    /// Responds to a request to create a new PEN.
    /// </summary>
    public class CSvcRespObjCreatePen : CSvcRespObj
    {
        protected CSvcRespDataCreatePen _oData;

        /// <summary>
        /// Using the request's commandStr keeps this response's command name in step with the
        /// request if that string changes.
        /// </summary>
        public CSvcRespObjCreatePen()
            : base(CSvcReqObjCreatePen.commandStr)
        {
            _oData = new CSvcRespDataCreatePen();
        }

        public CSvcRespObjCreatePen(DateTime dtTimeStamp, int iErrCode, string sErrMsg)
            : base(CSvcReqObjCreatePen.commandStr, dtTimeStamp, iErrCode, sErrMsg)
        {
            _oData = new CSvcRespDataCreatePen();
        }

        public CSvcRespDataCreatePen data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}

/*
 * Defines a response with a single token in its payload. Both constructors name the command
 * through CSvcReqObjGetSeedKey.commandStr, which is downloadinfo, and create an empty payload; the
 * second also passes a timestamp, error code and message to the CSvcRespObj base.
 */
using System;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;

namespace galvadex.Services.AuthServices
{
    public class CSvcRespDataGetSPFiles : CSvcRespData
    {
        private string _sToken;

        public CSvcRespDataGetSPFiles()
        {
        }
        public string token
        {
            get { return _sToken; }
            set { _sToken = value; }
        }
    }

    /// <summary>
    /// Response to a request for sendPortal files.
    /// </summary>
    public class CSvcRespObjGetSPFiles : CSvcRespObj
    {
        protected CSvcRespDataGetSPFiles _oData;

        /// <summary>
        /// The command string comes from the GetSeedKey request class rather than
        /// CSvcReqObjGetSPFiles, so this response reports downloadinfo.
        /// </summary>
        public CSvcRespObjGetSPFiles()
                : base(CSvcReqObjGetSeedKey.commandStr)
        {
            _oData = new CSvcRespDataGetSPFiles();
        }

        public CSvcRespObjGetSPFiles(DateTime dtTimeStamp, int iErrCode, string sErrMsg)
                : base(CSvcReqObjGetSeedKey.commandStr, dtTimeStamp, iErrCode, sErrMsg)
        {
            _oData = new CSvcRespDataGetSPFiles();
        }

        public CSvcRespDataGetSPFiles data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}

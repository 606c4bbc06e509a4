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
    public class CSvcRespDataGetE2SFiles : CSvcRespData
    {
        private string _sToken;

        public CSvcRespDataGetE2SFiles()
        {
        }
        public string token
        {
            get { return _sToken; }
            set { _sToken = value; }
        }
    }

    /// <summary>
    /// Response to a request for E2S files.
    /// </summary>
    public class CSvcRespObjGetE2SFiles : CSvcRespObj
    {
        protected CSvcRespDataGetE2SFiles _oData;

        /// <summary>
        /// The command string comes from the GetSeedKey request class rather than
        /// CSvcReqObjGetE2SFiles, so this response reports downloadinfo.
        /// </summary>
        public CSvcRespObjGetE2SFiles()
                : base(CSvcReqObjGetSeedKey.commandStr)
        {
            _oData = new CSvcRespDataGetE2SFiles();
        }

        public CSvcRespObjGetE2SFiles(DateTime dtTimeStamp, int iErrCode, string sErrMsg)
                : base(CSvcReqObjGetSeedKey.commandStr, dtTimeStamp, iErrCode, sErrMsg)
        {
            _oData = new CSvcRespDataGetE2SFiles();
        }

        public CSvcRespDataGetE2SFiles data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}

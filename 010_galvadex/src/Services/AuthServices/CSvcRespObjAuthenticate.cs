/*
 * Defines the response to authenticate, whose payload returns a token plus current E2S and SP
 * version values. Both constructors name the command through CSvcReqObjAuthenticate.commandStr and
 * build the payload with an empty-string token. The second also passes a timestamp, error code and
 * message to the CSvcRespObj base.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;

namespace galvadex.Services.AuthServices
{
    public class CSvcRespDataAuthenticate : CSvcRespData
    {
        private string _sToken;
        private string _sCurrentE2SVersion;
        /// <summary>
        /// An int despite the s prefix, while currentE2SVersion is a string, so the two versions
        /// are held in different types.
        /// </summary>
        private int _sCurrentSPVersion;

        public CSvcRespDataAuthenticate()
        {
        }
        public CSvcRespDataAuthenticate(string sToken)
        {
            _sToken = sToken;
        }
        public string token
        {
            get { return _sToken; }
            set { _sToken = value; }
        }
        public string currentE2SVersion
        {
            get { return _sCurrentE2SVersion; }
            set { _sCurrentE2SVersion = value; }
        }
        public int currentSPVersion
        {
            get { return _sCurrentSPVersion; }
            set { _sCurrentSPVersion = value; }
        }
    }

    /// <summary>
    /// Responds to a request for authentication from a PEN server.
    /// </summary>
    public class CSvcRespObjAuthenticate : CSvcRespObj
    {
        protected CSvcRespDataAuthenticate _oData;

        public CSvcRespObjAuthenticate() : base(CSvcReqObjAuthenticate.commandStr)
        {
            // The token starts as string.Empty rather than null, so reading data.token on a fresh
            // response returns an empty string.
            _oData = new CSvcRespDataAuthenticate(string.Empty);
        }

        public CSvcRespObjAuthenticate(DateTime dtTimeStamp, int iErrCode, string sErrMsg) : base(CSvcReqObjAuthenticate.commandStr, dtTimeStamp, iErrCode, sErrMsg)
        {
            _oData = new CSvcRespDataAuthenticate(string.Empty);
        }

        public CSvcRespDataAuthenticate data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}

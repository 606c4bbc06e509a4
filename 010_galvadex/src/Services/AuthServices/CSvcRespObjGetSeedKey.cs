/*
 * Defines the response to the downloadinfo command, whose payload holds one token. Both
 * constructors use CSvcReqObjGetSeedKey.commandStr and create an empty payload; the second also
 * hands a timestamp, error code and message to the CSvcRespObj base.
 */
using System;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;

namespace galvadex.Services.AuthServices
{
    public class CSvcRespDataGetSeedKey : CSvcRespData
    {
        /// <summary>
        /// Starts null, including on responses built with the error constructor, until it is
        /// assigned through data.
        /// </summary>
        private string _sToken;

        public CSvcRespDataGetSeedKey()
        {
        }
        public string token
        {
            get { return _sToken; }
            set { _sToken = value; }
        }
    }

    /// <summary>
    /// Response to a request for download info.
    /// </summary>
    public class CSvcRespObjGetSeedKey : CSvcRespObj
    {
        protected CSvcRespDataGetSeedKey _oData;

        public CSvcRespObjGetSeedKey()
                : base(CSvcReqObjGetSeedKey.commandStr)
        {
            _oData = new CSvcRespDataGetSeedKey();
        }

        public CSvcRespObjGetSeedKey(DateTime dtTimeStamp, int iErrCode, string sErrMsg)
                : base(CSvcReqObjGetSeedKey.commandStr, dtTimeStamp, iErrCode, sErrMsg)
        {
            _oData = new CSvcRespDataGetSeedKey();
        }

        public CSvcRespDataGetSeedKey data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}

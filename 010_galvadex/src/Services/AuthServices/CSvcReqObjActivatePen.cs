/*
 * Defines the activatepen request, whose payload carries a single authorization code. The request
 * object hands the activatepen command string, token and timestamp to the CSvcReqObj base and
 * starts with an empty payload whose authCode is then set through data.
 */
using System;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;

namespace galvadex.Services.AuthServices
{
    public class CSvcReqDataActivatePen : CSvcReqData
    {
        private string _sAuthCode;

        public CSvcReqDataActivatePen()
            : base()
        {
        }
        public string authCode
        {
            get { return _sAuthCode; }
            set { _sAuthCode = value; }
        }
    }

    /// <summary>
    /// A request to activate a new PEN.
    /// </summary>
    public class CSvcReqObjActivatePen : CSvcReqObj
    {
        protected CSvcReqDataActivatePen _oData;

        /// <summary>
        /// CSvcRespObjActivatePen passes this same string to its base in both constructors, so the
        /// request and its response carry matching command names.
        /// </summary>
        public static string commandStr
        {
            get { return "activatepen"; }
        }

        public CSvcReqObjActivatePen()
            : base()
        {
        }

        public CSvcReqObjActivatePen(string sToken, DateTime dtTimeStamp, string sServerGuid, string sPassword)
            : base(commandStr, sToken, dtTimeStamp)
        {
            _oData = new CSvcReqDataActivatePen();
        }

        public CSvcReqDataActivatePen data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}

/*
 * Defines the authenticate request, which carries a server GUID and a password alongside the token
 * and timestamp held by the CSvcReqObj base. Unlike most requests here, the full constructor fills
 * the payload directly from its arguments rather than leaving it empty for the caller.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;

namespace galvadex.Services.AuthServices
{
    public class CSvcReqDataAuthenticate : CSvcReqData
    {
        protected string _sServerGuid;
        private string _sPassword;

        public CSvcReqDataAuthenticate()
            : base()
        {
        }
        /// <summary>
        /// Has no explicit base call, but C# still runs the parameterless CSvcReqData constructor
        /// implicitly before these two assignments.
        /// </summary>
        public CSvcReqDataAuthenticate(string sServerGuid, string sPassword)
        {
            _sServerGuid = sServerGuid;
            _sPassword = sPassword;
        }
        public string serverGuid
        {
            get { return _sServerGuid; }
            set { _sServerGuid = value; }
        }
        public string password
        {
            get { return _sPassword; }
            set { _sPassword = value; }
        }
    }

    /// <summary>
    /// Sent from PEN server to PEN directory to autheticate with current token.
    /// </summary>
    public class CSvcReqObjAuthenticate : CSvcReqObj
    {
        /// <summary>
        /// Null after the parameterless constructor; the four-argument constructor sets it from its
        /// server GUID and password arguments.
        /// </summary>
        protected CSvcReqDataAuthenticate _oData;

        public static string commandStr
        {
            get { return "authenticate"; }
        }

        public CSvcReqObjAuthenticate()
            : base()
        {
        }

        public CSvcReqObjAuthenticate(string sToken, DateTime dtTimeStamp, string sServerGuid, string sPassword)
            : base(commandStr, sToken, dtTimeStamp)
        {
            _oData = new CSvcReqDataAuthenticate(sServerGuid, sPassword);
        }

        public CSvcReqDataAuthenticate data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}

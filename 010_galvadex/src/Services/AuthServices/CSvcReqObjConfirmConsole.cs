/*
 * Defines the confirmconsole request, whose payload holds an authorization code and a password.
 * The request object supplies the confirmconsole command string, token and timestamp to the
 * CSvcReqObj base.
 */
using System;
using Newtonsoft.Json;

using galvadex.Security;
using galvadex.DataStructures;

namespace galvadex.Services.AuthServices
{
    public class CSvcReqDataConfirmConsole : CSvcReqData
    {
        private string _sAuthCode;
        private string _sPassword;

        public CSvcReqDataConfirmConsole()
            : base()
        {
        }
        public string authCode
        {
            get { return _sAuthCode; }
            set { _sAuthCode = value; }
        }
        public string password
        {
            get { return _sPassword; }
            set { _sPassword = value; }
        }
    }

    /// <summary>
    /// After receiving email with authorization code, a request sent to server with code and password.
    /// </summary>
    public class CSvcReqObjConfirmConsole : CSvcReqObj
    {
        protected CSvcReqDataConfirmConsole _oData;

        /// <summary>
        /// CSvcRespObjConfirmConsole also passes this string to its base, so its responses name the
        /// same command.
        /// </summary>
        public static string commandStr
        {
            get { return "confirmconsole"; }
        }

        public CSvcReqObjConfirmConsole()
            : base()
        {
        }

        public CSvcReqObjConfirmConsole(string sToken, DateTime dtTimeStamp, string sServerGuid, string sPassword)
            : base(commandStr, sToken, dtTimeStamp)
        {
            // The payload starts empty: authCode and password stay null until they are assigned
            // through data.
            _oData = new CSvcReqDataConfirmConsole();
        }

        public CSvcReqDataConfirmConsole data
        {
            get { return _oData; }
            set { _oData = value; }
        }
    }
}

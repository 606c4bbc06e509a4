#region ' CBaseAuthServices Summary '
/// <summary>
/// Implements the base class for e2cas's calls to remote services. Creates a single communication channel for all derived calls to the
/// e2cas interface. Maintains the session token and communication URLs. Communcates to all services via a common json format and derives those 
/// errors for the caller.   
/// </summary>
#endregion

using System;
using galvadex.Utils;
using ZendaVo.Common.Serialization;

namespace galvadex.Services.AuthServices
{
    /// <summary>
    /// Holds only static state that every derived service shares: the active e2cas endpoint and the
    /// session token. DoCall serializes a request, posts it to that endpoint and picks the response
    /// type from the request's command. It reports transport, parse and application failures
    /// through the same two out parameters and returns null in each failure case. Because the state
    /// is static, changing the endpoint or token affects every later call from any derived class.
    /// </summary>
    public class CBaseAuthServices
    {
        /// <summary>
        /// The default endpoint, used until SetE2CAS selects another one. Every URL property below
        /// is computed from the current value on each read.
        /// </summary>
        static private string _e2casURL = "https://secure.mailservice.example/auth/api.aspx";
        static protected string e2casURL
        {
            get
            {
                return _e2casURL;
            }
        }
        /// <summary>
        /// Chooses the endpoint from a fixed set of keys. The key is upper-cased first, so letter
        /// case in the key does not matter. A key outside the set leaves the current endpoint
        /// unchanged and only writes a warning to the log. A null key throws at ToUpper, because
        /// nothing checks for it first.
        /// </summary>
        static public void SetE2CAS(string sID)
        {
            sID = sID.ToUpper();
            if ("DEV-AUTHORITY-KEY-PLACEHOLDER" == sID)
                _e2casURL = "http://dev-host.example/authority/api.aspx";
            else if ("PREPROD-AUTHORITY-KEY-PLACEHOLDER" == sID)
                _e2casURL = "https://www.authority.example/preprod/api.aspx";
            else if ("PROD-AUTHORITY-KEY-PLACEHOLDER" == sID)
                _e2casURL = "https://www.authority.example/api.aspx";
            else if ("SECURE-AUTHORITY-KEY-PLACEHOLDER" == sID)
                _e2casURL = "https://secure.mailservice.example/auth/api.aspx";
            else if ("00000000-0000-0000-0000-000000000000" == sID)
                _e2casURL = "https://secure.mailservice.example/authproxy/api.aspx";
            else
                CLog.Log("System Warning. Attempt to reset the e2CAS URL to a non-authorized location. Key: " + sID);
        }
        /// <summary>
        /// Built by text replacement: "/api.aspx" in the current endpoint becomes the downloads
        /// page, so the result follows whichever endpoint SetE2CAS last chose. String.Replace
        /// changes every occurrence, and an endpoint without "/api.aspx" comes back unchanged.
        /// </summary>
        public static string downloadUrl
        {
            get
            {
                return e2casURL.Replace("/api.aspx", "/downloads/download.aspx");
            }
        }
        /// <summary>
        /// Uses the same replacement as downloadUrl, but points at the seed page in the same
        /// downloads folder.
        /// </summary>
        public static string downloadSeedUrl
        {
            get
            {
                return e2casURL.Replace("/api.aspx", "/downloads/seed.aspx");
            }
        }
        /// <summary>
        /// Removes "/api.aspx", which leaves the endpoint's folder path with no trailing slash.
        /// </summary>
        public static string oldAPIe2casUrl
        {
            get
            {
                return e2casURL.Replace("/api.aspx", "");
            }
        }
        /// <summary>
        /// Null until a derived class calls SetSessionToken. As a static field it is one value for
        /// the whole process.
        /// </summary>
        static private string _sessionToken = null;
        static protected string sessionToken
        {
            get
            {
                return _sessionToken;
            }
        }

        /// <summary>
        /// Protected, so only derived service classes can store the token. Passing null or an empty
        /// string makes isAuthenticated false again.
        /// </summary>
        static protected void SetSessionToken(string sToken)
        {
            _sessionToken = sToken;
        }
        /// <summary>
        /// True only while a non-empty token is stored. It does not ask the server whether the
        /// token is still accepted.
        /// </summary>
        public static bool isAuthenticated
        {
            get
            {
                return _sessionToken != null && _sessionToken.Length > 0;
            }
        }

        /// <summary>
        /// Protected, so the class can only be created as the base of a service class; all of its
        /// state is static.
        /// </summary>
        protected CBaseAuthServices()
        {
        }

        /// <summary>
        /// Passes 0 as the timeout, so the per-command rule in the other overload picks the
        /// timeout.
        /// </summary>
        protected static CSvcRespObj DoCall(CSvcReqObj request, out int iErrCode, out string sErrMsg)
        {
            return DoCall(request, 0, out iErrCode, out sErrMsg);
        }

        /// <summary>
        /// On success it returns the typed response with iErrCode 0 and sErrMsg empty. It sets
        /// iErrCode to -2 for an empty reply, a transport message, a parse failure, or a command
        /// with no mapped response type. It passes through the server's own errCode for an
        /// application error, and uses 666 for any other exception. Every failure is logged and
        /// returns null.
        /// </summary>
        protected static CSvcRespObj DoCall(CSvcReqObj request, int iTimeoutSeconds, out int iErrCode, out string sErrMsg)
        {
            // The outputs are reset first so that the success path leaves them at 0 and empty.
            iErrCode = 0;
            sErrMsg = "";

            try
            {
                // The whole request, header included (command, token and timestamp), becomes one
                // serialized text body.
                string sRequest = Serializer.Serialize(request);

                // The serialized text is posted as one data block set through SetSingleData.
                CHttpPostRequest http = new CHttpPostRequest(EFormEncType.etSingle);
                http.SetSingleData(sRequest);

                // An explicit timeout always wins. Without one, only the CSvcReqObjCreatePen
                // command gets 60 seconds, and every other command keeps CHttpPostRequest's own
                // default. Example: DoCall(req, 0, ...) for a create-pen request uses 60, while
                // DoCall(req, 30, ...) uses 30 for any command.
                if (iTimeoutSeconds > 0)
                    http.timeOut = iTimeoutSeconds;
                else if (request.header.command == CSvcReqObjCreatePen.commandStr)
                    http.timeOut = 60;

                // sErrMsg is passed by ref so GetUrl can fill it. e2casURL is read here at call
                // time, so a SetE2CAS call between two requests changes where the second one goes.
                string sOutput = http.GetUrl(e2casURL, true, ref sErrMsg);


                // An empty body, or any message from GetUrl, counts as a transport failure, even
                // when some output did arrive.
                if (sOutput.Length == 0 || sErrMsg.Length > 0)
                {
                    iErrCode = -2;

                    CLog.Log(String.Format(
                        "DoCall communication error:\n" +
                        " - Command: {2}\n" +
                        " - Raw output: {0}\n" +
                        " - Error Message: {1}",
                        sOutput, sErrMsg, request.header.command));

                    return null;
                }


                // Stays null when the command matches none of the branches below, and the null
                // check after this try turns that into an error.
                CSvcRespObj oResponse = null;

                try
                {
                    // The concrete response type is chosen by exact, case-sensitive comparison
                    // with each request class's commandStr. A new command therefore needs its own
                    // branch here, or its replies end in the "Command does not exists" error.
                    if (request.header.command == CSvcReqObjActivateConsole.commandStr)
                    {
                        oResponse = Serializer.Deserialize<CSvcRespObjActivateConsole>(sOutput);
                    }
                    else if (request.header.command == CSvcReqObjConfirmConsole.commandStr)
                    {
                        oResponse = Serializer.Deserialize<CSvcRespObjConfirmConsole>(sOutput);
                    }
                    else if (request.header.command == CSvcReqObjAuthenticate.commandStr)
                    {
                        oResponse = Serializer.Deserialize<CSvcRespObjAuthenticate>(sOutput);
                    }
                    else if (request.header.command == CSvcReqObjCreatePenServer.commandStr)
                    {
                        oResponse = Serializer.Deserialize<CSvcRespObjCreatePenServer>(sOutput);
                    }
                    else if (request.header.command == CSvcReqObjCreatePen.commandStr)
                    {
                        oResponse = Serializer.Deserialize<CSvcRespObjCreatePen>(sOutput);
                    }
                    else if (request.header.command == CSvcReqObjActivatePen.commandStr)
                    {
                        oResponse = Serializer.Deserialize<CSvcRespObjActivatePen>(sOutput);
                    }
                    else if (request.header.command == CSvcReqObjSendEmail.commandStr)
                    {
                        oResponse = Serializer.Deserialize<CSvcRespObjSendEmail>(sOutput);
                    }
                    else if (request.header.command == CSvcReqObjGetSeedKey.commandStr)
                    {
                        oResponse = Serializer.Deserialize<CSvcRespObjGetSeedKey>(sOutput);
                    }
                    else if (request.header.command == CSvcReqObjGetE2SFiles.commandStr)
                    {
                        oResponse = Serializer.Deserialize<CSvcRespObjGetE2SFiles>(sOutput);
                    }
                    else if (request.header.command == CSvcReqObjGetSPFiles.commandStr)
                    {
                        oResponse = Serializer.Deserialize<CSvcRespObjGetSPFiles>(sOutput);
                    }
                    else if (request.header.command == CSvcReqObjCustAuth.commandStr)
                    {
                        oResponse = Serializer.Deserialize<CSvcRespObjCustAuth>(sOutput);
                    }
                }
                catch (Exception e)
                {
                    // An exception here means the reply did not fit the chosen response type. Its
                    // message becomes sErrMsg, and the raw output is logged alongside it.
                    CLog.Log(e);

                    iErrCode = -2;
                    sErrMsg = e.Message;

                    CLog.Log(String.Format(
                        "DoCall communication error. Wrong interface version applied to response:\n" +
                        " - Command: {2}\n" +
                        " - Raw output: {0}\n" +
                        " - Error Message: {1}",
                        sOutput, sErrMsg, request.header.command));

                    return null;
                }

                if (oResponse == null)
                {
                    iErrCode = -2;

                    CLog.Log(String.Format(
                        "DoCall communication error. Command does not exists:\n" +
                        " - Command: {1}\n" +
                        " - Raw output: {0}",
                        sOutput, request.header.command));

                    return null;
                }

                // A reply that parsed but carries a non-zero errCode is an application error. The
                // server's code and description reach the caller unchanged.
                if (oResponse.header.errCode != 0)
                {
                    iErrCode = oResponse.header.errCode;
                    sErrMsg = oResponse.header.errDesc;

                    CLog.Log(String.Format(
                        "DoCall application error:\n" +
                        " - Command: {2}\n" +
                        " - Error Code: {0}\n" +
                        " - Error Message: {1}",
                        iErrCode, sErrMsg, oResponse.header.command));

                    return null;
                }

                return oResponse;
            }
            catch (Exception e)
            {
                // Catches exceptions thrown outside the inner try, such as during serialization or
                // the HTTP call. sErrMsg keeps whatever value it had when the exception was
                // thrown.
                iErrCode = 666;
                CLog.Log(e);
                return null;
            }
        }
    }

    /// <summary>
    /// The base of every request. Only the header lives here, and each command subclass adds its
    /// own data property. The parameterless constructor leaves the header null until it is set
    /// through the property.
    /// </summary>
    public abstract class CSvcReqObj
    {
        private CSvcReqHeader _oHeader;

        public CSvcReqObj()
        {

        }

        public CSvcReqObj(string sCommand, string sToken, DateTime dtTimestamp)
        {
            _oHeader = new CSvcReqHeader(sCommand, sToken, dtTimestamp);
        }

        public CSvcReqHeader header
        {
            get
            {
                return _oHeader;
            }
            set
            {
                _oHeader = value;
            }
        }
    }

    /// <summary>
    /// Header sent with each request. token carries the session token string and command carries
    /// the value that DoCall also uses to choose the response type.
    /// </summary>
    public class CSvcReqHeader
    {
        protected string _sCommand;
        protected DateTime _dtTimestamp;
        protected string _sToken;

        public CSvcReqHeader()
        {
        }

        public CSvcReqHeader(string sCommand, string sToken, DateTime dtTimestamp)
        {
            _sToken = sToken;
            _sCommand = sCommand;
            _dtTimestamp = dtTimestamp;
        }

        public string command
        {
            get
            {
                return _sCommand;
            }
            set
            {
                _sCommand = value;
            }
        }

        public DateTime timestamp
        {
            get
            {
                return _dtTimestamp;
            }
            set
            {
                _dtTimestamp = value;
            }
        }

        public string token
        {
            get
            {
                return _sToken;
            }
            set
            {
                _sToken = value;
            }
        }

    }

    /// <summary>
    /// Empty base for command-specific request data classes.
    /// </summary>
    public class CSvcReqData
    {
        public CSvcReqData()
        {

        }
    }


    /// <summary>
    /// The base of every response. DoCall reads header.errCode and header.errDesc to decide whether
    /// a call succeeded.
    /// </summary>
    public abstract class CSvcRespObj
    {
        protected CSvcRespHeader _oHeader;

        public CSvcRespObj(string sCommand)
        {
            _oHeader = new CSvcRespHeader(sCommand);
        }

        public CSvcRespObj(string sCommand, DateTime dtTimeStamp, int iErrCode, string sErrMsg)
        {
            _oHeader = new CSvcRespHeader(sCommand, dtTimeStamp, iErrCode, sErrMsg);
        }

        public CSvcRespHeader header
        {
            get
            {
                return _oHeader;
            }
            set
            {
                _oHeader = value;
            }
        }

        /// <summary>
        /// Writes the error pair into the existing header object. It throws if header has been set
        /// to null.
        /// </summary>
        public void SetResponse(int iErrCode, string sErrMsg)
        {
            _oHeader.errCode = iErrCode;
            _oHeader.errDesc = sErrMsg;
        }


    }

    public class CSvcRespHeader
    {
        protected string _sCommand;
        protected DateTime _dtTimestamp;
        protected int _iErrCode;
        protected string _sErrMsg;

        public CSvcRespHeader()
        {
        }

        /// <summary>
        /// A new response header starts as a success: errCode 0, an empty description and a
        /// local-time timestamp.
        /// </summary>
        public CSvcRespHeader(string sCommand)
        {
            _sCommand = sCommand;
            _dtTimestamp = DateTime.Now;
            _iErrCode = 0;
            _sErrMsg = "";
        }

        public CSvcRespHeader(string sCommand, DateTime dtTimestamp, int iErrCode, string sErrMsg)
        {
            _sCommand = sCommand;
            _dtTimestamp = dtTimestamp;
            _iErrCode = iErrCode;
            _sErrMsg = sErrMsg;
        }

        public string command
        {
            get
            {
                return _sCommand;
            }
            set
            {
                _sCommand = value;
            }
        }

        public DateTime timestamp
        {
            get
            {
                return _dtTimestamp;
            }
            set
            {
                _dtTimestamp = value;
            }
        }

        public int errCode
        {
            get
            {
                return _iErrCode;
            }
            set
            {
                _iErrCode = value;
            }
        }

        public string errDesc
        {
            get
            {
                return _sErrMsg;
            }
            set
            {
                _sErrMsg = value;
            }
        }
    }

    public class CSvcRespData
    {
        public CSvcRespData()
        {
        }
    }


    /// <summary>
    /// A fallback response with command "unknown". The parameterless form carries error code -1 and
    /// a generic message.
    /// </summary>
    public class CSvcRespObjError : CSvcRespObj
    {
        public CSvcRespObjError()
            : base("unknown", DateTime.Now, -1, "Oops. There was a problem communicating with the e2cas API. Please try again.")
        {
        }

        public CSvcRespObjError(int iErrCode, string sErrMsg)
            : base("unknown", DateTime.Now, iErrCode, sErrMsg)
        {
        }
    }

    /// <summary>
    /// Data fields for the createpenserver request. All of them start null and are filled by the
    /// caller.
    /// </summary>
    public class CSvcReqDataCreatePenServer : CSvcReqData
    {
        private string _sCode;
        private string _sName;
        private string _sDesc;
        private string _sE2SVersion;
        private string _sURL;

        public CSvcReqDataCreatePenServer()
        {

        }

        public string code
        {
            get
            {
                return _sCode;
            }
            set
            {
                _sCode = value;
            }
        }

        public string name
        {
            get
            {
                return _sName;
            }
            set
            {
                _sName = value;
            }
        }

        public string desc
        {
            get
            {
                return _sDesc;
            }
            set
            {
                _sDesc = value;
            }
        }

        public string e2SVersion
        {
            get
            {
                return _sE2SVersion;
            }
            set
            {
                _sE2SVersion = value;
            }
        }

        public string url
        {
            get
            {
                return _sURL;
            }
            set
            {
                _sURL = value;
            }
        }
    }

    /// <summary>
    /// Its commandStr "createpenserver" is the value DoCall compares against to deserialize the
    /// reply as CSvcRespObjCreatePenServer. The parameterless constructor leaves both header and
    /// data null.
    /// </summary>
    public class CSvcReqObjCreatePenServer : CSvcReqObj
    {
        protected CSvcReqDataCreatePenServer _oData;

        public static string commandStr
        {
            get
            {
                return "createpenserver";
            }
        }

        public CSvcReqObjCreatePenServer()
        {

        }

        /// <summary>
        /// Builds the header from commandStr with the given token and time, and attaches an empty
        /// data object for the caller to fill.
        /// </summary>
        public CSvcReqObjCreatePenServer(string sToken, DateTime dtTimeStamp, string sServerGuid, string sPassword)
            : base(commandStr, sToken, dtTimeStamp)
        {
            _oData = new CSvcReqDataCreatePenServer();
        }

        public CSvcReqDataCreatePenServer data
        {
            get
            {
                return _oData;
            }
            set
            {
                _oData = value;
            }
        }
    }


    /// <summary>
    /// Response data for createpenserver, carrying a single guid string.
    /// </summary>
    public class CSvcRespDataCreatePenServer : CSvcRespData
    {
        private string _sGuid;

        public CSvcRespDataCreatePenServer()
        {

        }

        public string guid
        {
            get
            {
                return _sGuid;
            }
            set
            {
                _sGuid = value;
            }
        }

    }
}

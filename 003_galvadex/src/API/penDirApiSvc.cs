/*
 * Defines the JSON request and response envelopes for the pen directory API. Abstract Request and
 * Response bases each hold a lazily created Header, and per-command nested classes (GetPenInfo,
 * GetMessageInfo) add a data payload, a fixed command code and a command-specific error-code base.
 * A caller builds a command's Request, fills data, and calls Validate before sending it. A
 * receiver can pull just the header out of raw JSON with TryParseRequestHeader or
 * TryParseResponseHeader before picking the typed class to deserialize. The client type and
 * version defaults are static, shared by every Request subclass, and read when a request is
 * constructed.
 */
using System;
using System.Linq;

using Newtonsoft.Json;

using System.Text.RegularExpressions;

using galvadex.Client.API;
using galvadex.Utils.Helpers;
using galvadex.API;

namespace galvadex.API
{
    /// <summary>
    ///  Data Request/Response class for PenDirectory::api service
    /// </summary>
    public class penDirApiSvc
    {
        #region Public/Protected Abstract Base Classes

        /// <summary>
        /// Common base for every command request; derived classes pass their command code up
        /// through the constructors, so the header names the command from the start.
        /// </summary>
        public abstract class Request
        {
            //
            // *** Class properties
            #region Shared Properties
            // static header properties for common defaults
            //  Each API client should be defined with its own version of this interface
            //  so assign a default clientType in each caller app|service 
            private static string _sDefaultClientType = null;
            /// <summary>
            /// Static, so one value is shared by every Request subclass in the process; it is read
            /// only when the single-argument constructor runs, so changing it later does not touch
            /// headers already built.
            /// </summary>
            public static string defaultClientType
            {
                get { return _sDefaultClientType; }
                set { _sDefaultClientType = value; }    // support setting property externally
            }
            private static string _sDefaultClientVersion = null;
            /// <summary>
            /// Follows the same sharing and read-at-construction rule as defaultClientType; while
            /// unassigned it is null, and that null is copied into the header's clientVersion.
            /// </summary>
            public static string defaultClientVersion
            {
                get { return _sDefaultClientVersion; }
                set { _sDefaultClientVersion = value; }
            }

            #endregion

            #region Instance Properties

            private Header _header;
            /// <summary>
            /// Never returns null: a read while the field is null first builds a default Header
            /// (command Missing, empty client strings, current UTC time), so callers can write into
            /// header without checking it.
            /// </summary>
            public Header header
            {
                get
                {
                    if (_header == null)
                    {
                        _header = new Header();
                    }

                    return _header;
                }
                set
                {
                    // Null may be assigned; the next read replaces it with a fresh default Header.
                    _header = value;
                }
            }

            #endregion


            //
            // *** Constructors
            #region Constructors
            public Request()
            {
                // Leaves the header unset so the lazy getter supplies a default one on first read.
                _header = null;
            }

            /// <summary>
            /// Stamps the current UTC time and whatever defaultClientType and defaultClientVersion
            /// hold at this moment.
            /// </summary>
            public Request(Email2PenDicrectoryCommand eCommand)
                : this(eCommand, DateTime.UtcNow, defaultClientType, defaultClientVersion)
            {
            }

            public Request(Email2PenDicrectoryCommand eCommand, DateTime dtTimestamp, string sClientType, string sClientVersion)
            {
                // Builds the header eagerly, so the getter's lazy default is not used for requests
                // created this way.
                _header = new Header(eCommand, dtTimestamp, sClientType, sClientVersion);
            }

            #endregion

            //
            // *** Class methods
            #region Public Methods

            public virtual bool Validate()
            {
                // Accepts everything; command classes override this and call it first, so a shared
                // check added here applies to all of them.
                return true;
            }

            /// <summary>
            /// Reads only the header out of a raw JSON request string without knowing the concrete
            /// request type. headerRegEx captures the text inside the braces that follow "header":,
            /// and that text is wrapped in new braces and deserialized as Request.Header. Any
            /// failure returns false.
            /// </summary>
            public static bool TryParseRequestHeader(string sRequestHeader, out Request.Header header)
            {
                // Assigned first so every early return leaves the out parameter null.
                header = null;

                if (string.IsNullOrEmpty(sRequestHeader))
                {
                    return false;
                }

                Match headerMatch = null;
                // Example: {"header":{"command":"c","clientName":"n"},"data":{}} gives group 1 as
                // "command":"c","clientName":"n". The capture is [^}]+, so the header ends at the
                // first closing brace. A nested object or a '}' inside a string value is cut short
                // there and then fails to deserialize.
                if ((headerMatch = headerRegEx.Match(sRequestHeader)) == null ||
                    !headerMatch.Success ||
                    headerMatch.Groups == null ||
                    headerMatch.Groups.Count < 0 ||
                    headerMatch.Groups[1] == null)
                {
                    return false;
                }

                // Unlike the response parser, this check demands no count of recognised header
                // items; the JSON step below decides the outcome.
                if (headerItemsRegEx.Matches(headerMatch.Groups[1].Value) == null)
                {
                    return false;
                }

                try
                {
                    // Json.NET creates the Header through its parameterless constructor and then
                    // sets only the properties present, so absent ones keep that constructor's
                    // defaults. The command text goes through the command setter into commandCode.
                    header = JsonConvert.DeserializeObject<Request.Header>(@"{" + headerMatch.Groups[1].Value + @"}");
                }
                catch
                {
                    // Any deserialization error, such as a timestamp that cannot convert to
                    // DateTime, returns false and leaves header null.
                    return false;
                }

                return true;
            }

            #endregion

            //
            // *** Private|protected class members
            protected static Regex headerRegEx = new Regex(
                @"""header""[\s]*:[\s]*\{([^}]+)[\s]*\}",
                RegexOptions.CultureInvariant | RegexOptions.Compiled |
                RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.Multiline
                );

            /// <summary>
            /// Matches one recognised key (command, timestamp, clientname or clientversion, in any
            /// case because of IgnoreCase) whose value is either a quoted string or a new Date(n)
            /// literal. Being static, it is shared by all requests.
            /// </summary>
            protected static Regex headerItemsRegEx = new Regex(
                @"""(command|timestamp|clientname|clientversion)""[\s]*:[\s]*(""([^""]*)""|new\sdate\(\d+\))",
                RegexOptions.CultureInvariant | RegexOptions.Compiled |
                RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.Multiline
                );

            /// <summary>
            /// Wire form of the request header. commandCode is excluded from JSON and exposed
            /// instead through the command string, so the payload carries text while code works
            /// with the enum.
            /// </summary>
            public class Header
            {
                [JsonIgnoreAttribute]
                public Email2PenDicrectoryCommand commandCode { get; set; }
                /// <summary>
                /// The getter turns commandCode into text with CEnumHelper.GetEnumDescription, and
                /// the setter parses text back with GetEnumValue, so writing either property
                /// updates what both return.
                /// </summary>
                public string command { get { return galvadex.Utils.Helpers.CEnumHelper.GetEnumDescription(commandCode); } set { commandCode = galvadex.Utils.Helpers.CEnumHelper.GetEnumValue<Email2PenDicrectoryCommand>(value); } }
                public DateTime timestamp { get; set; }
                public string clientName { get; set; }
                public string clientVersion { get; set; }

                #region Constructors

                /// <summary>
                /// Starts at Email2PenDicrectoryCommand.Missing with empty client strings until
                /// values are assigned; both the lazy getter and Json.NET go through this
                /// constructor.
                /// </summary>
                public Header()
                {
                    commandCode = Email2PenDicrectoryCommand.Missing;
                    clientName = string.Empty;
                    clientVersion = string.Empty;
                    timestamp = System.DateTime.UtcNow;
                }
                /// <summary>
                /// Stores values exactly as passed, including null client strings.
                /// </summary>
                public Header(Email2PenDicrectoryCommand eCommand, DateTime dtTimestamp, string sClientName, string sClientVersion)
                {
                    commandCode = eCommand;
                    timestamp = dtTimestamp;
                    clientName = sClientName;
                    clientVersion = sClientVersion;
                }
                #endregion
            }




        }


        /// <summary>
        /// Common base for every command response. Its header carries errCode and errDesc; the
        /// single-argument constructor sets them to 0 and an empty string.
        /// </summary>
        public abstract class Response
        {
            #region Instance Properties

            protected Header _header;
            /// <summary>
            /// Never returns null, for the same reason as the request getter; SetResponse relies on
            /// this and writes through header even when _header is null.
            /// </summary>
            public Header header
            {
                get
                {
                    if (_header == null)
                    {
                        _header = new Header();
                    }

                    return _header;
                }
                set
                {
                    _header = value;
                }
            }

            #endregion

            #region Constructors

            /// <summary>
            /// Starts a response with errCode 0 and an empty errDesc at the current UTC time.
            /// </summary>
            public Response(Email2PenDicrectoryCommand eCommand)
            {
                _header = new Header(eCommand, DateTime.UtcNow, 0, "");
            }
            public Response(Email2PenDicrectoryCommand eCommand, int iErrCode, string sErrMsg)
            {
                _header = new Header(eCommand, DateTime.UtcNow, iErrCode, sErrMsg);
            }

            /// <summary>
            /// Lets the caller supply the timestamp; ErrorResponse uses this overload.
            /// </summary>
            public Response(Email2PenDicrectoryCommand eCommand, DateTime dtTimeStamp, int iErrCode, string sErrMsg)
            {
                _header = new Header(eCommand, dtTimeStamp, iErrCode, sErrMsg);
            }
            #endregion

            #region Public Methods

            /// <summary>
            /// Accepts everything; derived responses may override it.
            /// </summary>
            public virtual bool Validate()
            {
                return true;
            }

            /// <summary>
            /// Overwrites only the error fields and leaves command and timestamp untouched. If no
            /// header exists yet, the getter first creates one whose command is Missing.
            /// </summary>
            public void SetResponse(int iErrCode, string sErrMsg)
            {
                header.errCode = iErrCode;
                header.errDesc = sErrMsg;
            }

            /// <summary>
            /// Extracts the header the same way as the request parser, but before deserializing it
            /// also demands exactly four matches of command, timestamp, errCode or errDesc inside
            /// the captured text.
            /// </summary>
            public static bool TryParseResponseHeader(string sResponseHeader, out Response.Header header)
            {
                header = null;

                if (string.IsNullOrEmpty(sResponseHeader))
                {
                    return false;
                }

                Match headerMatch = null;
                if ((headerMatch = headerRegEx.Match(sResponseHeader)) == null ||
                    !headerMatch.Success ||
                    headerMatch.Groups == null ||
                    headerMatch.Groups.Count < 0 ||
                    headerMatch.Groups[1] == null)
                {
                    return false;
                }

                MatchCollection headerItemsCol = null;
                // Example: "command":"c","timestamp":"t","errCode":-1,"errDesc":"e" gives four
                // matches and passes, while dropping errDesc gives three and returns false.
                // Matches are counted, not checked for distinct keys, so a repeated key counts
                // again.
                if ((headerItemsCol = headerItemsRegEx.Matches(headerMatch.Groups[1].Value)) == null || headerItemsCol.Count != 4)
                {
                    return false;
                }

                try
                {
                    // Absent properties keep the parameterless constructor's defaults; a
                    // conversion error is caught below and returns false.
                    header = JsonConvert.DeserializeObject<Response.Header>(@"{" + headerMatch.Groups[1].Value + @"}");
                }
                catch
                {
                    return false;
                }

                return true;
            }

            #endregion

            protected static Regex headerRegEx = new Regex(
                @"""header""[\s]*:[\s]*\{([^}]+)[\s]*\}",
                RegexOptions.CultureInvariant | RegexOptions.Compiled |
                RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.Multiline
                );

            /// <summary>
            /// Unlike the request pattern, this one also accepts an optionally negative integer, so
            /// a value such as "errCode":-1 is counted.
            /// </summary>
            protected static Regex headerItemsRegEx = new Regex(
                @"""(command|timestamp|errCode|errDesc)""[\s]*:[\s]*(""([^""]*)""|-?\d+|new\sdate\(\d+\))",
                RegexOptions.CultureInvariant | RegexOptions.Compiled |
                RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.Multiline
                );

            /// <summary>
            /// Response header with explicit backing fields; its command text pairing works the
            /// same way as the request header's.
            /// </summary>
            public class Header
            {
                private Email2PenDicrectoryCommand _eCommand;
                protected DateTime _dtTimestamp;
                protected int _iErrCode;
                protected string _sErrMsg;

                #region Public Properties
                [JsonIgnoreAttribute]
                public Email2PenDicrectoryCommand commandCode
                {
                    get { return _eCommand; }
                    set { _eCommand = value; }
                }
                public string command { get { return galvadex.Utils.Helpers.CEnumHelper.GetEnumDescription(commandCode); } set { commandCode = galvadex.Utils.Helpers.CEnumHelper.GetEnumValue<Email2PenDicrectoryCommand>(value); } }
                public DateTime timestamp { get { return _dtTimestamp; } set { _dtTimestamp = value; } }
                public int errCode { get { return _iErrCode; } set { _iErrCode = value; } }
                public string errDesc { get { return _sErrMsg; } set { _sErrMsg = value; } }
                #endregion

                #region Constructors
                /// <summary>
                /// Defaults: command Missing, current UTC time, errCode 0, empty description.
                /// </summary>
                public Header()
                    : this(Email2PenDicrectoryCommand.Missing, DateTime.UtcNow, 0, "")
                {
                }

                /// <summary>
                /// Stamps the current UTC time and chains to the full constructor.
                /// </summary>
                public Header(Email2PenDicrectoryCommand eCommand, int iErrorCode, string sErrDesc)
                    : this(eCommand, DateTime.UtcNow, iErrorCode, sErrDesc)
                {
                }

                public Header(Email2PenDicrectoryCommand eCommand)
                    : this(eCommand, DateTime.UtcNow, 0, "")
                {
                }

                /// <summary>
                /// Every other constructor chains here, so it is the only place the fields are
                /// first assigned.
                /// </summary>
                public Header(Email2PenDicrectoryCommand eCommand, DateTime dtTimestamp, int iErrCode, string sErrMsg)
                {
                    _eCommand = eCommand;
                    _dtTimestamp = dtTimestamp;
                    _iErrCode = iErrCode;
                    _sErrMsg = sErrMsg;
                }
                #endregion
            }
        }

        #endregion


        // PenDirApi Class

        #region Class Methods

        public class ErrorResponse : Response
        {
            #region Constructor

            /// <summary>
            /// Generic failure response: command Missing, errCode -1 and the message from
            /// Resources.cAPICommandsPENCommunicationError. It stamps DateTime.Now, which is local
            /// time, whereas the base constructors use UtcNow.
            /// </summary>
            public ErrorResponse()
                : base(Email2PenDicrectoryCommand.Missing, DateTime.Now, -1, Resources.cAPICommandsPENCommunicationError)
            {
            }

            /// <summary>
            /// No command-specific base is added here, so iErrCode is stored exactly as given.
            /// </summary>
            public ErrorResponse(int iErrCode, string sErrMsg)
                : base(Email2PenDicrectoryCommand.Missing, DateTime.Now, iErrCode, sErrMsg)
            {
            }
            #endregion
        }


        #endregion


        /// <summary>
        ///  GetPenInfo Request and Response Class
        /// </summary>
        public class GetPenInfo
        {

            #region Class Properties

            /// <summary>
            /// Fixed command code passed to both the Request and Response base constructors, so
            /// every header built through this class names GetPenInfo.
            /// </summary>
            private static Email2PenDicrectoryCommand command { get { return Email2PenDicrectoryCommand.GetPenInfo; } }

            /// <summary>
            /// Added to local error codes in Response(int, string); for example, local 5 becomes
            /// 10200005.
            /// </summary>
            private static int baseErrorCodeRange { get { return 10200000; } }
            #endregion


            #region Class Methods
            #endregion


            #region Request

            public class Request
                : penDirApiSvc.Request
            {


                #region Constructors

                public Request()
                    : this(false)
                {
                }

                /// <summary>
                /// data stays null unless bInitData is true, so an instance made with Request()
                /// needs data assigned before Validate can pass.
                /// </summary>
                public Request(bool bInitData)
                    : base(GetPenInfo.command)
                {
                    if (bInitData)
                    {
                        if (data == null)
                        {
                            data = new Data();
                        }
                    }
                }

                #endregion

                //
                // Instance Properties
                public Data data { get; set; }

                //
                // Implementation
                public override bool Validate()
                {
                    // provide base validation
                    if (!base.Validate())
                    {
                        return false;
                    }

                    // check data object
                    if ((data == null) || ((string.IsNullOrEmpty(data.guid) && (string.IsNullOrEmpty(data.penCode)))))
                    {
                        // Rejects a request when data is null, or when both guid and penCode are
                        // null or empty. One identifier is enough: an empty guid with penCode set
                        // passes.
                        return false;
                    }

                    return true;
                }


                /// <summary>
                /// Lookup keys for the pen; either one may be left empty as long as the other is
                /// set.
                /// </summary>
                public class Data
                {
                    public string guid { get; set; }
                    public string penCode { get; set; }
                }
            }
            #endregion

            #region Response

            public class Response
                : penDirApiSvc.Response
            {
                #region Constructors

                public Response()
                    : this(false)
                {
                }

                /// <summary>
                /// data is created only when bInitData is true; otherwise it stays null until
                /// assigned.
                /// </summary>
                public Response(bool bInitData)
                    : base(GetPenInfo.command)
                {
                    if (bInitData)
                    {
                        if (data == null)
                        {
                            data = new Data();
                        }
                    }
                }

                public Response(int iErrCode, string sErrMsg)
                    : this()
                {
                    // this() has already set the GetPenInfo command and errCode 0, and this call
                    // replaces that code with the offset one. Local 3 gives 10200003, and local -1
                    // gives 10199999.
                    SetResponse(GetPenInfo.baseErrorCodeRange + iErrCode, sErrMsg);
                }

                #endregion

                //
                // Instance Properties
                public Data data { get; set; }

                /// <summary>
                /// Has the same fields as svcPenDirData.PenInfo but is a separate type, so values
                /// must be copied between the two.
                /// </summary>
                public class Data
                {
                    // status
                    public string guid { get; set; }
                    public string code { get; set; }
                    public string name { get; set; }
                    public int certificationLevel { get; set; }
                    public string homeUrl { get; set; }
                    public string servicesUrl { get; set; }

                }
            }
            #endregion

        }

        /// <summary>
        ///  GetMessageInfo Request and Response Class
        /// </summary>
        public class GetMessageInfo
        {

            #region Class Properties

            /// <summary>
            /// Fixed command code that every GetMessageInfo request and response header carries.
            /// </summary>
            private static Email2PenDicrectoryCommand command { get { return Email2PenDicrectoryCommand.GetMessageInfo; } }

            /// <summary>
            /// Base added to local error codes; local 7 becomes 10100007.
            /// </summary>
            private static int baseErrorCodeRange { get { return 10100000; } }
            #endregion


            #region Class Methods
            #endregion


            #region Request

            public class Request
                : penDirApiSvc.Request
            {


                #region Constructors

                public Request()
                    : this(false)
                {
                }

                /// <summary>
                /// data is created only when bInitData is true.
                /// </summary>
                public Request(bool bInitData)
                    : base(GetMessageInfo.command)
                {
                    if (bInitData)
                    {
                        if (data == null)
                        {
                            data = new Data();
                        }
                    }
                }

                #endregion

                //
                // Instance Properties
                public Data data { get; set; }

                //
                // Implementation
                public override bool Validate()
                {
                    // provide base validation
                    if (!base.Validate())
                    {
                        return false;
                    }

                    // check data object
                    if ((data == null) || (string.IsNullOrEmpty(data.messageKeyStr)))
                    {
                        // Rejects a request when data is null or messageKeyStr is null or empty.
                        return false;
                    }

                    return true;
                }


                /// <summary>
                /// Carries the single message key the request is validated on.
                /// </summary>
                public class Data
                {
                    public string messageKeyStr { get; set; }
                }
            }
            #endregion

            #region Response

            public class Response
                : penDirApiSvc.Response
            {
                #region Constructors

                public Response()
                    : this(false)
                {
                }

                public Response(bool bInitData)
                    : base(GetMessageInfo.command)
                {
                    if (bInitData)
                    {
                        if (data == null)
                        {
                            data = new Data();
                        }
                    }
                }

                public Response(int iErrCode, string sErrMsg)
                    : this()
                {
                    // Offsets the local code by this command's base after this() has set the
                    // command and errCode 0; local 2 gives 10100002.
                    SetResponse(GetMessageInfo.baseErrorCodeRange + iErrCode, sErrMsg);
                }

                #endregion

                //
                // Instance Properties
                public Data data { get; set; }

                /// <summary>
                /// Identifiers returned for the message lookup.
                /// </summary>
                public class Data
                {
                    public string penGuid { get; set; }
                    public string msgGuid { get; set; }
                }
            }
            #endregion

        }

        // End PenDirApi Class
    }
}

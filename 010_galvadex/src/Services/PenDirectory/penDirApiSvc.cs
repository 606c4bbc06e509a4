#region ' Summary of penDirApiSvc '
/// <summary>
/// Encapsulates the PenDirectory API interface. Each class defines a Request or Response structure in json format. You can use this file
/// as is, or move each inner class to its own file provided that all the classes stay into this namespace.
/// 
/// This class uses simple Request and Response base classes. See each command for specific descriptions. To implement a new command, you will need 
/// to create a new class that inherits Request or Response.
/// </summary>
#endregion

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using galvadex.Utils;
using ZendaVo.Common.Serialization;
using Newtonsoft.Json;

namespace galvadex.Services.PenDirectory
{
    /// <summary>
    /// Groups the Pen Directory message types: Request and Response bases with lazily created
    /// headers, one nested class per command, and shared data types. Each command class binds its
    /// Email2PenDicrectoryCommand value and an error code base. Its nested Request presets the
    /// header command, and its Response(int, string) adds the base to the given code.
    /// </summary>
    public class penDirApiSvc
    {
        // ########## BASE CLASSES TO REQUEST AND RESPOND REQUEST AND RESPONSES ##########
        public abstract class Request
        {
            /// <summary>
            /// Captures the text between the braces of the "header" object, case-insensitively. The
            /// group stops at the first closing brace, so the header can hold only flat fields and
            /// no nested objects.
            /// </summary>
            protected static Regex headerRegEx = new Regex(
                @"""header""[\s]*:[\s]*\{([^}]+)[\s]*\}",
                RegexOptions.IgnoreCase |
                RegexOptions.Multiline |
                RegexOptions.IgnorePatternWhitespace |
                RegexOptions.Compiled |
                RegexOptions.CultureInvariant
                );

            /// <summary>
            /// Matches one request header field, named command, timestamp, clientname or
            /// clientversion. The value is either a quoted string with no inner quotes or a "new
            /// Date(n)" literal. Example: "clientName": "abc" matches, but "timestamp": 12 does
            /// not.
            /// </summary>
            protected static Regex headerItemsRegEx = new Regex(
                "\"(command|timestamp|clientname|clientversion)\"[\\s]*:[\\s]*(\"([^\"]*)\"|new\\sdate\\(\\d+\\))",
                RegexOptions.IgnoreCase |
                RegexOptions.Multiline |
                RegexOptions.IgnorePatternWhitespace |
                RegexOptions.Compiled |
                RegexOptions.CultureInvariant
                );

            /// <summary>
            /// A process-wide default that Request(eCommand) copies into each new header. It is
            /// null until set, and changing it affects only requests built afterwards.
            /// </summary>
            static private string _sDefaultClientType;
            static public string defaultClientType
            {
                get
                {
                    return _sDefaultClientType;
                }
                set
                {
                    _sDefaultClientType = value;
                }
            }

            static private string _sDefaultClientVersion;
            static public string defaultClientVersion
            {
                get
                {
                    return _sDefaultClientVersion;
                }
                set
                {
                    _sDefaultClientVersion = value;
                }
            }

            /// <summary>
            /// Created on the first read of header, so the getter never returns null, even after
            /// Request() or after header is set to null.
            /// </summary>
            private Header _header = null;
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

            public class Header
            {
                /// <summary>
                /// Kept out of JSON: the enum travels only as the text of the command property.
                /// </summary>
                [JsonIgnore]
                public Email2PenDicrectoryCommand commandCode { get; set; }
                /// <summary>
                /// The JSON value is whatever CEnumHelper.GetEnumDescription returns for
                /// commandCode. Reading it back goes through GetEnumValue, so the text must
                /// round-trip to an enum member.
                /// </summary>
                public string command
                {
                    get
                    {
                        return CEnumHelper.GetEnumDescription(this.commandCode);
                    }
                    set
                    {
                        this.commandCode = CEnumHelper.GetEnumValue<Email2PenDicrectoryCommand>(value);
                    }
                }

                public DateTime timestamp { get; set; }

                public string clientName { get; set; }
                public string clientVersion { get; set; }

                /// <summary>
                /// Defaults are the Missing command, empty client strings and the current UTC time.
                /// </summary>
                public Header()
                {
                    this.commandCode = Email2PenDicrectoryCommand.Missing;
                    this.clientName = string.Empty;
                    this.clientVersion = string.Empty;
                    this.timestamp = DateTime.UtcNow;
                }

                public Header(Email2PenDicrectoryCommand eCommand, DateTime dtTimestamp, string sClientName, string sClientVersion)
                {
                    this.commandCode = eCommand;
                    this.timestamp = dtTimestamp;
                    this.clientName = sClientName;
                    this.clientVersion = sClientVersion;
                }
            }

            /// <summary>
            /// Leaves the header unset, and the lazy getter supplies a default Header on first
            /// read.
            /// </summary>
            public Request()
            {
                _header = null;
            }

            /// <summary>
            /// Uses the current UTC time and the static client defaults. Those defaults must be set
            /// before requests are built, or clientName and clientVersion stay null.
            /// </summary>
            public Request(Email2PenDicrectoryCommand eCommand)
                : this(eCommand, DateTime.UtcNow, defaultClientType, defaultClientVersion)
            {
            }

            public Request(Email2PenDicrectoryCommand eCommand, DateTime dtTimestamp, string sClientType, string sClientVersion)
            {
                this._header = new Header(eCommand, dtTimestamp, sClientType, sClientVersion);
            }

            /// <summary>
            /// The base accepts any request, and command subclasses override this to check their
            /// data.
            /// </summary>
            public virtual bool Validate()
            {
                return true;
            }

            /// <summary>
            /// Reads only the header block of raw request text, without knowing the command. It
            /// returns false with header null on empty input or when deserializing throws.
            /// </summary>
            static public bool TryParseRequestHeader(string sRequestHeader, out Header header)
            {
                header = null;

                if (string.IsNullOrEmpty(sRequestHeader))
                {
                    return false;
                }

                Match oMatch = null;
                if ((oMatch = headerRegEx.Match(sRequestHeader)) == null ||
                    oMatch.Groups == null ||
                    oMatch.Groups.Count < 0 ||
                    oMatch.Groups[1] == null
                    )
                {
                    return false;
                }

                if (headerItemsRegEx.Matches(oMatch.Groups[1].Value) == null)
                {
                    return false;
                }

                // The captured field text is wrapped in braces so that it forms a standalone JSON
                // object for the Header type. Any exception during that step gives false.
                try
                {
                    header = Serializer.Deserialize<Header>("{" + oMatch.Groups[1].Value + "}");
                }
                catch
                {
                    return false;
                }

                return true;
            }

        }

        /// <summary>
        /// Mirrors Request, but its header carries errCode and errDesc in place of the client
        /// fields.
        /// </summary>
        public abstract class Response
        {
            static protected Regex headerRegEx = new Regex(
                @"""header""[\s]*:[\s]*\{([^}]+)[\s]*\}",
                RegexOptions.IgnoreCase |
                RegexOptions.Multiline |
                RegexOptions.IgnorePatternWhitespace |
                RegexOptions.Compiled |
                RegexOptions.CultureInvariant
                );

            /// <summary>
            /// The same field pattern as the request one, for command, timestamp, errCode and
            /// errDesc. A value may also be a bare integer, optionally negative, such as "errCode":
            /// -1.
            /// </summary>
            static protected Regex headerItemsRegEx = new Regex(
                "\"(command|timestamp|errCode|errDesc)\"[\\s]*:[\\s]*(\"([^\"]*)\"|-?\\d+|new\\sdate\\(\\d+\\))",
                RegexOptions.IgnoreCase |
                RegexOptions.Multiline |
                RegexOptions.IgnorePatternWhitespace |
                RegexOptions.Compiled |
                RegexOptions.CultureInvariant
                );

            /// <summary>
            /// Protected, so derived responses can reach it directly. The getter creates it lazily,
            /// as in Request.
            /// </summary>
            protected Header _header = null;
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

            /// <summary>
            /// Every constructor chains to the four-argument one. The defaults there are the
            /// current UTC time, code 0 and empty text.
            /// </summary>
            public class Header
            {
                private Email2PenDicrectoryCommand _eCommand;
                protected DateTime _dtTimestamp;
                protected int _iErrCode;
                protected string _sErrMsg;

                public Header()
                    : this(Email2PenDicrectoryCommand.Missing, DateTime.UtcNow, 0, "")
                {

                }

                public Header(Email2PenDicrectoryCommand eCommand, int iErrCode, string sErrMsg)
                    : this(eCommand, DateTime.UtcNow, iErrCode, sErrMsg)
                {

                }

                public Header(Email2PenDicrectoryCommand eCommand)
                    : this(eCommand, DateTime.UtcNow, 0, "")
                {

                }

                public Header(Email2PenDicrectoryCommand eCommand, DateTime dtTimestamp, int iErrCode, string sErrMsg)
                {
                    this._eCommand = eCommand;
                    this._dtTimestamp = dtTimestamp;
                    this._iErrCode = iErrCode;
                    this._sErrMsg = sErrMsg;
                }

                /// <summary>
                /// As in the request header, JSON carries only the command text and never this enum
                /// member.
                /// </summary>
                [JsonIgnore]
                public Email2PenDicrectoryCommand commandCode
                {
                    get
                    {
                        return _eCommand;
                    }
                    set
                    {
                        _eCommand = value;
                    }
                }
                public string command
                {
                    get
                    {
                        return CEnumHelper.GetEnumDescription(this.commandCode);
                    }
                    set
                    {
                        commandCode = CEnumHelper.GetEnumValue<Email2PenDicrectoryCommand>(value);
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

            /// <summary>
            /// Creates a success header: errCode 0, an empty errDesc and the current UTC time.
            /// </summary>
            public Response(Email2PenDicrectoryCommand eCommand)
            {
                this._header = new Header(eCommand, DateTime.UtcNow, 0, "");
            }

            public Response(Email2PenDicrectoryCommand eCommand, int iErrCode, string sErrMsg)
            {
                this._header = new Header(eCommand, DateTime.UtcNow, iErrCode, sErrMsg);
            }

            public Response(Email2PenDicrectoryCommand eCommand, DateTime dtTimeStamp, int iErrCode, string sErrMsg)
            {
                this._header = new Header(eCommand, dtTimeStamp, iErrCode, sErrMsg);
            }

            public virtual bool Validate()
            {
                return true;
            }

            /// <summary>
            /// Writes through the header property, so a missing header is created before the code
            /// and text are stored.
            /// </summary>
            public void SetResponse(int iErrCode, string sErrMsg)
            {
                header.errCode = iErrCode;
                header.errDesc = sErrMsg;
            }


            /// <summary>
            /// Reads only the header block of a raw response. Returns false, with header null, on
            /// empty input, a failed deserialize, or if the header does not give exactly four field
            /// matches.
            /// </summary>
            static public bool TryParseResponseHeader(string sResponseHeader, out Header header)
            {
                header = null;

                if (string.IsNullOrEmpty(sResponseHeader))
                {
                    return false;
                }

                Match oMatch = null;
                if ((oMatch = headerRegEx.Match(sResponseHeader)) == null ||
                    oMatch.Groups == null ||
                    oMatch.Groups.Count < 0 ||
                    oMatch.Groups[1] == null
                    )
                {
                    return false;
                }


                MatchCollection mMatches = null;
                // The count is checked against four field matches, so a header whose fields do not
                // produce exactly four matches is rejected before deserializing.
                if ((mMatches = headerItemsRegEx.Matches(oMatch.Groups[1].Value)) == null || mMatches.Count != 4)
                {
                    return false;
                }

                try
                {
                    // The captured fields are wrapped in braces and deserialized as a standalone
                    // Header object.
                    header = Serializer.Deserialize<Header>("{" + oMatch.Groups[1].Value + "}");
                }
                catch
                {
                    return false;
                }

                return true;
            }

        }

        /// <summary>
        /// A generic error reply with command Missing. The parameterless form uses code -1, and
        /// both forms stamp local time, where the other headers default to UTC.
        /// </summary>
        public class ErrorResponse : Response
        {
            public ErrorResponse()
                : base(Email2PenDicrectoryCommand.Missing, DateTime.Now, -1, "Oops. There was a problem communicating with the Pen Directory API. Please try again.")
            {

            }

            public ErrorResponse(int iErrCode, string sErrMsg)
                : base(Email2PenDicrectoryCommand.Missing, DateTime.Now, iErrCode, sErrMsg)
            {

            }
        }


        /// <summary>
        /// The GetMessageInfo command: the request names a message key, and the response returns
        /// the pen and message guids.
        /// </summary>
        public class GetMessageInfo
        {
            static private Email2PenDicrectoryCommand command
            {
                get
                {
                    return Email2PenDicrectoryCommand.GetMessageInfo;
                }
            }

            /// <summary>
            /// This base is added to codes passed to Response(int, string). Example: Response(5,
            /// "x") gives errCode 10100005.
            /// </summary>
            static private int baseErrorCodeRange
            {
                get
                {
                    return 10100000;
                }
            }

            public class Request : penDirApiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                /// <summary>
                /// bInitData creates an empty Data. Without it, data stays null, and Validate fails
                /// until data is set.
                /// </summary>
                public Request(bool bInitData)
                    : base(GetMessageInfo.command)
                {
                    if (bInitData && this.data == null)
                    {
                        this.data = new penDirApiSvc.GetMessageInfo.Request.Data();
                    }
                }

                public Request.Data data { get; set; }

                /// <summary>
                /// Valid only when data exists and its messageKeyStr is non-empty.
                /// </summary>
                public override bool Validate()
                {
                    if (!base.Validate())
                        return false;

                    return !(data == null || string.IsNullOrEmpty(data.messageKeyStr));
                }

                public class Data
                {
                    public string messageKeyStr { get; set; }
                }
            }

            public class Response : penDirApiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

                public Response(bool bInitData)
                    : base(GetMessageInfo.command)
                {
                    if (bInitData && this.data == null)
                    {
                        this.data = new penDirApiSvc.GetMessageInfo.Response.Data();
                    }
                }

                /// <summary>
                /// Chains to Response(), so data stays null and only the header's error fields are
                /// set.
                /// </summary>
                public Response(int iErrCode, string sErrMsg)
                    : this()
                {
                    this.SetResponse(penDirApiSvc.GetMessageInfo.baseErrorCodeRange + iErrCode, sErrMsg);
                }

                public Response.Data data { get; set; }

                public class Data
                {
                    public string penGuid { get; set; }
                    public string msgGuid { get; set; }
                }
            }
        }


        /// <summary>
        /// The SingleSignOn command: the request sends credentials, and the response lists the
        /// user's pens.
        /// </summary>
        public class SingleSignOn
        {
            static private Email2PenDicrectoryCommand command
            {
                get
                {
                    return Email2PenDicrectoryCommand.SingleSignOn;
                }
            }

            static private int baseErrorCodeRange
            {
                get
                {
                    // Added to codes passed to Response(int, string). Example: Response(3, "x")
                    // gives errCode 10200003.
                    return 10200000;
                }
            }

            public class Request : penDirApiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(SingleSignOn.command)
                {
                    if (bInitData && this.data == null)
                    {
                        this.data = new penDirApiSvc.SingleSignOn.Request.Data();
                    }
                }

                public Request.Data data { get; set; }

                public override bool Validate()
                {
                    if (!base.Validate())
                        return false;

                    // Rejects only a missing data object, or one where userId and password are
                    // both empty. Either value on its own passes.
                    return !(data == null || (string.IsNullOrEmpty(data.userId) && string.IsNullOrEmpty(data.password)));
                }

                public class Data
                {
                    public string userId { get; set; }
                    public string password { get; set; }
                }
            }

            public class Response : penDirApiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

                public Response(bool bInitData)
                    : base(SingleSignOn.command)
                {
                    if (bInitData && this.data == null)
                    {
                        this.data = new penDirApiSvc.SingleSignOn.Response.Data();
                    }
                }

                /// <summary>
                /// Chains to this(true), unlike GetMessageInfo, so an error response still carries
                /// an empty Data whose penList is null.
                /// </summary>
                public Response(int iErrCode, string sErrMsg)
                    : this(true)
                {
                    this.SetResponse(penDirApiSvc.SingleSignOn.baseErrorCodeRange + iErrCode, sErrMsg);
                }

                public Response.Data data { get; set; }


                public class Data
                {
                    public List<UserPenInfo> penList { get; set; }
                }
            }
        }

        /// <summary>
        /// One entry of the SingleSignOn penList: an email, an unread count, the pen's details and
        /// a token string.
        /// </summary>
        public class UserPenInfo
        {
            private string _email = null;
            private int _unreadCount = 0;
            private PenInfo _penInfo = null;
            private string _token = null;

            public string email
            {
                get
                {
                    return _email;
                }
                set
                {
                    _email = value;
                }
            }

            public int unreadCount
            {
                get
                {
                    return _unreadCount;
                }
                set
                {
                    _unreadCount = value;
                }
            }

            /// <summary>
            /// Any read, including by a serializer, creates an empty PenInfo when none was set, so
            /// this property never yields null.
            /// </summary>
            public PenInfo penInfo
            {
                get
                {
                    if (_penInfo == null)
                    {
                        _penInfo = new PenInfo();
                    }
                    return _penInfo;
                }
                set
                {
                    _penInfo = value;
                }
            }

            public string token
            {
                get
                {
                    return _token;
                }
                set
                {
                    _token = value;
                }
            }
        }

        public class PenInfo
        {
            private string _guid = null;
            private string _name = null;
            private string _servicesUrl = null;
            [JsonIgnore]
            private EPenCertLevel _certLevelCode = EPenCertLevel.notCertified;
            private string _wciUrl = null;
            private Dictionary<string, string> _images = null;

            public string guid
            {
                get
                {
                    return _guid;
                }
                set
                {
                    _guid = value;
                }
            }

            public string name
            {
                get
                {
                    return _name;
                }
                set
                {
                    _name = value;
                }
            }

            public string servicesUrl
            {
                get
                {
                    return _servicesUrl;
                }
                set
                {
                    _servicesUrl = value;
                }
            }

            /// <summary>
            /// The enum form of the level. It starts at notCertified, and setting certLevel also
            /// changes it.
            /// </summary>
            public EPenCertLevel certLevelCode
            {
                get
                {
                    return _certLevelCode;
                }
                set
                {
                    _certLevelCode = value;
                }
            }

            /// <summary>
            /// The text form of certLevelCode through CEnumHelper. Setting it parses the text back
            /// into certLevelCode, so both properties share one field.
            /// </summary>
            public string certLevel
            {
                get
                {
                    return CEnumHelper.GetEnumDescription(_certLevelCode);
                }
                set
                {
                    _certLevelCode = CEnumHelper.GetEnumValue<penDirApiSvc.EPenCertLevel>(value);
                }
            }

            /// <summary>
            /// Exposed as webUrl, although its field is named _wciUrl.
            /// </summary>
            public string webUrl
            {
                get
                {
                    return _wciUrl;
                }
                set
                {
                    _wciUrl = value;
                }
            }

            public Dictionary<string, string> images
            {
                get
                {
                    return _images;
                }
                set
                {
                    _images = value;
                }
            }
        }

        /// <summary>
        /// The GetPenInfo command: the request identifies a pen, and the response returns its
        /// details.
        /// </summary>
        public class GetPenInfo
        {
            static private Email2PenDicrectoryCommand command
            {
                get
                {
                    return Email2PenDicrectoryCommand.GetPenInfo;
                }
            }

            static private int baseErrorCodeRange
            {
                get
                {
                    // Added to codes passed to Response(int, string). Example: Response(7, "x")
                    // gives errCode 10200007.
                    return 10200000;
                }
            }

            public class Request : penDirApiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(GetPenInfo.command)
                {
                    if (bInitData && this.data == null)
                    {
                        this.data = new penDirApiSvc.GetPenInfo.Request.Data();
                    }
                }

                public Request.Data data { get; set; }

                public override bool Validate()
                {
                    if (!base.Validate())
                        return false;

                    // Valid when data exists and at least one of guid or penCode is non-empty.
                    return !(data == null || (string.IsNullOrEmpty(data.guid) && string.IsNullOrEmpty(data.penCode)));
                }

                public class Data
                {
                    public string guid { get; set; }
                    public string penCode { get; set; }
                }
            }

            public class Response : penDirApiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

                public Response(bool bInitData)
                    : base(GetPenInfo.command)
                {
                    if (bInitData && this.data == null)
                    {
                        this.data = new penDirApiSvc.GetPenInfo.Response.Data();
                    }
                }

                /// <summary>
                /// Chains to Response(), so data stays null, and only the header's error fields are
                /// set.
                /// </summary>
                public Response(int iErrCode, string sErrMsg)
                    : this()
                {
                    this.SetResponse(penDirApiSvc.GetPenInfo.baseErrorCodeRange + iErrCode, sErrMsg);
                }

                public Response.Data data { get; set; }


                public class Data
                {
                    public string guid { get; set; }
                    public string code { get; set; }
                    public string name { get; set; }
                    /// <summary>
                    /// A plain int, whereas PenInfo maps the same idea through EPenCertLevel. A
                    /// value here is not checked against that enum.
                    /// </summary>
                    public int certificationLevel { get; set; }
                    public string homeUrl { get; set; }
                    public string servicesUrl { get; set; }
                    public Dictionary<string, string> images { get; set; }
                }
            }
        }

        /// <summary>
        /// Numeric certification levels. PenInfo starts at notCertified (0) and converts to and
        /// from text through CEnumHelper.
        /// </summary>
        public enum EPenCertLevel
        {
            notCertified = 0,
            trialMode = 5,
            certified = 10
        }

        /// <summary>
        /// The GetPingInfo command: the request carries no fields, and the response reports version
        /// details.
        /// </summary>
        public class GetPingInfo
        {
            static private Email2PenDicrectoryCommand command
            {
                get
                {
                    return Email2PenDicrectoryCommand.GetPingInfo;
                }
            }

            static private int baseErrorCodeRange
            {
                get
                {
                    // Added to codes passed to Response(int, string). Example: Response(1, "x")
                    // gives errCode 10300001.
                    return 10300000;
                }
            }

            public class Request : penDirApiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(GetPingInfo.command)
                {
                    if (bInitData && this.data == null)
                    {
                        this.data = new penDirApiSvc.GetPingInfo.Request.Data();
                    }
                }

                public Request.Data data { get; set; }

                /// <summary>
                /// There are no data fields to check, so this passes whenever the base passes, even
                /// when data is null.
                /// </summary>
                public override bool Validate()
                {
                    if (!base.Validate())
                        return false;

                    return true;
                }
                /// <summary>
                /// Empty, so with bInitData the request's data serializes as an empty object.
                /// </summary>
                public class Data
                {
                }
            }

            public class Response : penDirApiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

                public Response(bool bInitData)
                    : base(GetPingInfo.command)
                {
                    if (bInitData && this.data == null)
                    {
                        this.data = new penDirApiSvc.GetPingInfo.Response.Data();
                    }
                }

                /// <summary>
                /// Chains to Response(), so data stays null, and only the header's error fields are
                /// set.
                /// </summary>
                public Response(int iErrCode, string sErrMsg)
                    : this()
                {
                    this.SetResponse(penDirApiSvc.GetPingInfo.baseErrorCodeRange + iErrCode, sErrMsg);
                }

                public Response.Data data { get; set; }

                /// <summary>
                /// Ping reply fields: two flags, a version string and a method string, each filled
                /// as the server sends them.
                /// </summary>
                public class Data
                {
                    public bool isNew { get; set; }
                    public bool isCompatible { get; set; }
                    public string version { get; set; }
                    public string method { get; set; }
                }
            }
        }
    }
}

/*
 * Declares the JSON request and response shapes for a command-based API. Each command class pairs
 * a Request and a Response subclass with its own Data payload, a fixed command value and an
 * error-code range. Requests carry a header with command, timestamp, token and client name and
 * version. Responses carry command, timestamp, error code and description, and server version.
 * Enum-typed properties are kept out of JSON, and their twin string properties carry the
 * EnumHelper description instead. Constructors copy the static client defaults and server version
 * into each header, so set those first; the static TryParse methods pull a header out of raw JSON
 * text with regular expressions before deserializing it.
 */
using System;
using System.Web;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

using ZendaVo.Common.Serialization;
using ZendaVo.Utils;
using ZendaVo.API;
using ZendaVo.API.DTO;
using ZendaVo.API.DTO.Json;
using ZendaVo.API.DTO.svcData;

namespace galvadex.Services.PEN
{
    /// <summary>
    /// Holds the shared Request and Response bases and one nested class per command. The nested
    /// classes can call the private GetErrorCode helper because C# lets nested types reach their
    /// containing type's private members.
    /// </summary>
    public class apiSvc
    {
        private const int errorCodeRangeBase    = 1000000;
        private const int errorCodeContextBase  = 10000;

        /// <summary>
        /// Builds a response error code as range * 1000 + error. For Login's range 1090 and error 3
        /// this gives 1090003, and for GetUserTracking's 1300 and error 12 it gives 1300012. For
        /// the -1 range of GetPenDetails and GetContacts, error 7 gives -1000 + 7 = -993. With
        /// ranges in the low thousands the product stays far below the int limit.
        /// </summary>
        private static int GetErrorCode(int range, int context, int error)
        {
            return(range * 1000 + error);
        }

		/// <summary>
		/// Base for every command request. It owns the header that is serialized beside each
		/// subclass's data property. Subclasses pass their fixed command to the one-argument
		/// constructor, which fills in the remaining header fields.
		/// </summary>
		public abstract class Request
		{
			/// <summary>
			/// Static, so one value serves every Request subclass in the process. Left unset, they
			/// stay null, and headers built from them carry null client fields.
			/// </summary>
			static string	_sDefaultClientType;
			static string	_sDefaultClientVersion;

			public static string	defaultClientType					{ get { return(_sDefaultClientType); } set { _sDefaultClientType = value; } }
			public static string	defaultClientVersion				{ get { return(_sDefaultClientVersion); } set { _sDefaultClientVersion = value; } }

			/// <summary>
			/// Leaves the header unset. The header property then creates a default one on first
			/// read, with command Missing and the current UTC time.
			/// </summary>
			public Request()
			{
				_header = null;
			}

			/// <summary>
			/// Builds a header for the command with an empty token, the current UTC time and the
			/// static client defaults as they stand now. Later changes to the defaults do not reach
			/// a header that has already been built.
			/// </summary>
			public Request(Email2PenCommand eCommand)
                : this(eCommand, "", DateTime.UtcNow, defaultClientType, defaultClientVersion)
			{
			}

			/// <summary>
			/// Full form that lets a caller supply the token, time and client details directly. The
			/// per-command Request(bool) constructors reach it only through the one-argument
			/// overload above.
			/// </summary>
			public Request(Email2PenCommand eCommand, string sToken, DateTime dtTimestamp, string sClientType, string sClientVersion)
			{
                _header = new Header(eCommand, sToken, dtTimestamp, sClientType, sClientVersion);
			}

            /// <summary>
            /// Never returns null. A header that was never set, or was set to null, is replaced by
            /// a default Header on read. Assigning replaces the whole object, command included.
            /// </summary>
            public Header header                                            { get { if(_header == null) { _header = new Header(); } return(_header); }
                                                                              set { _header = value; } }

			/// <summary>
			/// Accepts every request. Most overrides call this first and then add their own checks.
			/// The PreCreateMessage and GetAttachUploadStatus overrides skip this call, so a rule
			/// added here would not reach them.
			/// </summary>
			public virtual bool Validate()
			{
				return(true);
			}

            /// <summary>
            /// Request header as written to JSON. commandCode is ignored by the serializer, so the
            /// command travels only as its description string.
            /// </summary>
            public class Header
            {
                /// <summary>
                /// Placeholder header used when none was given: command Missing, empty strings and
                /// the current UTC time. Serializing it therefore writes empty strings rather than
                /// null for token and client fields.
                /// </summary>
                public Header()
                {
                    commandCode    = Email2PenCommand.Missing;
                    token          = string.Empty;
                    clientName     = string.Empty;
                    clientVersion  = string.Empty;
                    timestamp      = DateTime.UtcNow;
                }

                public Header(Email2PenCommand eCommand, string sToken, DateTime dtTimestamp, string sClientName, string sClientVersion)
                {
                    token          = sToken;
                    commandCode    = eCommand;
                    timestamp      = dtTimestamp;
                    clientName     = sClientName;
                    clientVersion  = sClientVersion;
                }

                /// <summary>
                /// Enum form of the command for code. It is kept out of JSON so that the only wire
                /// field is the command string below.
                /// </summary>
                [JsonIgnore]
				public Email2PenCommand				commandCode				{ get; set; }
                /// <summary>
                /// Reading maps commandCode to its description through EnumHelper. Writing maps a
                /// description string back to the enum, so deserializing "command" sets
                /// commandCode. What an unrecognised string yields depends on
                /// EnumHelper.GetEnumValue.
                /// </summary>
                public string                       command                 { get { return(EnumHelper.GetEnumDescription(commandCode)); }
                                                                              set { commandCode = EnumHelper.GetEnumValue<Email2PenCommand>(value); } }
				public DateTime						timestamp				{ get; set; }
				public string						token					{ get; set; }
				public string						clientName				{ get; set; }
				public string						clientVersion			{ get; set; }
            } // class Header

            #region data
            /// <summary>
            /// Backing field for the lazily created header. The parameterless constructor sets it
            /// to null again, which leaves creation to the property.
            /// </summary>
            private                     Header  _header                 = null;

            /// <summary>
            /// Finds the first "header" key, case-insensitively, and captures the text between its
            /// opening brace and the first closing brace. Because the capture stops at the first
            /// '}', header values cannot hold nested objects. For
            /// {"header":{"command":"x","token":"t"},"data":{}}, group 1 is
            /// "command":"x","token":"t".
            /// </summary>
            protected static readonly   Regex   headerRegEx             = new Regex("\"header\"[\\s]*:[\\s]*\\{([^}]+)[\\s]*\\}", RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
            /// <summary>
            /// Counts recognised request header fields in the captured text: one of five names, in
            /// any letter case, followed by a quoted value or a new date(n) literal. IgnoreCase
            /// also lets "new Date(n)" match. A field written as null or as a bare number is not
            /// counted.
            /// </summary>
            protected static readonly   Regex   headerItemsRegEx        = new Regex("\"(command|timestamp|token|clientname|clientversion)\"[\\s]*:[\\s]*(\"([^\"]*)\"|new\\sdate\\(\\d+\\))", RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
            #endregion data

            /// <summary>
            /// Checks a raw request body before full deserialization. It isolates the header
            /// object, requires four or five recognised fields, then deserializes only that object
            /// into a Header. Every failure returns false with header null. Example: command,
            /// timestamp, token, clientName and clientVersion give five matches and pass; only
            /// command and timestamp give two and fail.
            /// </summary>
            public static bool TryParseRequestHeader(string sRequestHeader, out Header header)
            {
                // Set first so that every false return leaves the out value null.
                header = null;
                if(string.IsNullOrEmpty(sRequestHeader)) {
                    return(false);
                } // if
                Match           m;
                if(((m = headerRegEx.Match(sRequestHeader)) == null) || (m.Groups == null) || (m.Groups.Count < 0) || (m.Groups[1] == null)) {
                    return(false);
                } // if
                MatchCollection mc;
                if((mc = headerItemsRegEx.Matches(m.Groups[1].Value)) == null) {
                    return(false);
                } // if
                // Four or five matches are accepted, so one of the five fields may be absent or
                // null. Each occurrence counts, so a repeated name also adds to the total. For
                // example, command twice plus timestamp and token makes four and passes.
                if((mc.Count < 4) || (mc.Count > 5)) {
                    return(false);
                } // if
                try {
                    // The capture excludes the original braces, so it is rewrapped to form a
                    // standalone JSON object. Any deserialization exception becomes a false
                    // result, and header stays null.
                    header = Serializer.Deserialize<Header>("{" + m.Groups[1].Value + "}");
                } catch {
                    return(false);
                } // catch
                return(true);
            } // TryParseRequestHeader()
		} // class Request

        /// <summary>
        /// Base for every command response. The header carries the command, time, error code and
        /// description, and the server version. Subclasses add their own data. Every constructor
        /// copies the static serverVersion into the header when it runs.
        /// </summary>
        public abstract class Response
        {
            /// <summary>
            /// Success form: error code 0 and an empty description.
            /// </summary>
            public Response(Email2PenCommand eCommand)
            {
                _header = new Header(eCommand, DateTime.UtcNow, 0, "", serverVersion);
            }

            /// <summary>
            /// Error form that stores the code and message as given. The per-command error
            /// constructors instead start from the success form, compute the code with
            /// GetErrorCode, and then call SetResponse.
            /// </summary>
            public Response(Email2PenCommand eCommand, int iErrCode, string sErrMsg)
            {
                _header = new Header(eCommand, DateTime.UtcNow, iErrCode, sErrMsg, serverVersion);
            }

            public Response(Email2PenCommand eCommand, DateTime dtTimeStamp, int iErrCode, string sErrMsg, string sServerVersion)
            {
                _header = new Header(eCommand, dtTimeStamp, iErrCode, sErrMsg, sServerVersion);
            }

            /// <summary>
            /// Shared by every response type. Set it before building responses, because each header
            /// keeps the value it read when it was made. It starts as an empty string, not null.
            /// </summary>
            static string _sServerVersion = "";
            public static string serverVersion                          { get { return(_sServerVersion); }
                                                                          set { _sServerVersion = value; } }

            /// <summary>
            /// Never returns null. A missing header is replaced on read by a default one with
            /// command Missing, code 0 and the current server version.
            /// </summary>
            public Header header                                        { get { if(_header == null) { _header = new Header(); } return(_header); }
                                                                          set { _header = value; } }

            /// <summary>
            /// Accepts every response. The GetMember, UpdateMember, AddMember, RegisterUser and
            /// GetContacts overrides defer to it and add nothing.
            /// </summary>
            public virtual bool Validate()
            {
                return(true);
            }

            /// <summary>
            /// Overwrites only the error code and description; command, time and server version
            /// stay as built. It writes through the header property, so a null header is first
            /// replaced by a default with command Missing.
            /// </summary>
            public void SetResponse(int iErrCode, string sErrMsg)
            {
                header.errCode = iErrCode;
                header.errDesc = sErrMsg;
            }

            /// <summary>
            /// Response header as written to JSON. All constructors funnel into the five-argument
            /// one. The shorter ones fill in the current UTC time, code 0 or the given code, an
            /// empty or given description, and the static server version.
            /// </summary>
            public class Header
            {
                /// <summary>
                /// Placeholder with command Missing, code 0, an empty description, the current UTC
                /// time and the current server version.
                /// </summary>
                public Header()
                    : this(Email2PenCommand.Missing, DateTime.UtcNow, 0, "", Response.serverVersion)
                {
                }

                /// <summary>
                /// Error header for a command, with the code and message given by the caller.
                /// </summary>
                public Header(Email2PenCommand eCommand, int iErrCode, string sErrMsg)
                    : this(eCommand, DateTime.UtcNow, iErrCode, sErrMsg, Response.serverVersion)
                {
                }

                public Header(Email2PenCommand eCommand)
                    : this(eCommand, DateTime.UtcNow, 0, "", Response.serverVersion)
                {
                }

                /// <summary>
                /// Stores every value as passed. Null strings stay null here, unlike the Request
                /// header's defaults.
                /// </summary>
                public Header(Email2PenCommand eCommand, DateTime dtTimestamp, int iErrCode, string sErrMsg, string sServerVersion)
                {
                    _eCommand          = eCommand;
                    _dtTimestamp       = dtTimestamp;
                    _iErrCode          = iErrCode;
                    _sErrMsg           = sErrMsg;
                    _sServerVersion    = sServerVersion;
                }

                private Email2PenCommand    _eCommand;

                /// <summary>
                /// Enum form of the command, kept out of JSON. The wire field is the command string
                /// that follows.
                /// </summary>
                [JsonIgnore]
                public Email2PenCommand     commandCode                  { get { return(_eCommand); }
                                                                                set { _eCommand = value; } }
                /// <summary>
                /// Maps commandCode to its description when read, and parses a description back
                /// into the enum when written. A deserialized "command" string therefore sets
                /// commandCode.
                /// </summary>
                public string               command                      { get { return(EnumHelper.GetEnumDescription(commandCode)); }
                                                                                set { commandCode = EnumHelper.GetEnumValue<Email2PenCommand>(value); } }

                protected DateTime          _dtTimestamp;
                public DateTime             timestamp                    { get { return(_dtTimestamp); }
                                                                                set { _dtTimestamp = value; } }
                protected int               _iErrCode;
                /// <summary>
                /// 0 in success headers. Otherwise it holds whatever was set, such as -1 from the
                /// default ErrorResponse or a GetErrorCode result like 1090003.
                /// </summary>
                public int                  errCode                      { get { return(_iErrCode); }
                                                                                set { _iErrCode = value; } }
                protected string            _sErrMsg;
                public string               errDesc                      { get { return(_sErrMsg); }
                                                                                set { _sErrMsg = value; } }
                protected string            _sServerVersion;
                public string               serverVersion                { get { return(_sServerVersion); }
                                                                                set { _sServerVersion = value; } }
            } // class Header

            #region data
            protected Header    _header         = null;

            /// <summary>
            /// Same header locator as the request version. It captures up to the first closing
            /// brace after "header", so the response header must be flat too.
            /// </summary>
            protected static readonly   Regex   headerRegEx               = new Regex("\"header\"[\\s]*:[\\s]*\\{([^}]+)[\\s]*\\}", RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
            /// <summary>
            /// Also accepts bare digits because errCode is written as a JSON number. A leading
            /// minus sign is allowed, so a negative errCode, such as the -1 used by ErrorResponse,
            /// is counted.
            /// </summary>
            protected static readonly   Regex   headerItemsRegEx          = new Regex("\"(command|timestamp|errCode|errDesc|serverVersion)\"[\\s]*:[\\s]*(\"([^\"]*)\"|-?\\d+|new\\sdate\\(\\d+\\))", RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
            #endregion data

            /// <summary>
            /// Follows the same steps as TryParseRequestHeader but is stricter. Exactly five
            /// recognised items must appear, so a header missing a field, or writing one as null,
            /// is rejected. Example: command, timestamp, errCode -1, errDesc and serverVersion give
            /// five matches, and that object is then deserialized into a Header.
            /// </summary>
            public static bool TryParseResponseHeader(string sResponseHeader, out Header header)
            {
                // Assigned first so that every early return hands back null.
                header = null;
                if(string.IsNullOrEmpty(sResponseHeader)) {
                    return(false);
                } // if
                Match           m;
                if(((m = headerRegEx.Match(sResponseHeader)) == null) || (m.Groups == null) || (m.Groups.Count < 0) || (m.Groups[1] == null)) {
                    return(false);
                } // if
                MatchCollection mc;
                // Exactly five matches are needed, one for each field of a complete header. Each
                // occurrence counts, so a repeated field together with a missing one also totals
                // five.
                if(((mc = headerItemsRegEx.Matches(m.Groups[1].Value)) == null) || (mc.Count != 5)) {
                    return(false);
                } // if
                try {
                    // Rewrapped in braces because the capture excludes them. Any deserialization
                    // exception becomes false.
                    header = Serializer.Deserialize<Header>("{" + m.Groups[1].Value + "}");
                } catch {
                    return(false);
                } // catch
                return(true);
            } // TryParseResponseHeader()
        } // Response

        /// <summary>
        /// Failure response not tied to any command: its header has command Missing. Its timestamp
        /// uses DateTime.Now, local time, while the Response constructors use DateTime.UtcNow.
        /// </summary>
        public class ErrorResponse : Response
        {
            /// <summary>
            /// Default failure with code -1 and a fixed message shown to users.
            /// </summary>
            public ErrorResponse()
                : base(Email2PenCommand.Missing, DateTime.Now, -1, "Oops. There was a problem communicating with the galvadex API. Please try again.", serverVersion)
            {
            } // ErrorResponse()

            /// <summary>
            /// The caller supplies the final code; no GetErrorCode range is applied to it.
            /// </summary>
            public ErrorResponse(int iErrCode, string sErrMsg)
                : base(Email2PenCommand.Missing, DateTime.Now, iErrCode, sErrMsg, serverVersion)
            {
            } // ErrorResponse()
        } // class ErrorResponse

		/// <summary>
		/// Login command: the request carries an email address and password, and the response
		/// carries a token and an authKey. Like each command class below, it fixes the command
		/// value written into headers and the error range its Response passes to GetErrorCode.
		/// </summary>
		public class Login
		{
            #region Data
            /// <summary>
            /// Private static, so only the nested Request and Response use it. It is the value
            /// base(command) writes into every header they build.
            /// </summary>
            private static Email2PenCommand     command             { get { return(Email2PenCommand.Login); } }
            #endregion Data

            #region Data
            /// <summary>
            /// Error range 1090. GetErrorCode turns error 3 into 1090003.
            /// </summary>
            private static int                  baseErrorCodeRange  { get { return(1090); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                /// <summary>
                /// With bInitData true, an empty Data is attached so callers can fill in fields.
                /// With false, data stays null and Validate fails. The base call stamps the Login
                /// command, the current UTC time and the static client defaults into the header.
                /// </summary>
                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                                 data                        { get; set; }
                /// <summary>
                /// Passes only when data exists and both emailAddress and password are non-empty.
                /// requestAuthKey is optional and is false when unset.
                /// </summary>
                public override bool Validate()
                {
                    if(!base.Validate()) {
                        return(false);
                    }
                    return((data != null) && (!string.IsNullOrEmpty(data.emailAddress) && (!string.IsNullOrEmpty(data.password))));
                }

                public class Data
                {
                    public string                               emailAddress                { get; set; }
                    public string                               password                    { get; set; }
                    public bool                                 requestAuthKey              { get; set; }
                }
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				/// <summary>
				/// Same bInitData choice as the request: true attaches an empty Data, false leaves
				/// data null. The base call gives a success header for the Login command.
				/// </summary>
				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                /// <summary>
                /// Error response: data stays null and the header gets GetErrorCode(1090, iContext,
                /// iErrCode) with sErrMsg as the description. For iErrCode 4 the code is 1090004.
                /// </summary>
                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                             data                { get; set; }

                public class Data
                {
                    public string token             { get; set; }
                    public new string authKey       { get; set; }
                } // class Data
			} // class Response
            #endregion Request
        } // class Login

		/// <summary>
		/// Authenticate command: the request carries an authKey, and the response carries a token.
		/// </summary>
		public class Authenticate
		{
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.Authenticate); } }
            #endregion Data

            #region Data
            /// <summary>
            /// Error range 1130. Error 2 becomes 1130002.
            /// </summary>
            private static int                  baseErrorCodeRange  { get { return(1130); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                /// <summary>
                /// true attaches an empty Data, and false leaves data null, which Validate rejects.
                /// </summary>
                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                             data                        { get; set; }
                /// <summary>
                /// Requires data with a non-empty authKey; nothing else is checked.
                /// </summary>
                public override bool Validate()
                {
                    if(!base.Validate()) {
                        return(false);
                    }
                    return((data != null) && (!string.IsNullOrEmpty(data.authKey)));
                }

                public class Data
                {
                    public new string                               authKey                    { get; set; }
                }
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                /// <summary>
                /// Builds a success response with null data, then sets the code GetErrorCode(1130,
                /// iContext, iErrCode) and the message.
                /// </summary>
                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                             data                { get; set; }
                
                public class Data
                {
                    public string token                 { get; set; }
                } // class Data
			} // class Response
            #endregion Request
        } // class Authenticate

		/// <summary>
		/// PreCreateMessage command: the request names a compose action and an optional parent
		/// message, and the response returns a message guid and the parent's To and Cc values.
		/// </summary>
		public class PreCreateMessage
		{
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.PreCreateMessage); } }
            #endregion Data

            #region Data
            /// <summary>
            /// Error range 1205. Error 6 becomes 1205006.
            /// </summary>
            private static int                  baseErrorCodeRange  { get { return(1205); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                             data                        { get; set; }
                /// <summary>
                /// Does not call the base check. It returns true when the action is anything other
                /// than None, or when parentMsgGuid is empty. Examples: action None with no parent
                /// guid passes; action None with a parent guid fails; any other action passes with
                /// or without a parent guid.
                /// </summary>
                public override bool Validate()
                {
                    return((data.actionCode != ENewMsgAction.None) || (string.IsNullOrEmpty(data.parentMsgGuid)));
                }

                public class Data
                {
                    /// <summary>
                    /// Enum form kept out of JSON. The request's "action" string is parsed into it
                    /// through EnumHelper.
                    /// </summary>
                    [JsonIgnore]
                    public ENewMsgAction                        actionCode                  { get; set; }
                    public           string                     action                      { get { return(EnumHelper.GetEnumDescription(actionCode)); }
                                                                                                  set { actionCode = EnumHelper.GetEnumValue<ENewMsgAction>(value); } }
                    public string                               parentMsgGuid               { get; set; }
                    public string                               msgPass                     { get; set; }
                }
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                /// <summary>
                /// Error constructor: data stays null, and the code is GetErrorCode(1205, iContext,
                /// iErrCode).
                /// </summary>
                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                             data                { get; set; }

                public class Data
                {
                    public string msgGuid           { get; set; }
                    public string parentTo          { get; set; }
                    public string parentCc          { get; set; }

                    [Obsolete("This is required for an old version of the mobile app (as of 2012/10/15). This should be removed when we are confident it is no longer used.")]
                    public MsgOptionsProfile        penDefOptions   { get; set; }
                } // class Data
			} // class Response
            #endregion Response
        } // class PreCreateMessage

		/// <summary>
		/// SaveMessage command: the request carries the draft's recipients, body, subject, format
		/// and options, and the response returns the date, send settings and the attachment chunk
		/// size.
		/// </summary>
		public class SaveMessage
		{
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.SaveMessage); } }
            #endregion Data

            #region Data
            /// <summary>
            /// Error range 1204. Error 1 becomes 1204001.
            /// </summary>
            private static int                  baseErrorCodeRange  { get { return(1204); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                             data                                { get; set; }

                public class Data
                {
                    public string                               msgGuid                         { get; set; }
                    /// <summary>
                    /// Kept out of JSON. The same text travels under "body", whose accessors read
                    /// and write this property, so setting either one changes both.
                    /// </summary>
                    [JsonIgnore]
                    public string                               rawBody                         { get; set; }
                    public Recipients                           recipients                      { get; set; }
                    public string                               body                            { get { return(rawBody); }
                                                                                                      set { rawBody = value; } }
                    public string                               subject                         { get; set; }
                    /// <summary>
                    /// Enum form of the body format. The wire field is the format description
                    /// string below, and setting that string parses back into this value.
                    /// </summary>
                    [JsonIgnore]
                    public EMessageBodyFormat                   formatCode                      { get; set; }
                    public string                               format                          { get { return(EnumHelper.GetEnumDescription(formatCode)); }
                                                                                                      set { formatCode = EnumHelper.GetEnumValue<EMessageBodyFormat>(value); } }
                    public MsgOptions                           msgOptions                      { get; set; }

                    [Obsolete("Not longer used in SaveMessage. Please pass to SendMessage.")]
                    public bool                                 createNewMembers                { get; set; }
                    public bool                                 validateDraft                   { get; set; }
                    public string                               craCode                         { get; set; }
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                /// <summary>
                /// Error constructor: null data, with the code GetErrorCode(1204, iContext,
                /// iErrCode).
                /// </summary>
                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                             data                { get; set; }

                public class Data
                {
                    public DateTime             date            { get; set; }
                    public MsgE2K               e2K             { get; set; }
                    public int                  attachChunkSize { get; set; }
                    public MsgOptions           msgOptions      { get; set; }
                    public bool                 useEmail2SmtpServer    { get; set; }
                } // class Data
			} // class Response
            #endregion Response
        } // class SaveMessage

		/// <summary>
		/// SendMessage command: the request names the saved message and send options, and the
		/// response returns send settings and instant-message bodies. Failures can use the
		/// ErrorResponse below to return a member list.
		/// </summary>
		public class SendMessage
		{
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.SendMessage); } }
            #endregion Data

            #region Data
            /// <summary>
            /// Error range 1206. Error 9 becomes 1206009.
            /// </summary>
            private static int                  baseErrorCodeRange  { get { return(1206); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                             data                                { get; set; }

                public class Data
                {
                    public string       msgGuid             { get; set; }
                    public string       craCode             { get; set; }
                    /// <summary>
                    /// Nullable, so a request can leave createNewMembers and sendNotification unset
                    /// (null), which stays distinct from an explicit false.
                    /// </summary>
                    public bool?        createNewMembers    { get; set; }
                    public string       messagePassword     { get; set; }
                    public bool?        sendNotification    { get; set; }
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                /// <summary>
                /// Error constructor for the normal response type: null data, with the code
                /// GetErrorCode(1206, iContext, iErrCode).
                /// </summary>
                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                             data                                { get; set; }

                public class Data
                {
                    public bool useEmail2SmtpServer         { get; set; }
                    public string imBody                    { get; set; }
                    public string imBodyHTML                { get; set; }
                } // class Data

            } // class Response

            /// <summary>
            /// SendMessage failure that can also return newMemberList. It derives from the generic
            /// ErrorResponse, so its header carries command Missing and a local-time timestamp, not
            /// the SendMessage command.
            /// </summary>
            public class ErrorResponse : apiSvc.ErrorResponse
            {
                /// <summary>
                /// Takes the final code as is, and always attaches an empty Data so newMemberList
                /// can be set straight away.
                /// </summary>
                private ErrorResponse(int iErrCode, string sErrMsg)
                    : base(iErrCode, sErrMsg)
                {
                    if(data == null) {
                        data = new Data();
                    }                    
                }

                /// <summary>
                /// Computes the code first, for example GetErrorCode(1206, iContext, 9) = 1206009,
                /// then chains to the private constructor with it.
                /// </summary>
                public ErrorResponse(int iErrCode, int iContext, string sErrMsg)
                    : this(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg)
                {
                    if(data == null) {
                        data = new Data();
                    }                    
                }
                
                public new Data                             data                                { get; set; }

                public class Data
                {
                    public string newMemberList             { get; set; }
                } // class Data

            } // class ErrorResponse
            #endregion Response

        } // class SendMessage

        /// <summary>
        /// GetUnreadCount command: the request has no fields, and the response returns counts of
        /// active, archived and system messages.
        /// </summary>
        public class GetUnreadCount
        {
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.GetUnreadCount); } }
            /// <summary>
            /// Public, unlike most ranges here, so code outside this class can read 1101; error 5
            /// becomes 1101005.
            /// </summary>
            public static int                   baseErrorCodeRange  { get { return(1101); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                             data                                { get; set; }

                /// <summary>
                /// Requires only that data exists, even though Data has no members. Request(true)
                /// passes, but Request() leaves data null and fails.
                /// </summary>
                public override bool Validate()
                {
                    if(!base.Validate()) {
                        return(false);
                    }
                    return(data != null);
                }

                public class Data
                {
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                /// <summary>
                /// Error constructor: null data and code GetErrorCode(1101, iContext, iErrCode).
                /// </summary>
                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                             data                                { get; set; }

                public class Data
                {
                    public int                              activeMsgs                      { get; set; }
                    public int                              archivedMsgs                    { get; set; }
                    public int                              systemMsgs                      { get; set; }
                } // class Data
            } // class Response
            #endregion Response
        } // class GetUnreadCount

        /// <summary>
        /// GetMessageList command: the request asks for one page of messages with an optional
        /// filter and sort, and the response returns the list.
        /// </summary>
        public class GetMessageList
        {
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.GetMessageList); } }
            /// <summary>
            /// Public error range 1110. Error 2 becomes 1110002.
            /// </summary>
            public static int                   baseErrorCodeRange  { get { return(1110); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                             data                                { get; set; }

                public class Data
                {
                    /// <summary>
                    /// Nullable, so page number and size can be left out of the request as null.
                    /// </summary>
                    public int?                             pageNum                             { get; set; }
                    [JsonIgnore]
                    public EMsgDetailsReponseType                 responseTypeCode                    { get; set; }
                    /// <summary>
                    /// Description string for responseTypeCode; EnumHelper converts between the two
                    /// in both directions.
                    /// </summary>
                    public  string                          responseType                        { get { return(EnumHelper.GetEnumDescription(responseTypeCode)); }
                                                                                                      set { responseTypeCode = EnumHelper.GetEnumValue<EMsgDetailsReponseType>(value); } }
                    public int?                             pageSize                            { get; set; }
                    public MsgListFilter                    filter                              { get; set; }
                    public MsgListSort                      sort                                { get; set; }
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                             data                                { get; set; }

                public class Data
                {
                    public List<MsgListItem>                messages                            { get; set; }
                } // class Data
            } // class Response
            #endregion Response
        } // class GetMessageList

        /// <summary>
        /// GetMessageDetails command: the request names a message and how much detail to return,
        /// and the response returns the message's status, dates, sender, body, recipients, options,
        /// attachments and videos.
        /// </summary>
        public class GetMessageDetails
        {
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.GetMessageDetails); } }
            /// <summary>
            /// Public error range 1120. Error 4 becomes 1120004.
            /// </summary>
            public static int                   baseErrorCodeRange  { get { return(1120); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                    public string                           guid                            { get; set; }
                    public string                           messagePassword                 { get; set; }
                    /// <summary>
                    /// Enum form of the requested detail level, kept out of JSON in favour of the
                    /// responseType string.
                    /// </summary>
                    [JsonIgnore]
                    public EMsgDetailsResponseType          responseTypeCode                { get; set; }
                    public  string                          responseType                    { get { return(EnumHelper.GetEnumDescription(responseTypeCode)); }
                                                                                                      set { responseTypeCode = EnumHelper.GetEnumValue<EMsgDetailsResponseType>(value); } }
                    public bool                             includeExtensions               { get; set; }
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                /// <summary>
                /// Unlike most responses here, the parameterless form passes true. Data is
                /// therefore always created, and even the error constructor below produces a
                /// non-null, empty data object.
                /// </summary>
                public Response()
                    : this(true)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                /// <summary>
                /// Chains through this(), so the error response already has an empty Data, then
                /// sets the code GetErrorCode(1120, iContext, iErrCode).
                /// </summary>
                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                    public string                           guid                            { get; set; }
                    /// <summary>
                    /// Each Code property here is kept out of JSON, and its string twin carries the
                    /// EnumHelper description. Status, expiry group, compose action and format all
                    /// follow this pattern.
                    /// </summary>
                    [JsonIgnore]
                    public EMessageStatus                   statusCode                      { get; set; }
                    public  string                          status                          { get { return(EnumHelper.GetEnumDescription(statusCode)); }
                                                                                                      set { statusCode = EnumHelper.GetEnumValue<EMessageStatus>(value); } }
                    /// <summary>
                    /// Nullable dates, so a message can lack a creation, expiry or retention date.
                    /// </summary>
                    public DateTime?                        creationDate                    { get; set; }
                    public DateTime?                        expiryDate                      { get; set; }
                    [JsonIgnore]
                    public galvadex.Utils.MessageExpiryGroup  expiryGroupCode                 { get; set; }
                    public  string                          expiryGroup                     { get { return(EnumHelper.GetEnumDescription(expiryGroupCode)); }
                                                                                                      set { expiryGroupCode = EnumHelper.GetEnumValue<galvadex.Utils.MessageExpiryGroup>(value); } }
                    public DateTime?                        retentionDate                   { get; set; }
                    public MsgMember                        from                            { get; set; }
                    public string                           subject                         { get; set; }
                    public string                           body                            { get; set; }
                    public bool?                            isRetrieved                     { get; set; }
                    public string                           parentGuid                      { get; set; }
                    public bool                             hiddenRecipients                { get; set; }
                    public string                           recallReason                    { get; set; }
                    [JsonIgnore]
                    public ENewMsgAction                    composeActionCode               { get; set; }
                    public  string                          composeAction                   { get { return(EnumHelper.GetEnumDescription(composeActionCode)); }
                                                                                                      set { composeActionCode = EnumHelper.GetEnumValue<ENewMsgAction>(value); } }
                    [JsonIgnore]
                    public EMessageBodyFormat               formatCode                      { get; set; }
                    public  string                          format                          { get { return(EnumHelper.GetEnumDescription(formatCode)); }
                                                                                                      set { formatCode = EnumHelper.GetEnumValue<EMessageBodyFormat>(value); } }
                    public Dictionary<string, string>       extensions                      { get; set; }
                    public List<MsgMemberFull>              recipients                      { get; set; }
                    public MsgOptions                       options                         { get; set; }
                    public List<MsgAttach2>                 attachments                     { get; set; }
                    public List<MsgVideo>                   videos                          { get; set; }
                } // class Data
            } // class Response
            #endregion Response
        } // class GetMessageDetails

        /// <summary>
        /// DeleteMessage command: the request lists message guids and a purge flag, and the
        /// response has no fields.
        /// </summary>
        public class DeleteMessage
        {
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.DeleteMessage); } }
            /// <summary>
            /// Public error range 1150. Error 3 becomes 1150003.
            /// </summary>
            public static int                   baseErrorCodeRange  { get { return(1150); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                    public List<string>                     guids                           { get; set; }
                    public bool                             purgeMsg                        { get; set; }
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                /// <summary>
                /// Error constructor: null data and code GetErrorCode(1150, iContext, iErrCode).
                /// </summary>
                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                         data                                { get; set; }

                /// <summary>
                /// Has no members; with bInitData true it is written as an empty object.
                /// </summary>
                public class Data
                {
                } // class Data
            } // class Response
            #endregion Response
        } // class DeleteMessage

        /// <summary>
        /// AddAttachments command: the request lists attachments to upload for a message, and the
        /// response returns the chunk size plus per-key part lists and MFT attachment details.
        /// </summary>
        public class AddAttachments
        {
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.AddAttachments); } }
            /// <summary>
            /// Public error range 1207. Error 8 becomes 1207008.
            /// </summary>
            public static int                   baseErrorCodeRange  { get { return(1207); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                    public string                       msgGuid                             { get; set; }
                    public List<MsgAttachUpload>        attachments                         { get; set; }
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                    public int                                              chunkSize       { get; set; }
                    /// <summary>
                    /// Keyed by string, with each entry holding a list of parts; mftAttachments
                    /// uses the same kind of key.
                    /// </summary>
                    public Dictionary<string, List<MsgAttachParts>>         attachmentParts { get; set; }
                    public Dictionary<string, MFTAttachmentInfo>            mftAttachments  { get; set; }
                } // class Data
            } // class Response
            #endregion Response
        } // class AddAttachments

        /// <summary>
        /// LinkAttach command: request and response both carry empty Data classes, so only the
        /// headers hold information.
        /// </summary>
        public class LinkAttach
        {
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.LinkAttach); } }
            /// <summary>
            /// Public error range 1208. Error 1 becomes 1208001.
            /// </summary>
            public static int                   baseErrorCodeRange  { get { return(1208); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                /// <summary>
                /// Error constructor: null data and code GetErrorCode(1208, iContext, iErrCode).
                /// </summary>
                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                } // class Data
            } // class Response
            #endregion Response
        } // class LinkAttach

        /// <summary>
        /// GetMember command: the request names a member by email address, and the response data is
        /// a Member.
        /// </summary>
        public class GetMember
        {
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.GetMember); } }
            /// <summary>
            /// Error range 1105. Error 6 becomes 1105006.
            /// </summary>
            private static int                  baseErrorCodeRange  { get { return(1105); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                         data                                { get; set; }

                /// <summary>
                /// Requires data with a non-empty emailAddress.
                /// </summary>
                public override bool Validate()
                {
                    if(!base.Validate()) {
                        return(false);
                    }
                    return((data != null) && (!string.IsNullOrEmpty(data.emailAddress)));
                }

                public class Data
                {
                    public string                           emailAddress                    { get; set; }
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                         data                                { get; set; }

                /// <summary>
                /// Adds nothing to the base rule, so it accepts every response.
                /// </summary>
                public override bool Validate()
                {
                    if(!base.Validate()) {
                        return(false);
                    }
                    return(true);
                }

                /// <summary>
                /// Inherits all of Member's members and adds none, so the response data is a Member
                /// as is.
                /// </summary>
                public class Data
                    : Member
                {
                } // class Data
            } // class Response
            #endregion Response
        } // class GetMember

        /// <summary>
        /// UpdateMember command: the request changes a member's status, package, profile, extended
        /// profile and metrics, and the response returns the resulting status and package.
        /// </summary>
        public class UpdateMember
        {
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.UpdateMember); } }
            /// <summary>
            /// Error range 1106. Error 2 becomes 1106002.
            /// </summary>
            private static int                  baseErrorCodeRange  { get { return(1106); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                         data                                { get; set; }

                /// <summary>
                /// Requires data with an emailAddress. The optional package and metrics parts are
                /// checked only when present, as follows.
                /// </summary>
                public override bool Validate()
                {
                    if(!base.Validate()) {
                        return(false);
                    }
                    if((data == null) || (string.IsNullOrEmpty(data.emailAddress))) {
                        return(false);
                    }
                    // A package needs a guid, and a trial package also needs an expiry. Example:
                    // isTrial true with a null expiry fails, while isTrial false with a null
                    // expiry passes.
                    if(data.package != null) {
                        if((string.IsNullOrEmpty(data.package.guid)) || ((data.package.isTrial) && (data.package.expiry == null))) {
                            return(false);
                        }
                    }
                    if(data.metrics != null) {
                        // Each metric needs a non-empty key and a limit of 0 or more. A limit of 0
                        // passes, and -1 fails.
                        if(!data.metrics.TrueForAll(m => (!string.IsNullOrEmpty(m.key)) && (m.limit >= 0d))) {
                            return(false);
                        }
                    }
                    return(true);
                }

                public class Data
                {
                    public string                           emailAddress                    { get; set; }
                    /// <summary>
                    /// Enum form of the member state, kept out of JSON. The status string carries
                    /// its description.
                    /// </summary>
                    [JsonIgnore]
                    public EUserState                       statusCode                      { get; set; }
                    public string                           status                          { get { return(EnumHelper.GetEnumDescription(statusCode)); }
                                                                                                  set { statusCode = EnumHelper.GetEnumValue<EUserState>(value); } }
                    public PackageUsage                     package                         { get; set; }
                    public MemberProfile                    memberProfile                   { get; set; }
                    public List<MemberProfileExtension>     extendedProfile                 { get; set; }
                    public MetricsList                      metrics                         { get; set; } // used to [re]init the users metrics
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                /// <summary>
                /// Error constructor: null data and code GetErrorCode(1106, iContext, iErrCode).
                /// </summary>
                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                         data                                { get; set; }

                public override bool Validate()
                {
                    if(!base.Validate()) {
                        return(false);
                    }
                    return(true);
                }

                public class Data
                {
                    [JsonIgnore]
                    public EUserState                       statusCode                      { get; set; }
                    public string                           status                          { get { return(EnumHelper.GetEnumDescription(statusCode)); }
                                                                                                  set { statusCode = EnumHelper.GetEnumValue<EUserState>(value); } }
                    public PackageUsage                     package                         { get; set; }
                } // class Data
            } // class Response
            #endregion Response
        } // class UpdateMember


        /// <summary>
        /// AddMember command: the request creates a member with a profile and an optional password,
        /// package and extended profile, and the response returns the new status and package.
        /// </summary>
        public class AddMember
        {
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.AddMember); } }
            /// <summary>
            /// Error range 1107. Error 5 becomes 1107005.
            /// </summary>
            private static int                  baseErrorCodeRange  { get { return(1107); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                         data                                { get; set; }

                /// <summary>
                /// Requires an emailAddress and a memberProfile with both a first and a last name.
                /// The password, package and extended-profile rules follow.
                /// </summary>
                public override bool Validate()
                {
                    if(!base.Validate()) {
                        return(false);
                    }
                    if((data == null) || (string.IsNullOrEmpty(data.emailAddress)) || (data.memberProfile == null) || (string.IsNullOrEmpty(data.memberProfile.firstName)) || (string.IsNullOrEmpty(data.memberProfile.lastName))) {
                        return(false);
                    }
                    // A pre-registered member must come with a password. Without preRegister, the
                    // password may be empty.
                    if((data.preRegister) && (string.IsNullOrEmpty(data.password))) {
                        return(false);
                    }
                    // Same package rule as UpdateMember: a guid is always needed, and a trial also
                    // needs an expiry.
                    if(data.package != null) {
                        if((string.IsNullOrEmpty(data.package.guid)) || ((data.package.isTrial) && (data.package.expiry == null))) {
                            return(false);
                        }
                    }
                    // Checked only when present. An empty list passes, because TrueForAll returns
                    // true when there are no elements.
                    if(data.extendedProfile != null) {
                        // Each extension needs a group, key and type. A group is rejected if its
                        // lowercase form appears anywhere in ",galvadex,galvadex-system,", which
                        // covers "galvadex" and "galvadex-system" and also fragments such as
                        // "system". A null group is caught by the empty check before ToLower runs.
                        if(!data.extendedProfile.TrueForAll(e => (!string.IsNullOrEmpty(e.group)) && (!string.IsNullOrEmpty(e.key)) && (!string.IsNullOrEmpty(e.type)) && (!@",galvadex,galvadex-system,".Contains(e.group.ToLower())))) {
                            return(false);
                        }
                    }
                    return(true);
                }

                public class Data
                {
                    /// <summary>
                    /// Sets skipRegConfirmation to false, which is also the default value for a
                    /// bool.
                    /// </summary>
                    public Data()
                    {
                        skipRegConfirmation = false;
                    }
                    public string                           emailAddress                    { get; set; }
                    [JsonIgnore]
                    public EUserState                       statusCode                      { get; set; }
                    public string                           status                          { get { return(EnumHelper.GetEnumDescription(statusCode)); }
                                                                                                  set { statusCode = EnumHelper.GetEnumValue<EUserState>(value); } }
                    public bool                             preRegister                     { get; set; }
                    public string                           password                        { get; set; }
                    public bool                             skipRegConfirmation             { get; set; }
                    public PackageUsage                     package                         { get; set; }
                    public MemberProfile                    memberProfile                   { get; set; }
                    public List<MemberProfileExtension>     extendedProfile                 { get; set; }
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                #region Data
                /// <summary>
                /// Explicit backing field for data; it behaves the same as the auto-properties used
                /// elsewhere.
                /// </summary>
                private Data           _data    = null;
                #endregion Data

                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (_data == null)) {
						_data = new Data();
					}
				}

                /// <summary>
                /// Error constructor: null data and code GetErrorCode(1107, iContext, iErrCode).
                /// </summary>
                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                         data                                { get { return(_data); } set { _data = value; } }

                public override bool Validate()
                {
                    if(!base.Validate()) {
                        return(false);
                    }
                    return(true);
                }

                public class Data
                {
                    #region Data
                    private PackageUsage                _package    = null;
                    #endregion Data

                    [JsonIgnore]
                    public EUserState                       statusCode                      { get; set; }
                    public string                           status                          { get { return(EnumHelper.GetEnumDescription(statusCode)); }
                                                                                                  set { statusCode = EnumHelper.GetEnumValue<EUserState>(value); } }
                    public PackageUsage                     package                         { get { return(_package); }
                                                                                                  set { _package = value; } }
                } // class Data
            } // class Response
            #endregion Response
        } // class AddMember

        /// <summary>
        /// RegisterUser command: the request registers a user with a profile and an optional
        /// password, and the response data has no fields.
        /// </summary>
        public class RegisterUser
        {
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.RegisterUser); } }
            /// <summary>
            /// Error range 1109. Error 3 becomes 1109003.
            /// </summary>
            private static int                  baseErrorCodeRange  { get { return(1109); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                         data                                { get; set; }

                /// <summary>
                /// Applies the same identity rule as AddMember (email address, first name, last
                /// name) but makes no password or package checks.
                /// </summary>
                public override bool Validate()
                {
                    if(!base.Validate()) {
                        return(false);
                    }
                    if((data == null) || (string.IsNullOrEmpty(data.emailAddress)) || (data.memberProfile == null) || (string.IsNullOrEmpty(data.memberProfile.firstName)) || (string.IsNullOrEmpty(data.memberProfile.lastName))) {
                        return(false);
                    }
                    return(true);
                }

                public class Data
                {
                    public Data()
                    {
                    }

                    public string                           emailAddress                    { get; set; }
                    public string                           password                        { get; set; }
                    public MemberProfile                    memberProfile                   { get; set; }
                    public bool                             skipRegConfirmation             { get; set; }
                    public string                           craCode                         { get; set; }
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                #region Data
                private Data            _data    = null;
                #endregion Data

                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (_data == null)) {
						_data = new Data();
					}
				}

                /// <summary>
                /// Error constructor: null data and code GetErrorCode(1109, iContext, iErrCode).
                /// </summary>
                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                         data                                { get { return(_data); } set { _data = value; } }

                public override bool Validate()
                {
                    if(!base.Validate()) {
                        return(false);
                    }
                    return(true);
                }

                public class Data
                {
                    public Data()
                    {
                    }
                } // class Data
            } // class Response
            #endregion Response
        } // class RegisterUser

        /// <summary>
        /// GetPackage request/response pair, sent under the GetPackages command value. The request
        /// has no fields, and the response returns a package guid, name, captions and media files.
        /// </summary>
        public class GetPackage
        {
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.GetPackages); } }
            /// <summary>
            /// Error range 1108. Error 4 becomes 1108004.
            /// </summary>
            private static int                  baseErrorCodeRange  { get { return(1108); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                #region Data
                private Data            _data   = null;
                #endregion Data

                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (_data == null)) {
                        _data = new Data();
                    }
                }

                /// <summary>
                /// Wraps the _data field; null unless bInitData was true or a value was assigned.
                /// </summary>
                public new Data                         data                                { get { return(_data); } set { _data = value; } }

                public class Data
                {
                    public Data()
                    {
                    }
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                /// <summary>
                /// Error constructor: null data and code GetErrorCode(1108, iContext, iErrCode).
                /// </summary>
                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                    public string                           guid                            { get; set; }
                    public string                           name                            { get; set; }
                    public List<string>                     captions                        { get; set; }
                    public List<string>                     mediaFiles                      { get; set; }
                } // class Data
            } // class Response
            #endregion Response
        } // class GetPackage

        /// <summary>
        /// GetPenDetails command: the request has no fields, and the response data is a list of
        /// packages.
        /// </summary>
        public class GetPenDetails
        {
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.GetPenDetails); } }
            /// <summary>
            /// Range -1 makes GetErrorCode produce negative codes: error 7 becomes -1 * 1000 + 7 =
            /// -993.
            /// </summary>
            private static int                  baseErrorCodeRange  { get { return(-1); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                    public Data()
                    {
                    }
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                /// <summary>
                /// Error constructor; with range -1, error 10 gives -990.
                /// </summary>
                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                         data                                { get; set; }

                /// <summary>
                /// Data is itself a List of Package, so a JSON serializer such as Newtonsoft writes
                /// data as an array rather than an object.
                /// </summary>
                public class Data
                    : List<Package>
                {
                    public Data()
                    {
                    }
                } // class Data
            } // class Response
            #endregion Response
        } // class GetPenDetails

		/// <summary>
		/// ForgotPassword command: the request names an email address, and the response has no
		/// fields.
		/// </summary>
		public class ForgotPassword
		{
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.ForgotPassword); } }
            /// <summary>
            /// Error range 1091. Error 2 becomes 1091002.
            /// </summary>
            private static int                  baseErrorCodeRange  { get { return(1091); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                         data                                { get; set; }

                /// <summary>
                /// Requires data with a non-empty emailAddress.
                /// </summary>
                public override bool Validate()
                {
                    if(!base.Validate()) {
                        return(false);
                    }
                    return((data != null) && (!string.IsNullOrEmpty(data.emailAddress)));
                }

                public class Data
                {
                    public  string                          emailAddress                    { get; set; }
                }
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                }
            } // class Response
            #endregion Response
        } // class ForgotPassword

		/// <summary>
		/// CreateUserPushSession command: the request registers a device with its type, push token
		/// and optional authKey, and the response has no fields.
		/// </summary>
		public class CreateUserPushSession
		{
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.CreateUserPushSession); } }
            /// <summary>
            /// Error range 1092. Error 1 becomes 1092001.
            /// </summary>
            private static int                  baseErrorCodeRange  { get { return(1092); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                         data                                { get; set; }

                /// <summary>
                /// Only deviceId is required. authKey, pushToken and the device type may be empty
                /// or default.
                /// </summary>
                public override bool Validate()
                {
                    if(!base.Validate()) {
                        return(false);
                    }
                    return((data != null) && (!string.IsNullOrEmpty(data.deviceId)));
                }

                public class Data
                {
                    public  string                          authKey                         { get; set; }
                    public  string                          deviceId                        { get; set; }
                    /// <summary>
                    /// Enum form of the device type, kept out of JSON. The deviceType string
                    /// carries its description.
                    /// </summary>
                    [JsonIgnore]
                    public  AlertDeviceType                 deviceTypeCode                  { get; set; }
                    public  string                          deviceType                      { get { return(EnumHelper.GetEnumDescription(deviceTypeCode)); }
                                                                                              set { deviceTypeCode = EnumHelper.GetEnumValue<AlertDeviceType>(value); } }
                    public  string                          pushToken                       { get; set; }
                }
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                }
            } // class Response
            #endregion Response
        } // class CreateUserPushSession

		/// <summary>
		/// RemoveUserPushSession command: the request names a device, and the response has no
		/// fields.
		/// </summary>
		public class RemoveUserPushSession
		{
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.RemoveUserPushSession); } }
            /// <summary>
            /// Error range 1093. Error 5 becomes 1093005.
            /// </summary>
            private static int                  baseErrorCodeRange  { get { return(1093); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                         data                                { get; set; }

                /// <summary>
                /// Requires data with a non-empty deviceId.
                /// </summary>
                public override bool Validate()
                {
                    if(!base.Validate()) {
                        return(false);
                    }
                    return((data != null) && (!string.IsNullOrEmpty(data.deviceId)));
                }

                public class Data
                {
                    public  string                          deviceId                        { get; set; }
                }
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                }
            } // class Response
            #endregion Response
        } // class RemoveUserPushSession

		/// <summary>
		/// UpdateUserPushEvents command: the request lists push event names, and the response has
		/// no fields.
		/// </summary>
		public class UpdateUserPushEvents
		{
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.UpdateUserPushEvents); } }
            /// <summary>
            /// Error range 1094. Error 3 becomes 1094003.
            /// </summary>
            private static int                  baseErrorCodeRange  { get { return(1094); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                         data                                { get; set; }

                /// <summary>
                /// Requires only that data exists. pushEvents may be null or empty and still pass.
                /// </summary>
                public override bool Validate()
                {
                    if(!base.Validate()) {
                        return(false);
                    }
                    return(data != null);
                }

                public class Data
                {
                    public List<string>                     pushEvents                      { get; set; }
                }
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                }
            } // class Response
            #endregion Response
        } // class UpdateUserPushEvents

		/// <summary>
		/// GetUserPushEvents command: the request has no fields, and the response lists push event
		/// names.
		/// </summary>
		public class GetUserPushEvents
		{
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.GetUserPushEvents); } }
            /// <summary>
            /// Error range 1095. Error 6 becomes 1095006.
            /// </summary>
            private static int                  baseErrorCodeRange  { get { return(1095); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                         data                                { get; set; }

                /// <summary>
                /// Requires only a non-null data object, so build the request with true or assign
                /// data.
                /// </summary>
                public override bool Validate()
                {
                    if(!base.Validate()) {
                        return(false);
                    }
                    return(data != null);
                }

                public class Data
                {
                    public Data()
                    {
                    }
                }
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                    public List<string>                     pushEvents                      { get; set; }
                }
            } // class Response
            #endregion Response
        } // class GetUserPushEvents


        /// <summary>
        /// GetMessageTracking command: the request names a message, a tracking type and a response
        /// type, and the response lists tracking entries per member.
        /// </summary>
        public class GetMessageTracking
        {
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.GetMessageTracking); } }
            /// <summary>
            /// Public error range 1100. Error 9 becomes 1100009.
            /// </summary>
            public static int                   baseErrorCodeRange  { get { return(1100); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                             data                                { get; set; }

                public class Data
                {
                    public string                               guid                            { get; set; }
                    public string                               messagePassword                 { get; set; }
                    /// <summary>
                    /// The two Code enums are kept out of JSON. The type and responseType strings
                    /// carry their descriptions and parse back into them.
                    /// </summary>
                    [JsonIgnore]
                    public EMsgTrackingType                     typeCode                        { get; set; }
                    public  string                              type                            { get { return(EnumHelper.GetEnumDescription(typeCode)); }
                                                                                                      set { typeCode = EnumHelper.GetEnumValue<EMsgTrackingType>(value); } }
                    [JsonIgnore]
                    public EMsgTrackingResponseType             responseTypeCode                { get; set; }
                    public  string                              responseType                    { get { return(EnumHelper.GetEnumDescription(responseTypeCode)); }
                                                                                                      set { responseTypeCode = EnumHelper.GetEnumValue<EMsgTrackingResponseType>(value); } }
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                             data                                { get; set; }

                public class Data
                {
                    public List<MsgTrackingMember>              trackingMember                  { get; set; }
                } // class Data
            } // class Response
            #endregion Response
        } // class GetMessageTracking

        /// <summary>
        /// GetUserTracking command: the request can limit results to actions after a date, and the
        /// response returns tracking items, the last action time, a notification URL and a throttle
        /// limit.
        /// </summary>
        public class GetUserTracking
        {
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.GetUserTracking); } }
            /// <summary>
            /// Public error range 1300. Error 12 becomes 1300012.
            /// </summary>
            public static int                   baseErrorCodeRange  { get { return(1300); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                             data                                { get; set; }

                public class Data
                {
                    public string                               authKey                         { get; set; }
                    public string                               sessionValue                        { get; set; }
                    /// <summary>
                    /// Nullable, so the request can omit the date.
                    /// </summary>
                    public DateTime?                            afterDate                       { get; set; }
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                             data                                { get; set; }

                public class Data
                {
                    public List<TrackingItem>                   tracking                        { get; set; }
                    public DateTime?                           lastAction                      { get; set; }
                    public string                              notifcationUrl                  { get; set; }
                    /// <summary>
                    /// Non-nullable, so it reads as 0 when not set.
                    /// </summary>
                    public int                                 throttleLimit                   { get; set; }
                } // class Data
            } // class Response
            #endregion Response
        } // class GetUserTracking

		/// <summary>
		/// GetPackageDetails command: the request has no fields, and the response returns the
		/// package, its features and its metrics.
		/// </summary>
		public class GetPackageDetails
		{
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.GetPackageDetails); } }
            /// <summary>
            /// Public error range 1200. Error 4 becomes 1200004.
            /// </summary>
            public static int                   baseErrorCodeRange  { get { return(1200); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                    public Data()
                    {
                    }
                }
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                    public PackageEx                        package                         { get; set; }
                    public List<Feature>                    features                        { get; set; }
                    public MetricSet                        metrics                         { get; set; }
                }
            } // class Response
            #endregion Response
        } // class GetPackageDetails

        /// <summary>
        /// GetAttachUploadStatus command: the request lists attachment guids, and the response
        /// returns an upload status profile for attachments.
        /// </summary>
        public class GetAttachUploadStatus
        {
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.GetAttachUploadStatus); } }
            /// <summary>
            /// Error range 1110. Error 2 becomes 1110002.
            /// </summary>
            private static int                  baseErrorCodeRange  { get { return(1110); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                         data                                { get; set; }

                /// <summary>
                /// Does not call the base check. It needs data with at least one guid, so a null
                /// list or an empty one fails.
                /// </summary>
                public override bool Validate()
                {
                    return((data != null) && (data.attachGuids != null) && (data.attachGuids.Count > 0));
                }

                public class Data
                {
                    public List<string>                         attachGuids                     { get; set; }
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                    public List<AttachUploadStatusProfile>  attachUploadProfiles            { get; set; }
                } // class Data
            } // class Response
            #endregion Response
        } // class GetAttachUploadStatus

        /// <summary>
        /// ArchiveMessages class, sent under the ArchiveMessage command value. The request lists
        /// message guids, and the response has no fields.
        /// </summary>
        public class ArchiveMessages
        {
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.ArchiveMessage); } }
            /// <summary>
            /// Public error range 1160. Error 1 becomes 1160001.
            /// </summary>
            public static int                   baseErrorCodeRange  { get { return(1160); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                    public List<string>                     guids                           { get; set; }
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                } // class Data
            } // class Response
            #endregion Response
        } // class ArchiveMessages

        /// <summary>
        /// RecallMessage command: the request names a message and a message text, and the response
        /// has no fields.
        /// </summary>
        public class RecallMessage
        {
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.RecallMessage); } }
            /// <summary>
            /// Public error range 1140. Error 3 becomes 1140003.
            /// </summary>
            public static int                   baseErrorCodeRange  { get { return(1140); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                    public string                               guid                            { get; set; }
                    public string                               message                         { get; set; }
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                } // class Data
            } // class Response
            #endregion Response
        } // class RecallMessage

        /// <summary>
        /// GetMemberList command: the request pages through members that match a list of criteria,
        /// and the response returns that page.
        /// </summary>
        public class GetMemberList
        {
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.GetMemberList); } }
            /// <summary>
            /// Public error range 1209. Error 7 becomes 1209007.
            /// </summary>
            public static int                   baseErrorCodeRange  { get { return(1209); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (data == null)) {
                        data = new Data();
                    }
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                    public List<MemberListProfileCriteria>  criteria                        { get; set; }
                    /// <summary>
                    /// Non-nullable, unlike GetMessageList's paging fields, so unset values arrive
                    /// as 0.
                    /// </summary>
                    public int                              pageSize                        { get; set; }
                    public int                              pageNum                         { get; set; }
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (data == null)) {
						data = new Data();
					}
				}

                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                         data                                { get; set; }

                public class Data
                {
                    public List<MemberListProfile>          memberList                      { get; set; }
                } // class Data
            } // class Response
            #endregion Response
        } // class GetMemberList

		/// <summary>
		/// GetContacts command: the request carries a search text, and the response returns one
		/// contact's guid, email address and status.
		/// </summary>
		public class GetContacts
		{
            #region Data
            private static Email2PenCommand     command             { get { return(Email2PenCommand.GetContacts); } }
            /// <summary>
            /// Range -1, as in GetPenDetails, so error 4 becomes -1000 + 4 = -996.
            /// </summary>
            private static int                  baseErrorCodeRange  { get { return(-1); } }
            #endregion Data

            #region Request
            public class Request : apiSvc.Request
            {
                #region Data
                private Data            _data    = null;
                #endregion Data

                public Request()
                    : this(false)
                {
                }

                public Request(bool bInitData)
                    : base(command)
                {
                    if((bInitData) && (_data == null)) {
                        _data = new Data();
                    }
                }

                /// <summary>
                /// Wraps the _data field; stays null unless bInitData was true or a value was
                /// assigned.
                /// </summary>
                public new Data                 data                        { get { return(_data); } set { _data = value; } }

                public override bool Validate()
                {
                    if(!base.Validate()) {
                        return(false);
                    }
                    return(true);
                }

                public class Data
                {
                    #region Data
                    private string                  _sSearchCriteria;
                    public string                       searchCriteria          { get { return(_sSearchCriteria); }
                                                                                  set { _sSearchCriteria = value; } }
                    public Data()
                    {

                    } // Data()
                    #endregion Data
                } // class Data
            } // class Request
            #endregion Request

            #region Response
            public class Response : apiSvc.Response
            {
                #region Data
                private Data            _data       = null;
                #endregion Data

                public Response()
                    : this(false)
                {
                }

				public Response(bool bInitData)
				    : base(command)
				{
				    if((bInitData) && (_data == null)) {
						_data = new Data();
					}
				}

                /// <summary>
                /// Error constructor: null data and a negative code from the -1 range.
                /// </summary>
                public Response(int iErrCode, int iContext, string sErrMsg)
                    : this()
                {
                    SetResponse(GetErrorCode(baseErrorCodeRange, iContext, iErrCode), sErrMsg);
                }

                public new Data                 data                        { get { return(_data); } set { _data = value; } }

                public override bool Validate()
                {
                    if(!base.Validate()) {
                        return(false);
                    }
                    return(true);
                }

                public class Data
                {
                    #region Data
                    private string                  _sGuid;
                    public string                       guid                    { get { return(_sGuid); }
                                                                                  set { _sGuid = value; } }
                    
                    private string                  _sEmailAddress;
                    public string                       emailAddress            { get { return(_sEmailAddress); }
                                                                                  set { _sEmailAddress = value; } }

                    /// <summary>
                    /// Single backing field for both statusCode and the status string, so setting
                    /// either one updates the other.
                    /// </summary>
                    private EUserState              _eStatus;
                    [JsonIgnore]
                    public EUserState                   statusCode              { get { return(_eStatus); }
                                                                                  set { _eStatus = value; } }

                    /// <summary>
                    /// Reads and writes _eStatus directly through EnumHelper. It gives the same
                    /// result as going through statusCode.
                    /// </summary>
                    public string                       status                  { get { return(EnumHelper.GetEnumDescription(_eStatus)); }
                                                                                  set { _eStatus = EnumHelper.GetEnumValue<EUserState>(value); } }
                    #endregion Data
                } // class Data
            } // class Response
            #endregion Response
        } // class GetContacts
	} // class apiSvc
} // namespace galvadex.Services.PEN

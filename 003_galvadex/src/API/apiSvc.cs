/*
 * Defines the request and response message types for the pen service API. A shared abstract
 * Request holds a header, and each command gets a container class with a Request and a Response
 * subclass, each carrying its own Data payload. Each container's private static command is passed
 * to the base constructor, so the header names the right command without the caller setting it.
 * Response(int, string) constructors build an empty response and then record the error through
 * SetResponse; some add a per-command error range first. TryParseRequestHeader reads only the
 * header object out of raw JSON text with regular expressions before a full parse.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using galvadex.Client.API;
using galvadex.Utils.Helpers;

using _data = galvadex.API.svcData;

namespace galvadex.API
{
  public partial class apiSvc
  {
    #region API Request
    #region General
    /// <summary>
    /// Base of every request; the header is exposed next to each subclass's data property. Validate
    /// returns true here, and the overrides below call it first before adding their own checks on
    /// data.
    /// </summary>
    public abstract class Request
    {
      #region static members

      /// <summary>
      /// These defaults are read once, when a request is built through Request(Email2PenCommand).
      /// Changing them later does not touch headers that already exist, so they should be set
      /// before requests are created.
      /// </summary>
      public static string defaultClientType
      {
        get { return _sDefaultClientType; }
        set { _sDefaultClientType = value; }
      }

      public static string defaultClientVersion
      {
        get { return _sDefaultClientVersion; }
        set { _sDefaultClientVersion = value; }
      }

      private static string _sDefaultClientType;
      private static string _sDefaultClientVersion;

      #endregion

      /// <summary>
      /// Leaves the header unset. The header getter then creates a default one on first read:
      /// command Missing, empty token and client fields, and the current UTC time.
      /// </summary>
      public Request()
      {
        _header = null;
      }

      /// <summary>
      /// Fills the header with an empty token, the current UTC time and whatever the static client
      /// defaults hold at this moment.
      /// </summary>
      public Request(Email2PenCommand eCommand)
        : this(eCommand, string.Empty, DateTime.UtcNow,
        defaultClientType, defaultClientVersion)
      { }

      public Request(Email2PenCommand eCommand, string sToken, DateTime dtTimestamp, string sClientType, string sClientVersion)
      {
        _header = new Header(eCommand, sToken, dtTimestamp, sClientType, sClientVersion);
      }

      /// <summary>
      /// Never returns null. A missing header is created on first read and kept, so a request built
      /// with the parameterless constructor still has a header when it is serialized. Assigning
      /// null only defers that creation to the next read.
      /// </summary>
      public Header header
      {
        set { _header = value; }
        get
        {
          if (_header == null)
          {
            _header = new Header();
          }

          return _header;
        }
      }

      /// <summary>
      /// The base rule accepts any request; overrides return false when required data is missing.
      /// </summary>
      public virtual bool Validate()
      {
        return true;
      }


      /// <summary>
      /// Returns true and sets header when the text contains a "header": { ... } object with four
      /// or five recognised items that deserializes. Otherwise header stays null and the result is
      /// false. Only the header text is parsed, so the rest of the message is not checked here.
      /// </summary>
      public static bool TryParseRequestHeader(string sRequestHeader, out Header header)
      {
        bool bRes = false;

        header = null;

        // Null or empty input fails before any regex work.
        if (string.IsNullOrEmpty(sRequestHeader))
        {
          return false;
        }

        Match regExMatch = null;

        // Group 1 holds the text between the braces after "header". When the pattern finds no
        // match, that group's value is empty, the item count below comes out as zero, and the
        // method returns false.
        if ((regExMatch = headerRegEx.Match(sRequestHeader)) != null &&
            regExMatch.Groups != null && regExMatch.Groups.Count >= 0 &&
            regExMatch.Groups[1] != null)
        {
          MatchCollection mc = null;
          // Counts recognised name/value pairs inside the header. For example, command, timestamp,
          // token and clientName give 4 and pass, while command and token alone give 2 and fail.
          // Unrecognised keys are not counted, but they remain in the text handed to the
          // deserializer.
          if ((mc = headerItemsRegEx.Matches(regExMatch.Groups[1].Value)) != null)
          {
            if (mc.Count >= 4 && mc.Count <= 5) // 4 up to 5 fields as the client name and client version may or may not exist
            {
              try
              {
                // Unknown keys, null values and default values are skipped instead of raising
                // errors, so extra items in the header text do not make deserialization throw.
                JsonSerializerSettings settings = new JsonSerializerSettings();
                settings.DefaultValueHandling = DefaultValueHandling.Ignore;
                settings.MissingMemberHandling = MissingMemberHandling.Ignore;
                settings.NullValueHandling = NullValueHandling.Ignore;
                settings.ObjectCreationHandling = ObjectCreationHandling.Auto;

                // Puts braces back around the captured text to form a standalone JSON object. Any
                // exception from malformed content is caught below and reported as false, leaving
                // header null.
                header = JsonConvert.DeserializeObject<Header>("{" + regExMatch.Groups[1].Value + "}", settings);
              }
              catch
              {
                return false;
              }

              bRes = true;
            }
          }
        }

        return bRes;
      }

      #region private & protected members

      /// <summary>
      /// Captures from "header": up to the first closing brace, ignoring case, so the header itself
      /// cannot hold nested objects. Under IgnorePatternWhitespace, literal spaces in the pattern
      /// are ignored, so every whitespace is written as \s.
      /// </summary>
      protected static Regex headerRegEx = new Regex(@"""header""[\s]*:[\s]*\{([^}]+)[\s]*\}",
                                  RegexOptions.Compiled |
                                  RegexOptions.CultureInvariant |
                                  RegexOptions.IgnorePatternWhitespace |
                                  RegexOptions.IgnoreCase |
                                  RegexOptions.Multiline);
      /// <summary>
      /// Matches one known header item whose value is either a quoted string or a new Date(n)
      /// constructor. A bare number does not match, so an item written that way is not counted.
      /// </summary>
      protected static Regex headerItemsRegEx = new Regex(@"""(command|timestamp|token|clientname|clientversion)""[\s]*:[\s]*(""([^""]*)""|new\sdate\(\d+\))",
                                  RegexOptions.Compiled |
                                  RegexOptions.CultureInvariant |
                                  RegexOptions.IgnorePatternWhitespace |
                                  RegexOptions.IgnoreCase |
                                  RegexOptions.Multiline);

      /// <summary>
      /// Null until it is assigned or first read through the header property.
      /// </summary>
      private Header _header;

      #endregion

      #region Nested types

      /// <summary>
      /// Header serialized with each request. commandCode is excluded from JSON; the command string
      /// is the form written and read, and it is converted to and from the enum through the helper
      /// extension methods.
      /// </summary>
      public class Header
      {
        /// <summary>
        /// Defaults used when no header was supplied: command Missing, empty strings and the
        /// current UTC time.
        /// </summary>
        public Header()
        {
          commandCode = Email2PenCommand.Missing;
          token = string.Empty;
          clientName = string.Empty;
          clientVersion = string.Empty;
          timestamp = DateTime.UtcNow;
        }

        public Header(Email2PenCommand eCommand, string sToken, DateTime dtTimestamp, string sClientName, string sClientVersion)
        {
          token = sToken;
          commandCode = eCommand;
          timestamp = dtTimestamp;
          clientName = sClientName;
          clientVersion = sClientVersion;
        }

        [JsonIgnore]
        public Email2PenCommand commandCode { get; set; }

        /// <summary>
        /// Setting this string updates commandCode, so deserializing a header fills the enum
        /// through this property.
        /// </summary>
        public string command 
        {
          get { return commandCode.GetEnumDescription(); }
          set { commandCode = value.GetEnumValue<Email2PenCommand>(); }
        }

        /// <summary>
        /// The item pattern admits this value either as a quoted string or as a new Date(n)
        /// constructor.
        /// </summary>
        public DateTime timestamp { get; set; }

        public string token { get; set; }

        public string clientName { get; set; }

        public string clientVersion { get; set; }
      }

      #endregion // Nested types
    }
    #endregion General

    #region Specific requests

    #region Login

    /// <summary>
    /// Login command: the request carries an email address and a password, and the response returns
    /// a token and an authKey. Error codes given to Response(int, string) are offset by 1,090,000,
    /// so code 3 is stored as 1,090,003.
    /// </summary>
    public class Login
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.Login; } }
      private static int baseErrorCodeRange { get { return (1090 * 1000); } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        /// <summary>
        /// With bInitData true, an empty Data is created so callers can fill its fields directly.
        /// With false, data stays null, which Validate rejects. The same pattern is repeated in
        /// every Request and Response below.
        /// </summary>
        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new Login.Request.Data(); ;
          }
        }

        public Data data { get; set; }

        /// <summary>
        /// Requires data with a non-empty emailAddress and password; requestAuthKey is not checked.
        /// </summary>
        public override bool Validate()
        {
          if (!base.Validate())
          {
            return false;
          }

          return (data != null && !string.IsNullOrEmpty(data.emailAddress) && !string.IsNullOrEmpty(data.password));
        }

        public class Data
        {
          public string emailAddress { get; set; }
          public string password { get; set; }
          public bool requestAuthKey { get; set; }
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        /// <summary>
        /// bInitData works as on the request. Without it, data stays null and only the header, with
        /// error 0, is filled.
        /// </summary>
        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new Login.Response.Data();
          }
        }

        /// <summary>
        /// Chains to the parameterless constructor, so data stays null, then overwrites errCode and
        /// errDesc with the offset code and the message.
        /// </summary>
        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(baseErrorCodeRange + iErrCode, sErrMsg);
        }

        public Data data { get; set; }

        public class Data
        {
          public string token { get; set; }
          public string authKey { get; set; }
        }
      }
    }

    #endregion Login

    /// <summary>
    /// Password reminder: the request needs only an email address, and the response Data has no
    /// fields. Error codes are stored exactly as given, with no range offset.
    /// </summary>
    public class ForgotPassword
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.ForgotPassword; } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new ForgotPassword.Request.Data(); ;
          }
        }

        public Data data { get; set; }

        public override bool Validate()
        {
          if (!base.Validate())
          {
            return false;
          }

          // Data must exist and have a non-empty emailAddress.
          return (data != null && !string.IsNullOrEmpty(data.emailAddress));
        }

        public class Data
        {
          public string emailAddress { get; set; }
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new ForgotPassword.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(iErrCode, sErrMsg);
        }

        public Data data { get; set; }

        public class Data
        { }
      }
    }

    /// <summary>
    /// Exchanges an authKey for a token. Response error codes are offset by 1,130,000, so 7 is
    /// stored as 1,130,007.
    /// </summary>
    public class Authenticate
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.Authenticate; } }
      private static int baseErrorCodeRange { get { return (1130 * 1000); } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new Authenticate.Request.Data();
          }
        }

        public Data data { get; set; }

        public override bool Validate()
        {
          if (!base.Validate())
          {
            return false;
          }

          // Only a non-empty authKey is required.
          return (data != null && !string.IsNullOrEmpty(data.authKey));
        }

        public class Data
        {
          public string authKey { get; set; }
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new Authenticate.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(baseErrorCodeRange + iErrCode, sErrMsg);
        }

        public Data data { get; set; }

        public class Data
        {
          public string token { get; set; }
        }
      }
    }

    /// <summary>
    /// The request names an action and an optional parent message guid. The response returns a
    /// msgGuid, the parent's To and Cc text and default options. Error codes are offset by
    /// 1,205,000. With no Validate override, every request passes validation, including one with
    /// null data.
    /// </summary>
    public class PreCreateMessage
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.PreCreateMessage; } }
      private static int baseErrorCodeRange { get { return (1205 * 1000); } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new PreCreateMessage.Request.Data();
          }
        }

        public Data data { get; set; }

        public class Data
        {
          /// <summary>
          /// actionCode is excluded from JSON; action is the serialized string, converted in both
          /// directions through the helper extension methods.
          /// </summary>
          [JsonIgnore]
          public Email2NewMsgAction actionCode { get; set; }
          public string action
          {
              get { return actionCode.GetEnumDescription(); }
              set { actionCode = value.GetEnumValue<Email2NewMsgAction>(); }
          }

          public string parentMsgGuid { get; set; }
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new PreCreateMessage.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(baseErrorCodeRange + iErrCode, sErrMsg);
        }

        public Data data { get; set; }

        public class Data
        {
          public string msgGuid { get; set; }
          public string parentTo { get; set; }
          public string parentCc { get; set; }
          public _data.MsgOptionsProfile penDefOptions { get; set; }
        }
      }
    }

    /// <summary>
    /// Saves a message: the request sends recipients, body, subject, format and options, and the
    /// response returns status, date, attachment chunk size and related settings. Error codes pass
    /// through with no offset, and with no Validate override any request passes.
    /// </summary>
    public class SaveMessage
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.SaveMessage; } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new SaveMessage.Request.Data();
          }
        }

        public Data data { get; set; }

        public class Data
        {
          public string msgGuid { get; set; }

          /// <summary>
          /// rawBody is excluded from JSON and serialized under the name body through the property
          /// below; both properties read and write the same value.
          /// </summary>
          [JsonIgnore]
          public string rawBody { get; set; }

          public _data.Recipients recipients { get; set; }

          public string body
          {
            get { return rawBody; }
            set { rawBody = value; }
          }

          public string subject { get; set; }

          /// <summary>
          /// formatCode is not serialized; the format string below is the wire form of this enum.
          /// </summary>
          [JsonIgnore]
          public EMail2Format formatCode { get; set; }
          public string format
          {
            get { return formatCode.GetEnumDescription(); }
            set { formatCode = value.GetEnumValue<EMail2Format>(); }
          }

          public _data.MsgOptions msgOptions { get; set; }
          public bool validateDraft { get; set; }
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new SaveMessage.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(iErrCode, sErrMsg);
        }

        public Data data { get; set; }

        /// <summary>
        /// The status string is the wire form of statusCode, converted through the helper extension
        /// methods.
        /// </summary>
        public class Data
        {
          [JsonIgnore]
          public EMail2Status2 statusCode { get; set; }
          public string status
          {
            get { return statusCode.GetEnumDescription(); }
            set { statusCode = value.GetEnumValue<EMail2Status2>(); }
          }

          public DateTime date { get; set; }
          public _data.MsgE2K e2K { get; set; }
          public int attachChunkSize { get; set; }
          public _data.MsgOptions msgOptions { get; set; }
          public bool useEmail2SmtpServer { get; set; }
        }
      }
    }

    /// <summary>
    /// The request lists attachment uploads for a msgGuid. The response returns a chunk size and,
    /// for each string key, a list of parts. With no Validate override, a request with null data
    /// still passes.
    /// </summary>
    public class AddAttachments
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.AddAttachments; } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new AddAttachments.Request.Data();
          }
        }

        public Data data { get; set; }

        public class Data
        {
          public string msgGuid { get; set; }
          public List<_data.MsgAttachUpload> attachments { get; set; }
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new AddAttachments.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(iErrCode, sErrMsg);
        }

        public Data data { get; set; }

        public class Data
        {
          public int chunkSize { get; set; }
          public Dictionary<string, List<_data.MsgAttachParts>> attachmentParts { get; set; }
        }
      }
    }

    /// <summary>
    /// The request and response Data have no fields, so only the header and error fields carry
    /// information for this command.
    /// </summary>
    public class LinkAttach
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.LinkAttach; } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new LinkAttach.Request.Data();
          }
        }

        public Data data { get; set; }

        public class Data
        {
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new LinkAttach.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(iErrCode, sErrMsg);
        }

        public Data data { get; set; }

        public class Data
        {
        }
      }
    }

    /// <summary>
    /// Sends a saved message identified by msgGuid. The response returns a flag and two body
    /// strings, and error codes pass through with no offset.
    /// </summary>
    public class SendMessage
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.SendMessage; } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new SendMessage.Request.Data();
          }
        }

        public Data data { get; set; }

        public class Data
        {
          public string msgGuid { get; set; }
          /// <summary>
          /// Nullable, so it has three states: unset, true or false.
          /// </summary>
          public bool? createNewMembers { get; set; }
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new SendMessage.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(iErrCode, sErrMsg);
        }

        public Data data { get; set; }

        public class Data
        {
          public bool useEmail2SmtpServer { get; set; }
          public string imBody { get; set; }
          public string imBodyHTML { get; set; }
        }
      }

      /// <summary>
      /// Error variant of the send response that adds a newMemberList payload. Data is always
      /// created, so data is non-null after construction. The header comes from the base
      /// ErrorResponse, with command Missing.
      /// </summary>
      public class ErrorResponse : apiSvc.ErrorResponse
      {
        public ErrorResponse(int iErrCode, string sErrMsg)
          : base(iErrCode, sErrMsg)
        {
          if (data == null)
          {
            data = new SendMessage.ErrorResponse.Data();
          }
        }

        public Data data { get; set; }

        public class Data
        {
          public string newMemberList { get; set; }
        }
      }
    }

    /// <summary>
    /// Returns three message counts. baseErrorCodeRange is public here and equals 1,100,000, the
    /// same value used by the list, details, recall, delete, archive and tracking commands, so
    /// their error codes share one range; for example, 12 becomes 1,100,012.
    /// </summary>
    public class GetUnreadCount
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.GetUnreadCount; } }
      public static int baseErrorCodeRange { get { return (1100 * 1000); } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new GetUnreadCount.Request.Data();
          }
        }

        public Data data { get; set; }

        public override bool Validate()
        {
          if (!base.Validate())
          {
            return false;
          }

          // Data must be present even though it has no fields, so build with bInitData true or
          // assign data before validating.
          return (data != null);
        }

        public class Data
        {
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new GetUnreadCount.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(baseErrorCodeRange + iErrCode, sErrMsg);
        }

        public Data data { get; set; }

        public class Data
        {
          public int activeMsgs { get; set; }
          public int archivedMsgs { get; set; }
          public int systemMsgs { get; set; }
        }
      }
    }

    /// <summary>
    /// Requests a page of messages, with optional filter and sort, and returns a list of message
    /// items. Error codes are offset by 1,100,000.
    /// </summary>
    public class GetMessageList
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.GetMessageList; } }
      public static int baseErrorCodeRange { get { return (1100 * 1000); } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new GetMessageList.Request.Data();
          }
        }

        public Data data { get; set; }

        public class Data
        {
          /// <summary>
          /// pageNum and pageSize are nullable, so either can be left unset.
          /// </summary>
          public int? pageNum { get; set; }

          /// <summary>
          /// Only the responseType string below is serialized; it is converted to and from this
          /// enum through the helper extension methods.
          /// </summary>
          [JsonIgnore]
          public Email2MsgDetailsReponseType responseTypeCode { get; set; }
          public string responseType
          {
            get { return responseTypeCode.GetEnumDescription(); }
            set { responseTypeCode = value.GetEnumValue<Email2MsgDetailsReponseType>(); }
          }

          public int? pageSize { get; set; }
          public _data.MsgListFilter filter { get; set; }
          public _data.MsgListSort sort { get; set; }
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new GetMessageList.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(baseErrorCodeRange + iErrCode, sErrMsg);
        }

        public Data data { get; set; }

        public class Data
        {
          public List<_data.MsgListItem> messages { get; set; }
        }
      }
    }

    /// <summary>
    /// Fetches one message by guid, with a message password. The response returns the message
    /// content with recipients, options, attachments and videos. Error codes are offset by
    /// 1,100,000.
    /// </summary>
    public class GetMessageDetails
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.GetMessageDetails; } }
      public static int baseErrorCodeRange { get { return (1100 * 1000); } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new GetMessageDetails.Request.Data();
          }
        }

        public Data data { get; set; }

        public class Data
        {
          public string guid { get; set; }
          public string messagePassword { get; set; }

          /// <summary>
          /// Property names are the JSON keys, so reponseType has to keep this exact spelling to
          /// match the wire format.
          /// </summary>
          [JsonIgnore]
          public Email2ResponseType reponseTypeCode { get; set; }
          public string reponseType
          {
              get { return reponseTypeCode.GetEnumDescription(); }
              set { reponseTypeCode = value.GetEnumValue<Email2ResponseType>(); }
          }
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new GetMessageDetails.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(baseErrorCodeRange + iErrCode, sErrMsg);
        }

        public Data data { get; set; }

        /// <summary>
        /// status, composeAction and format travel as strings through their wrapper properties,
        /// while the enum properties are ignored by JSON. creationDate and isRetrieved are
        /// nullable, so they can be absent.
        /// </summary>
        public class Data
        {
          public string guid { get; set; }

          [JsonIgnore]
          public EMail2Status2 statusCode { get; set; }
          public string status
          {
            get { return statusCode.GetEnumDescription(); }
            set { statusCode = value.GetEnumValue<EMail2Status2>(); }
          }
          public DateTime? creationDate { get; set; }
          public string from { get; set; }
          public string subject { get; set; }
          public string body { get; set; }
          public bool? isRetrieved { get; set; }
          public string parentGuid { get; set; }
          public bool hiddenRecipients { get; set; }
          public string recallReason { get; set; }

          [JsonIgnore]
          public Email2NewMsgAction composeActionCode { get; set; }
          public string composeAction
          {
            get { return composeActionCode.GetEnumDescription(); }
            set { composeActionCode = value.GetEnumValue<Email2NewMsgAction>(); }
          }

          [JsonIgnore]
          public EMail2Format formatCode { get; set; }
          public string format
          {
            get { return formatCode.GetEnumDescription(); }
            set { formatCode = value.GetEnumValue<EMail2Format>(); }
          }
          
          public Dictionary<string, string> extensions { get; set; }
          public List<_data.MsgMember> recipients { get; set; }
          public _data.MsgOptions options { get; set; }
          public List<_data.MsgAttach2> attachments { get; set; }
          public List<_data.MsgVideo> videos { get; set; }
        }
      }
    }

    /// <summary>
    /// Recalls a message by guid, with accompanying message text. The response Data has no fields,
    /// and error codes are offset by 1,100,000.
    /// </summary>
    public class RecallMessage
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.RecallMessage; } }
      public static int baseErrorCodeRange { get { return (1100 * 1000); } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new RecallMessage.Request.Data();
          }
        }

        public Data data { get; set; }

        public class Data
        {
          public string guid { get; set; }
          public string message { get; set; }
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new RecallMessage.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(baseErrorCodeRange + iErrCode, sErrMsg);
        }

        public Data data { get; set; }

        public class Data
        {
        }
      }
    }

    /// <summary>
    /// Deletes a message by guid. The response Data has no fields, and error codes are offset by
    /// 1,100,000.
    /// </summary>
    public class DeleteMessage
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.DeleteMessage; } }
      public static int baseErrorCodeRange { get { return (1100 * 1000); } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new DeleteMessage.Request.Data();
          }
        }

        public Data data { get; set; }

        public class Data
        {
          public string guid { get; set; }
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new DeleteMessage.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(baseErrorCodeRange + iErrCode, sErrMsg);
        }

        public Data data { get; set; }

        public class Data
        {
        }
      }
    }

    /// <summary>
    /// Archives a message by guid. The response Data has no fields, and error codes are offset by
    /// 1,100,000.
    /// </summary>
    public class ArchiveMessage
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.ArchiveMessage; } }
      public static int baseErrorCodeRange { get { return (1100 * 1000); } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new ArchiveMessage.Request.Data();
          }
        }

        public Data data { get; set; }

        public class Data
        {
          public string guid { get; set; }
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new ArchiveMessage.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(baseErrorCodeRange + iErrCode, sErrMsg);
        }

        public Data data { get; set; }

        public class Data
        {
        }
      }
    }

    /// <summary>
    /// Requests tracking details for a message and returns a list of tracking members. Error codes
    /// are offset by 1,100,000.
    /// </summary>
    public class GetMessageTracking
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.GetMessageTracking; } }
      public static int baseErrorCodeRange { get { return (1100 * 1000); } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new GetMessageTracking.Request.Data();
          }
        }

        public Data data { get; set; }

        public class Data
        {
          public string guid { get; set; }
          public string messagePassword { get; set; }
          /// <summary>
          /// Unlike the other enum fields in this file, type and responseType have no string
          /// wrapper, so they go through the serializer's own enum handling.
          /// </summary>
          public Email2MsgTrackingType type { get; set; }
          public Email2MsgTrackingResponseType responseType { get; set; }
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new GetMessageTracking.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(baseErrorCodeRange + iErrCode, sErrMsg);
        }

        public Data data { get; set; }

        public class Data
        {
          public List<_data.MsgTrackingMember> trackingMember { get; set; }
        }
      }
    }

    /// <summary>
    /// Contact lookup by search text. It has the same shape as the other commands but uses explicit
    /// backing fields. Validate adds no checks, so a request with null data passes. Error codes
    /// pass through with no offset.
    /// </summary>
    public class GetContacts
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.GetContacts; } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          // Tests and sets the backing field directly, which has the same effect as using the data
          // property.
          if (bInitData && _data == null)
          {
            _data = new GetContacts.Request.Data();
          }
        }

        public Data data
        {
          get { return _data; }
          set { _data = value; }
        }

        public override bool Validate()
        {
          if (!base.Validate())
          {
            return false;
          }

          return true;
        }

        private Data _data;

        public class Data
        {
          public string searchCriteria
          {
            get { return _sSearchCriteria; }
            set { _sSearchCriteria = value; }
          }

          private string _sSearchCriteria;
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && _data == null)
          {
            _data = new GetContacts.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(iErrCode, sErrMsg);
        }

        public Data data
        {
          get { return _data; }
          set { _data = value; }
        }

        public override bool Validate()
        {
          if (!base.Validate())
          {
            return false;
          }

          return true;
        }

        private Data _data;

        public class Data
        {
          public string guid
          {
            get { return _sGuid; }
            set { _sGuid = value; }
          }

          public string emailAddress
          {
            get { return _sEmailAddress; }
            set { _sEmailAddress = value; }
          }

          /// <summary>
          /// The enum and the status string share the same _eStatus field, so setting either one
          /// changes the other.
          /// </summary>
          [JsonIgnore]
          public EMail2UserState statusCode
          {
            get { return _eStatus; }
            set { _eStatus = value; }
          }
          public string status
          {
            get { return _eStatus.GetEnumDescription(); }
            set { _eStatus = value.GetEnumValue<EMail2UserState>(); }
          }

          private string _sGuid;
          private string _sEmailAddress;
          private EMail2UserState _eStatus;
        }
      }
    }

    /// <summary>
    /// Looks up one member by email address, which Validate requires to be non-empty.
    /// </summary>
    public class GetMember
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.GetMember; } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new GetMember.Request.Data();
          }
        }

        public Data data { get; set; }

        public override bool Validate()
        {
          if (!base.Validate())
          {
            return false;
          }

          return (data != null && !string.IsNullOrEmpty(data.emailAddress));
        }

        public class Data
        {
          public string emailAddress { get; set; }
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new GetMember.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(iErrCode, sErrMsg);
        }

        public Data data { get; set; }

        public override bool Validate()
        {
          if (!base.Validate())
          {
            return false;
          }

          return true;
        }

        /// <summary>
        /// Inherits every field from the Member type, so the response payload has exactly that
        /// type's shape.
        /// </summary>
        public class Data : _data.Member
        {
        }
      }
    }

    /// <summary>
    /// Lists members matching an optional search text. Both Validate overrides add no checks.
    /// </summary>
    public class GetMembersList
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.GetMembersList; } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new GetMembersList.Request.Data();
          }
        }

        public Data data { get; set; }

        public override bool Validate()
        {
          if (!base.Validate())
          {
            return false;
          }

          return true;
        }

        public class Data
        {
          public string searchCriteria { get; set; }
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new GetMembersList.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(iErrCode, sErrMsg);
        }

        public Data data { get; set; }

        public override bool Validate()
        {
          if (!base.Validate())
          {
            return false;
          }

          return true;
        }

        public class Data
        {
          public string guid { get; set; }
          public string emailAddress { get; set; }

          [JsonIgnore]
          public EMail2UserState statusCode { get; set; }
          public string status
          {
            get { return statusCode.GetEnumDescription(); }
            set { statusCode = value.GetEnumValue<EMail2UserState>(); }
          }
        }
      }
    }

    /// <summary>
    /// Updates a member identified by email address, with optional status, package, profile,
    /// extended profile and metrics. Error codes pass through with no offset.
    /// </summary>
    public class UpdateMember
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.UpdateMember; } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new UpdateMember.Request.Data();
          }
        }

        public Data data { get; set; }

        /// <summary>
        /// Rejects the request when data or emailAddress is missing, then checks the package and
        /// metrics only if they are present.
        /// </summary>
        public override bool Validate()
        {
          if (!base.Validate())
          {
            return false;
          }

          if ((data == null) ||
              string.IsNullOrEmpty(data.emailAddress))
          {
            return false;
          }

          // A package, when given, needs a guid, and a trial package also needs an expiry. For
          // example, isTrial true with expiry null fails, while isTrial false with no expiry
          // passes.
          if (data.package != null)
          {
            if (string.IsNullOrEmpty(data.package.guid) ||
                (data.package.isTrial && !data.package.expiry.HasValue))
            {
              return false;
            }
          }

          // Every metric needs a non-empty key, plus either a known interval or a limit of at
          // least 0. Key "a" with interval rsUnknown and limit -1 fails; the same metric with
          // limit 0 passes.
          if (data.metrics != null)
          {
            // No empty key
            if (!data.metrics.TrueForAll(m => !string.IsNullOrEmpty(m.key) && ((m.intervalCode != EMetricInterval.rsUnknown) || (m.limit >= 0))))
            {
              return false;
            }
          }

          return true;
        }

        public class Data
        {
          public string emailAddress { get; set; }

          [JsonIgnore]
          public EMail2UserState statusCode { get; set; }
          public string status
          {
            get { return statusCode.GetEnumDescription(); }
            set { statusCode = value.GetEnumValue<EMail2UserState>(); }
          }

          public _data.PackageUsage package { get; set; }
          public _data.MemberProfile memberProfile { get; set; }
          public List<_data.MemberProfileExtension> extendedProfile { get; set; }
          public _data.MetricsList metrics { get; set; }
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new UpdateMember.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(iErrCode, sErrMsg);
        }

        public Data data { get; set; }

        public override bool Validate()
        {
          if (!base.Validate())
          {
            return false;
          }

          return true;
        }

        public class Data
        {
          [JsonIgnore]
          public EMail2UserState statusCode { get; set; }
          public string status
          {
            get { return statusCode.GetEnumDescription(); }
            set { statusCode = value.GetEnumValue<EMail2UserState>(); }
          }

          public _data.PackageUsage package { get; set; }
        }
      }
    }

    /// <summary>
    /// Creates a member. The request needs an email address and a profile with first and last name,
    /// and adds optional pre-registration, package and extended profile. Error codes pass through
    /// with no offset.
    /// </summary>
    public class AddMember
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.AddMember; } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new AddMember.Request.Data();
          }
        }

        public Data data { get; set; }

        /// <summary>
        /// Checks are applied in order and the first failure returns false: required fields first,
        /// then the password rule, then the package, then the extended profile entries.
        /// </summary>
        public override bool Validate()
        {
          if (!base.Validate())
          {
            return false;
          }

          if ((data == null) ||
              string.IsNullOrEmpty(data.emailAddress) ||
              data.memberProfile == null ||
              string.IsNullOrEmpty(data.memberProfile.firstName) ||
              string.IsNullOrEmpty(data.memberProfile.lastName))
          {
            return false;
          }

          // Pre-registration requires a password; without preRegister, the password may be empty.
          if (data.preRegister && string.IsNullOrEmpty(data.password))
          {
            return false;
          }

          if (data.package != null)
          {
            // Same package rule as in UpdateMember: a guid is required, and a trial package also
            // needs an expiry.
            if (string.IsNullOrEmpty(data.package.guid) ||
                (data.package.isTrial && !data.package.expiry.HasValue))
            {
              return false;
            }
          }

          // The group is lowercased and wrapped in commas before the lookup, so only whole names
          // match. "Galvadex" becomes ",galvadex," and is rejected, while "galvadex-sys" becomes
          // ",galvadex-sys," and passes. An empty list passes, because TrueForAll on an empty list
          // returns true.
          if (data.extendedProfile != null)
          {
            // No empty group / key / type
            // group != galvadex | galvadex-system
            if (!data.extendedProfile.TrueForAll(e => !string.IsNullOrEmpty(e.group) &&
                                                     !string.IsNullOrEmpty(e.key) &&
                                                     !string.IsNullOrEmpty(e.type) &&
                                                     !",galvadex,galvadex-system,".Contains("," + e.group.ToLower() + ",")))
            {
              return false;
            }
          }

          return true;
        }

        public class Data
        {
          /// <summary>
          /// skipRegConfirmation is explicitly false unless the caller sets it.
          /// </summary>
          public Data()
          {
            skipRegConfirmation = false;
          }

          public string emailAddress { get; set; }

          [JsonIgnore]
          public EMail2UserState statusCode { get; set; }
          public string status
          {
            get { return statusCode.GetEnumDescription(); }
            set { statusCode = value.GetEnumValue<EMail2UserState>(); }
          }

          public bool preRegister { get; set; }
          public string password { get; set; }
          public bool skipRegConfirmation { get; set; }
          public _data.PackageUsage package { get; set; }
          public _data.MemberProfile memberProfile { get; set; }
          public List<_data.MemberProfileExtension> extendedProfile { get; set; }
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && _data == null)
          {
            _data = new AddMember.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(iErrCode, sErrMsg);
        }

        public Data data
        {
          get { return _data; }
          set { _data = value; }
        }

        public override bool Validate()
        {
          if (!base.Validate())
          {
            return false;
          }

          return true;
        }

        private Data _data;

        /// <summary>
        /// Both status forms read and write the same _eStatus field.
        /// </summary>
        public class Data
        {
          [JsonIgnore]
          public EMail2UserState statusCode
          {
            get { return _eStatus; }
            set { _eStatus = value; }
          }
          public string status
          {
            get { return _eStatus.GetEnumDescription(); }
            set { _eStatus = value.GetEnumValue<EMail2UserState>(); }
          }

          public _data.PackageUsage package
          {
            get { return _package; }
            set { _package = value; }
          }

          private EMail2UserState _eStatus;
          private _data.PackageUsage _package;
        }
      }
    }

    /// <summary>
    /// Package lookup sent with the GetPackages command. The request Data has no fields, and the
    /// response returns a guid, a name, captions and media file names.
    /// </summary>
    public class GetPackage
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.GetPackages; } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && _data == null)
          {
            _data = new GetPackage.Request.Data();
          }
        }

        public Data data
        {
          get { return _data; }
          set { _data = value; }
        }

        private Data _data;

        public class Data
        { 
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new GetPackage.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(iErrCode, sErrMsg);
        }

        public Data data { get; set; }

        public class Data
        {
          public string guid { get; set; }
          public string name { get; set; }
          public List<string> captions { get; set; }
          public List<string> mediaFiles { get; set; } 
        }
      }
    }

    /// <summary>
    /// The request Data has no fields. The response lists packages, and error codes pass through
    /// with no offset.
    /// </summary>
    public class GetPenDetails
    {
      #region static members

      private static Email2PenCommand command { get { return Email2PenCommand.GetPenDetails; } }

      #endregion

      public class Request : apiSvc.Request
      {
        public Request()
          : this(false)
        { }

        public Request(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new GetPenDetails.Request.Data();
          }
        }

        public Data data { get; set; }

        public class Data
        {
        }
      }

      public class Response : apiSvc.Response
      {
        public Response()
          : this(false)
        { }

        public Response(bool bInitData)
          : base(command)
        {
          if (bInitData && data == null)
          {
            data = new GetPenDetails.Response.Data();
          }
        }

        public Response(int iErrCode, string sErrMsg)
          : this()
        {
          SetResponse(iErrCode, sErrMsg);
        }

        public Data data { get; set; }

        /// <summary>
        /// Data is itself a list of packages, so the data property serializes as a JSON array, not
        /// an object.
        /// </summary>
        public class Data : List<_data.Package>
        {
        }
      }
    }
    #endregion Specific requests
    #endregion API Request
  }
}

/*
 * Defines the response base for the pen service API. Each response carries a Header with the
 * command, a timestamp, an error code, an error text and the server version captured from a static
 * setting when the header is created. Subclasses pass their command to the constructor and record
 * failures later through SetResponse. TryParseResponseHeader reads only the header object out of
 * raw JSON text with regular expressions, and ErrorResponse builds a failure response with command
 * Missing.
 */
using System;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using galvadex.Client.API;
using galvadex.Utils.Helpers;

namespace galvadex.API
{
  public partial class apiSvc
  {
    #region API Response
    #region General

    public abstract class Response
    {
      #region static members

      /// <summary>
      /// Read each time a header is created, so it should be set before responses are built;
      /// existing headers keep the value they captured.
      /// </summary>
      public static string serverVersion
      {
        get { return _sServerVersion; }
        set { _sServerVersion = value; }
      }

      private static string _sServerVersion = "";

      #endregion

      /// <summary>
      /// Starts with errCode 0, an empty errDesc and the current UTC time.
      /// </summary>
      public Response(Email2PenCommand eCommand)
      {
        _header = new Header(eCommand, DateTime.UtcNow, 0, "", serverVersion);
      }

      public Response(Email2PenCommand eCommand, int iErrCode, string sErrMsg)
      {
        _header = new Header(eCommand, DateTime.UtcNow, iErrCode, sErrMsg, serverVersion);
      }

      public Response(Email2PenCommand eCommand, DateTime dtTimeStamp, int iErrCode, string sErrMsg, string sServerVersion)
      {
        _header = new Header(eCommand, dtTimeStamp, iErrCode, sErrMsg, sServerVersion);
      }

      /// <summary>
      /// Never returns null: a cleared header is replaced by a default one on the next read.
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

      public virtual bool Validate()
      {
        return true;
      }

      /// <summary>
      /// Goes through the header property, so it works even when the header was cleared, creating a
      /// default one first.
      /// </summary>
      public void SetResponse(int iErrCode, string sErrMsg)
      {
        header.errCode = iErrCode;
        header.errDesc = sErrMsg;
      }



      /// <summary>
      /// Returns true only when the header object holds exactly five recognised items and
      /// deserializes. For example, command, timestamp, errCode and errDesc without serverVersion
      /// give 4 and fail.
      /// </summary>
      public static bool TryParseResponseHeader(string sResponseHeader, out Header header)
      {
        header = null;

        if (string.IsNullOrEmpty(sResponseHeader))
        {
          return false;
        }

        Match regExMatch = null;

        if ((regExMatch = headerRegEx.Match(sResponseHeader)) != null &&
            regExMatch.Groups != null && regExMatch.Groups.Count >= 0 &&
            regExMatch.Groups[1] != null)
        {
          MatchCollection mc = null;
          // Unlike the request parser, all five fields must match. The count includes duplicates.
          if ((mc = headerItemsRegEx.Matches(regExMatch.Groups[1].Value)) != null &&
              mc.Count == 5)
          {
            try
            {
              JsonSerializerSettings settings = new JsonSerializerSettings();
              settings.DefaultValueHandling = DefaultValueHandling.Ignore;
              settings.MissingMemberHandling = MissingMemberHandling.Ignore;
              settings.NullValueHandling = NullValueHandling.Ignore;
              settings.ObjectCreationHandling = ObjectCreationHandling.Auto;

              header = JsonConvert.DeserializeObject<Header>("{" + regExMatch.Groups[1].Value + "}", settings);
            }
            catch
            {
              return false;
            }

            return true;
          }
        }

        return false;
      }

      #region private & protected members

      protected Header _header;

      protected static Regex headerRegEx = new Regex(@"""header""[\s]*:[\s]*\{([^}]+)[\s]*\}",
                                          RegexOptions.Compiled |
                                          RegexOptions.CultureInvariant |
                                          RegexOptions.IgnorePatternWhitespace |
                                          RegexOptions.IgnoreCase |
                                          RegexOptions.Multiline);
      /// <summary>
      /// Unlike the request item pattern, values may also be bare integers such as -1, which is how
      /// errCode is written.
      /// </summary>
      protected static Regex headerItemsRegEx = new Regex(@"""(command|timestamp|errCode|errDesc|serverVersion)""[\s]*:[\s]*(""([^""]*)""|-?\d+|new\sdate\(\d+\))",
                                          RegexOptions.Compiled |
                                          RegexOptions.CultureInvariant |
                                          RegexOptions.IgnorePatternWhitespace |
                                          RegexOptions.IgnoreCase |
                                          RegexOptions.Multiline);

      #endregion

      #region Nested types

      public class Header
      {
        /// <summary>
        /// Default header: command Missing, the current UTC time, error 0, an empty message and the
        /// current static server version.
        /// </summary>
        public Header()
          : this(Email2PenCommand.Missing, DateTime.UtcNow, 0, "", apiSvc.Response.serverVersion)
        {
        }

        public Header(Email2PenCommand eCommand, int iErrCode, string sErrMsg)
          : this(eCommand, DateTime.UtcNow, iErrCode, sErrMsg, apiSvc.Response.serverVersion)
        {
        }

        public Header(Email2PenCommand eCommand)
          : this(eCommand, DateTime.UtcNow, 0, "", apiSvc.Response.serverVersion)
        {
        }

        public Header(Email2PenCommand eCommand, DateTime dtTimestamp, int iErrCode, string sErrMsg, string sServerVersion)
        {
          _eCommand = eCommand;
          _dtTimestamp = dtTimestamp;
          _iErrCode = iErrCode;
          _sErrMsg = sErrMsg;
          _sServerVersion = sServerVersion;
        }

        [JsonIgnore]
        public Email2PenCommand commandCode
        {
          get { return _eCommand; }
          set { _eCommand = value; }
        }

        public string command
        {
          get { return commandCode.GetEnumDescription(); }
          set { commandCode = value.GetEnumValue<Email2PenCommand>(); }
        }

        public DateTime timestamp
        {
          get { return _dtTimestamp; }
          set { _dtTimestamp = value; }
        }

        public int errCode
        {
          get { return _iErrCode; }
          set { _iErrCode = value; }
        }

        public string errDesc
        {
          get { return _sErrMsg; }
          set { _sErrMsg = value; }
        }

        public string serverVersion
        {
          get { return _sServerVersion; }
          set { _sServerVersion = value; }
        }

        private Email2PenCommand _eCommand;
        protected DateTime _dtTimestamp;
        protected int _iErrCode;
        protected string _sErrMsg;
        protected string _sServerVersion;
      }

      #endregion // Nested types
    }

    /// <summary>
    /// Failure response with command Missing. Its timestamp comes from DateTime.Now, which is local
    /// time, not the UTC time used by the Response constructors.
    /// </summary>
    public class ErrorResponse : Response
    {
      /// <summary>
      /// Without arguments, it uses error code -1 and a resource string as the message.
      /// </summary>
      public ErrorResponse()
        : base(Email2PenCommand.Missing, DateTime.Now, -1, Resources.cAPICommandsCannotContactServerAPIError, apiSvc.Response.serverVersion)
      {
      }

      public ErrorResponse(int iErrCode, string sErrMsg)
        : base(Email2PenCommand.Missing, DateTime.Now, iErrCode, sErrMsg, apiSvc.Response.serverVersion)
      {
      }
    }
    #endregion General
    #endregion API Response
  }
}

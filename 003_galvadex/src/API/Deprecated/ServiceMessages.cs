/*
 * Builds and parses XML service messages. Encode puts a header of command, timestamp and priority,
 * plus any subclass fields, into a "sys-msg" root, followed by a body copied from the inherited
 * _xmlData document. Decode reverses this: it takes the root's first child as the header and that
 * child's next sibling as the body. Subclasses extend the header by overriding AddHeaderInfo and
 * GetHeaderInfo, calling the base version first so the base fields lead, and can reject a decoded
 * message in ValidateMessage, which Decode calls last. Constructors that take only a raw string
 * decode it at once, so the subclass header overrides run during construction.
 */
using System;
using System.Xml;

using galvadex.Utils.Deprecated;
using System.Reflection;

namespace galvadex.API.Deprecated
{
   // ------------------------------ Base Service Message ----------------------------------------
   // A given CPs messages
   public class CServiceMessage : CEncoding
   {
      // Member Variables -----------------------------------------------------------
      protected  EMail2Service   _eCommand;
      /// <summary>
      /// Written to the header as a decimal string and read back with GetValueAsInt.
      /// </summary>
      protected  int             _iPriority;
      /// <summary>
      /// Set to UTC at construction; a decoded message replaces it with the header's timestamp.
      /// </summary>
      protected  DateTime        _dTimeStamp;

      // Construction -------------------------------------------------------
      protected CServiceMessage()
         {
         // Defaults that every other constructor relies on by chaining to this one; a message with
         // no command stays e2sNull.
         _eCommand   = EMail2Service.e2sNull;
         _iPriority  = 0;
         _dTimeStamp = DateTime.UtcNow;
         }

      /// <summary>
      /// Decode is virtual, so a subclass chaining here has its GetHeaderInfo and ValidateMessage
      /// overrides run before its own constructor body. Fields set by those overrides survive only
      /// if that body does not reset them.
      /// </summary>
      protected CServiceMessage(String sRawMessage) : this()
         {
         // Parses a full sys-msg document, header and body, into this instance.
         Decode(sRawMessage);
         }

      protected CServiceMessage(EMail2Service eCommand) : this()
         {
         _eCommand = eCommand;
         }
         
      /// <summary>
      /// base.Decode bypasses the sys-msg parsing below: sRawData goes to the base class decoding
      /// as body data only, and the header fields come from the arguments and defaults.
      /// </summary>
      protected CServiceMessage(EMail2Service eCommand, string sRawData) : this()
      {
         _eCommand = eCommand;
         base.Decode(sRawData);
      }

      protected CServiceMessage(string sCommand, string sRawData)
         : this()
      {
         // The command text is mapped through the enum description lookup, the same one
         // ServiceToString uses when encoding.
         _eCommand = StringToService(sCommand);
         base.Decode(sRawData);
      }
      // --------------------------------------------------------------------

      // Properties ---------------------------------------------------------
      public EMail2Service command
      {
      get
         {
         // Read by the subclass ValidateMessage to decide whether an e2uk is required.
         return _eCommand;
         }
      set
         {
         _eCommand = value;
         }
      }

      public int priority
      {
      get
         {
         return _iPriority;
         }
      set
         {
         _iPriority = value;
         }
      }

      public DateTime  timeStamp
      {
      get
         {
         return _dTimeStamp;
         }
      set
         {
         _dTimeStamp = value;
         }
      }

      public CEncoding data
      {
      get
         {
         // Built from the base-class encoding of the body alone, without the sys-msg header, into
         // a separate CEncoding. Changes made through the returned object do not touch this
         // message.
         return new CEncoding(base.Encode());
         }
      }  
      // --------------------------------------------------------------------

      // Public Functions ---------------------------------------------------
      //
      // Encodes a client message: wraps the header and the XML body in a "sys-msg" document.
      public override string Encode()
      {
      // Encode the data (and "hand off" from base classes so they can encode any special data not already stored in XML)
      XmlDocument xmlDoc = new XmlDocument();

      // Create the XML Document
      xmlDoc.AppendChild(xmlDoc.CreateNode(XmlNodeType.XmlDeclaration, "", ""));
      // Decode never checks this root name; it only relies on the header and body being its first
      // two element children.
      XmlElement xmlSvcMsg = xmlDoc.CreateElement("sys-msg");

      // Add the header
      XmlElement xmlSveHeader = xmlDoc.CreateElement("header");
      // Virtual call: a subclass override appends its own fields after the base command, timestamp
      // and priority elements.
      AddHeaderInfo(xmlSveHeader, xmlDoc);
      // The header must be the root's first child, because Decode reads it as
      // DocumentElement.FirstChild.
      xmlSvcMsg.AppendChild(xmlSveHeader);

      // Add the body
      XmlNode node = xmlDoc.ImportNode(_xmlData.DocumentElement, true);
      // ImportNode is needed because _xmlData is a different XmlDocument, and appending a node
      // owned by another document throws. The deep import copies the whole body subtree right
      // after the header, where Decode looks for it.
      xmlSvcMsg.AppendChild(node);

      // All done
      xmlDoc.AppendChild(xmlSvcMsg);
      // InnerXml includes the XML declaration added above, so the result is a complete document
      // string.
      return xmlDoc.InnerXml;
      }

      //
      // Decodes a  message.  The CP messages only exchange messages via xml.  It reads
      // the header, sets up the internal XML structure from the body and allows for
      // CP's to to specific "get" from that structure
      public override void Decode(string sRawMessage)
      {
      // A fresh document is used for parsing; only the body children are carried over into
      // _xmlData.
      XmlDocument xmlDoc = new XmlDocument();
      // With no resolver, LoadXml does not fetch external DTDs or entities that the message refers
      // to.
      xmlDoc.XmlResolver = null;
      // Malformed input throws XmlException here, before any field of this instance is changed.
      xmlDoc.LoadXml(sRawMessage);

      // Extract the header
      XmlNode xmlHeader = xmlDoc.DocumentElement.FirstChild;
      // Virtual call, so subclass fields are read from the same header node after the base fields.
      GetHeaderInfo(xmlHeader);

      // Now get the rest (the "body")
      _xmlData.DocumentElement.RemoveAll();
      XmlNode     oNode;
      XmlElement  xmlEle   = _xmlData.DocumentElement;
      // The body is whatever element directly follows the header. XmlDocument drops insignificant
      // whitespace by default, so formatting between the header and body does not shift this.
      XmlNode     body     = xmlHeader.NextSibling;
      // Simply copy to the rest of node structure (body) as is.
      // Since docs xmlData.DocumentElement is essentially the "body" node
      foreach (XmlNode node in body.ChildNodes)
      {
         // Only the body's children are imported; the body element itself is dropped, and
         // _xmlData's own root takes its place.
         oNode = _xmlData.ImportNode(node, true);
         xmlEle.AppendChild(oNode);
      }

      // Validate the message
      ValidateMessage();
      }
      // --------------------------------------------------------------------

      // Protected Functions ------------------------------------------------
      protected virtual void AddHeaderInfo(XmlElement xmlHeader, XmlDocument xmlDoc)
      {
      // Each field below follows the same pattern: create an element, give it one text child,
      // append it to the header.
      XmlElement eleTag;
      XmlText    eleText;
      // Add the command
      eleTag = xmlDoc.CreateElement("command");
      // The command is written as its enum description text; GetHeaderInfo turns that text back
      // into the enum with StringToService.
      eleText  = xmlDoc.CreateTextNode(ServiceToString(_eCommand));
      eleTag.AppendChild(eleText);
      xmlHeader.AppendChild(eleTag);

      // Add the timestamp
      eleTag = xmlDoc.CreateElement("timestamp");
      // Written and read through the CUtils date pair, so both directions share one timestamp
      // format.
      eleText = xmlDoc.CreateTextNode(galvadex.Utils.CUtils.ConvertFromDate(_dTimeStamp));
      eleTag.AppendChild(eleText);
      xmlHeader.AppendChild(eleTag);

      // Add the priority
      eleTag = xmlDoc.CreateElement("priority");
      eleText = xmlDoc.CreateTextNode(_iPriority.ToString());
      eleTag.AppendChild(eleText);
      xmlHeader.AppendChild(eleTag);
      }

      protected virtual void GetHeaderInfo(XmlNode oHeader)
      {
      string    sCommand;
         
      // A missing or empty command skips the enum lookup and falls back to e2sNull.
      sCommand = GetValue(oHeader, "command");
      if(!String.IsNullOrEmpty(sCommand))
         {
         _eCommand = StringToService(sCommand);
         }
      else
         {
         _eCommand = EMail2Service.e2sNull;
         }
      // Priority is read as an integer; the text form is whatever ToString wrote in AddHeaderInfo.
      _iPriority = GetValueAsInt(oHeader, "priority");
      _dTimeStamp = galvadex.Utils.CUtils.ConvertToDate(GetValue(oHeader, "timestamp")); 
      }

      // When the message is decoded, check to make sure it is valid
      protected virtual void ValidateMessage()
      {
      }

      // Static functions
      static public string ServiceToString(EMail2Service eStatus)
      {
         // The enum's description text, not its member name, is what goes on the wire.
         return galvadex.Utils.Helpers.CEnumHelper.GetEnumDescription(eStatus);
      }

      static public EMail2Service StringToService(string sStatusCode)
      {
         // Reverse of ServiceToString, used when decoding a header or building a message from a
         // command string.
         return galvadex.Utils.Helpers.CEnumHelper.GetEnumValue<EMail2Service>(sStatusCode);
      }
      // --------------------------------------------------------------------
   }


   // ------------------------------ Request Service Message ----------------------------------------
   //
   // A request to a Service messaging entity -- which in 3.0 are only the Authentication
   // and Session CP's
   public class CRequestServiceMessage : CServiceMessage
   {
      // Member Variables  -----------------------------------------------------------
      private  string   _sCpGuid;
      /// <summary>
      /// Required by ValidateMessage unless the command is one of the exempt activation,
      /// registration or basic-info commands.
      /// </summary>
      private  string   _sE2UK;
      private  string   _sServiceGuid;
      private  int      _iProfileVersion;
      /// <summary>
      /// Sent as "mediafiles-version" in the header.
      /// </summary>
      private int _iMediaFilesVersion;
      private int _iCaptionsVersion;
      private int _iUserServiceVersion;

      private  string   _sClientVersion;
      private  string   _sClientType;
      private  string   _sSessionToken;
      /// <summary>
      /// Local time, unlike the base UTC timestamp; sessionUptime also measures against local time.
      /// </summary>
      private  DateTime _dSessionTimestamp;

      /// <summary>
      /// Only code inside this class can build an instance without arguments.
      /// </summary>
      private CRequestServiceMessage() {}

      // Construction -------------------------------------------------------
      public CRequestServiceMessage(EMail2Service eCommand, string sCpGuid, string sE2uk, string sServiceGuid, int iProfileVersion, int iMediaFilesVersion, int iCaptionsVersion, int iUserServiceVersion)
         : base(eCommand)
      {
         // The executing assembly is the one holding this class, so client type and version
         // describe this library, not the host program.
         AssemblyName iAssemblyName = Assembly.GetExecutingAssembly().GetName();

         _sCpGuid        = sCpGuid;
         _sE2UK          = sE2uk;
         _sServiceGuid   = sServiceGuid;
         _iProfileVersion  = iProfileVersion;
         _iMediaFilesVersion = iMediaFilesVersion;
         _iCaptionsVersion = iCaptionsVersion;
         _sClientVersion = iAssemblyName.Version.ToString(4);
         _sClientType    = iAssemblyName.Name;
         _sSessionToken  = "";
         // With no session yet, sessionUptime measures from DateTime.MinValue and so returns an
         // enormous span until a token is set.
         _dSessionTimestamp = DateTime.MinValue;
         _iUserServiceVersion = iUserServiceVersion;
      }

      public CRequestServiceMessage(EMail2Service eCommand, string sCpGuid, string sE2uk, string sServiceGuid, string sClientType, string sClientVersion, string sSessionToken, int iProfileVersion, int iMediaFilesVersion, int iCaptionsVersion, int iUserServiceVersion)
         : base(eCommand)
      {
         _sCpGuid        = sCpGuid;
         _sE2UK          = sE2uk;
         _sServiceGuid   = sServiceGuid;
         _iProfileVersion  = iProfileVersion;
         _iMediaFilesVersion = iMediaFilesVersion;
         _iCaptionsVersion = iCaptionsVersion;
         _sClientVersion = sClientVersion;
         _sClientType    = sClientType;
         _sSessionToken  = sSessionToken;
         // The session timestamp starts when this message is built with a known token.
         _dSessionTimestamp = DateTime.Now;
         _iUserServiceVersion = iUserServiceVersion;
      }

      /// <summary>
      /// Chains to the protected parameterless base constructor, so the defaults are set first.
      /// Decode then fills every field from the header and throws if ValidateMessage rejects it.
      /// </summary>
      public CRequestServiceMessage(String sRawMessage)
      {
         Decode(sRawMessage);
      }
      // --------------------------------------------------------------------

      // Propteries ---------------------------------------------------------
      public String cpGuid
      {
      get
         {
         return _sCpGuid;
         }
      }
      
      public String e2UK
      {
      get
         {
         return _sE2UK;
         }
      }
      
      public String serviceGuid
      {
      get
         {
         return _sServiceGuid;
         }
      }

      public int profileVersion
      {
      get
         {
         return _iProfileVersion;
         }
      set
         {
         _iProfileVersion = value;
         }
      }

      public int mediaFilesVersion
      {
         get
         {
            return _iMediaFilesVersion;
         }
         set
         {
            _iMediaFilesVersion = value;
         }
      }

      public int captionsVersion
      {
         get
         {
            return _iCaptionsVersion;
         }
         set
         {
            _iCaptionsVersion = value;
         }
      }

      public int userServiceVersion
      {
         get
         {
            return _iUserServiceVersion;
         }
         set
         {
            _iUserServiceVersion = value;
         }
      }

      public String clientVersion
      {
      get
         {
         return _sClientVersion;
         }
      }

      public String clientType
      {
      get
         {
         return _sClientType;
         }
      }

      public string sessionToken
      {
         get
         {
            return _sSessionToken;
         }
         set
         {
            _sSessionToken = value;
            // Setting a token restarts the session clock, so sessionUptime counts from the last
            // assignment, not from construction.
            _dSessionTimestamp = DateTime.Now;
         }
      }
      
      public DateTime sessionTimestamp
      {
      get
         {
         return _dSessionTimestamp;
         }
      }

      public TimeSpan sessionUptime
      {
      get
         {
         // Example: a token set at 10:00 and read at 10:05 gives five minutes.
         return DateTime.Now - _dSessionTimestamp;
         }
      }
      // --------------------------------------------------------------------

      // Public Functions ---------------------------------------------------

      // Update any Service Versions we have changed by writing to the object instance
      // (need Version info changes to go back to the CP authentication module)
      public void UpdateServiceVersions(int iProfileVersion, int iCaptionsVersion, int iMediaFilesVersion)
      {
         // The parameter order is profile, captions, media files, unlike the constructors'
         // profile, media files, captions, so callers must match this order. The user-service
         // version is left unchanged.
         _iProfileVersion      = iProfileVersion;
         _iMediaFilesVersion   = iMediaFilesVersion;
         _iCaptionsVersion     = iCaptionsVersion;
      }

      // --------------------------------------------------------------------
      

      // Protected Functions ------------------------------------------------
      protected override void AddHeaderInfo(XmlElement xmlHeader, XmlDocument xmlDoc)
      {
      XmlElement   eleTag;
      XmlText      eleText;

      // Base fields come first; each field below follows the create, text, append pattern.
      base.AddHeaderInfo(xmlHeader, xmlDoc);

      // CP Guid
      eleTag = xmlDoc.CreateElement("cp-guid");
      eleText = xmlDoc.CreateTextNode(_sCpGuid);
      eleTag.AppendChild(eleText);
      xmlHeader.AppendChild(eleTag);

      // E2UK
      eleTag = xmlDoc.CreateElement("e2uk");
      eleText = xmlDoc.CreateTextNode(_sE2UK);
      eleTag.AppendChild(eleText);
      xmlHeader.AppendChild(eleTag);

      // Service Guid
      eleTag = xmlDoc.CreateElement("serviceguid");
      eleText = xmlDoc.CreateTextNode(_sServiceGuid);
      eleTag.AppendChild(eleText);
      xmlHeader.AppendChild(eleTag);

      // Profile Version
      eleTag = xmlDoc.CreateElement("profile-version");
      // Integer versions are written as decimal text and read back with GetValueAsInt in
      // GetHeaderInfo.
      eleText = xmlDoc.CreateTextNode(_iProfileVersion.ToString());
      eleTag.AppendChild(eleText);
      xmlHeader.AppendChild(eleTag);

      // Media Files Version
      eleTag = xmlDoc.CreateElement("mediafiles-version");
      eleText = xmlDoc.CreateTextNode(_iMediaFilesVersion.ToString());
      eleTag.AppendChild(eleText);
      xmlHeader.AppendChild(eleTag);

      // Captions Version
      eleTag = xmlDoc.CreateElement("captions-version");
      eleText = xmlDoc.CreateTextNode(_iCaptionsVersion.ToString());
      eleTag.AppendChild(eleText);
      xmlHeader.AppendChild(eleTag);

      // UserService Version
      eleTag = xmlDoc.CreateElement("userservice-version");
      eleText = xmlDoc.CreateTextNode(_iUserServiceVersion.ToString());
      eleTag.AppendChild(eleText);
      xmlHeader.AppendChild(eleTag);

      // Client Type
      eleTag = xmlDoc.CreateElement("client-type");
      eleText = xmlDoc.CreateTextNode(_sClientType);
      eleTag.AppendChild(eleText);
      xmlHeader.AppendChild(eleTag);

      // Client Version
      eleTag = xmlDoc.CreateElement("client-version");
      eleText = xmlDoc.CreateTextNode(_sClientVersion);
      eleTag.AppendChild(eleText);
      xmlHeader.AppendChild(eleTag);

      // Session Token
      eleTag = xmlDoc.CreateElement("session-token");
      // New messages hold an empty token until the sessionToken setter assigns one.
      eleText = xmlDoc.CreateTextNode(_sSessionToken);
      eleTag.AppendChild(eleText);
      xmlHeader.AppendChild(eleTag);
      }

      protected override void GetHeaderInfo(XmlNode oHeader)
      {
      // The base fields are read first, so _eCommand is already set when ValidateMessage runs at
      // the end of Decode.
      base.GetHeaderInfo(oHeader);
      
      _sCpGuid = GetValue(oHeader, "cp-guid");
      _sE2UK = GetValue( oHeader, "e2uk" );
      _sServiceGuid = GetValue(oHeader, "serviceGuid");
      _iProfileVersion = GetValueAsInt(oHeader, "profile-version");
      _iMediaFilesVersion = GetValueAsInt(oHeader, "mediafiles-version");
      _iCaptionsVersion = GetValueAsInt(oHeader, "captions-version");
      _sClientType = GetValue(oHeader, "client-type"); 
      _sClientVersion = GetValue(oHeader, "client-version");
      _sSessionToken = GetValue(oHeader, "session-token");
      _iUserServiceVersion = GetValueAsInt(oHeader, "userService-version");
      // Any value below 1, such as 0 or -3, is stored as 1, so decoded messages always carry a
      // user-service version of at least 1.
      if (_iUserServiceVersion < 1)
         _iUserServiceVersion = 1;
      }

      // Make sure that message is parsed correctly
      protected override void ValidateMessage()
      {
         // One shared message is used for every failure below, so the exception does not say which
         // field was missing.
         string sErrReq = Client.API.Resources.cServiceMessageFormatNotRecognizedMessage;

         // Every message has to have a:
         //    1) GUID - we don't AUTHENTICATE OR ACTIVATE wihtout this
         //    2) Service GUID -- which the receiver must validate against its service mapping table to route messages
         //    3) Client Type
         //    4) Client Version

         if (_eCommand != EMail2Service.e2sSvcActivate && _eCommand != EMail2Service.e2sNull && _eCommand != EMail2Service.e2sSvcRegister && _eCommand != EMail2Service.e2sSvcConfirmRegistration && _eCommand != EMail2Service.e2sSvcResendRegConfirmation && _eCommand != EMail2Service.e2sSvcGetCurrentService && _eCommand != EMail2Service.e2sSvcGetBasicInfo)
         {
            // Null and empty count alike as missing. With e2sSvcRegister, for example, this check
            // is skipped and an empty e2uk is accepted.
            if(_sE2UK == null || _sE2UK.Length == 0)
            {
               throw new Exception(sErrReq);
            }
         }

         // Unlike e2uk, the four checks below apply to every command, e2sNull included.
         if(_sCpGuid == null || _sCpGuid.Length == 0)
            {
            throw new Exception(sErrReq);
            }

         if(_sServiceGuid == null || _sServiceGuid.Length == 0)
            {
            throw new Exception(sErrReq);
            }

         if(_sClientType == null || _sClientType.Length == 0)
            {
            throw new Exception(sErrReq);
            }

         if(_sClientVersion == null || _sClientVersion.Length == 0)
            {
            throw new Exception(sErrReq);
            }
      }
      // --------------------------------------------------------------------
   }

   // ------------------------------ Response Service Message ----------------------------------------
   //
   // A response to a request from a Service entity -- which in 3.0 are only the Authentication
   // and Session CP's
   public class CResponseServiceMessage : CServiceMessage
   {
      // Member Variables  -----------------------------------------------------------
      private int	      _iErrCode;
      /// <summary>
      /// Empty by default; only the error constructors set a description.
      /// </summary>
      private string	    _sErrDesc;
      /// <summary>
      /// Kept as text; currentToolbarVersion parses it into a System.Version on demand.
      /// </summary>
      private string     _sCurToolbarVer;
      private string     _sSessionToken;

      // These errors codes are used to describe the state of the plugin (like the desktop toolbar).
      // These errors codes are not used by the client, but are reported back to server to let the
      // server know what state the plugin is in.
      private int        _iOriginalErrCode;

      /// <summary>
      /// Cache for the parsed toolbar version; null means not yet parsed or not parseable.
      /// </summary>
      private System.Version _currToolbarVersion;
      
      // Construction -------------------------------------------------------
      public CResponseServiceMessage(EMail2Service eCommand, string sCurToolVer)
         : base(eCommand)
      {
         // A fresh response reports success: error code 0, an empty description and an original
         // code of 0.
         _iErrCode         = 0;
         _sErrDesc         = "";
         _sCurToolbarVer   = sCurToolVer;
         _sSessionToken    = "";

         _iOriginalErrCode = 0;
         _currToolbarVersion = null;
      }

      /// <summary>
      /// The only constructor that carries a session token into the header; the others send an
      /// empty token.
      /// </summary>
      public CResponseServiceMessage(EMail2Service eCommand, string sCurToolVer, string sSessionToken)
         : base(eCommand)
      {
         _iErrCode         = 0;
         _sErrDesc         = "";
         _sCurToolbarVer   = sCurToolVer;
         _sSessionToken    = sSessionToken;

         _iOriginalErrCode = 0;
         _currToolbarVersion = null;
      }

      public CResponseServiceMessage(EMail2Service eCommand, int iErrCode, string sErrDesc, string sCurToolVer)
         : base(eCommand)
      {
         _iErrCode      = iErrCode;
         _sErrDesc      = sErrDesc;
         _sCurToolbarVer = sCurToolVer;
         _sSessionToken = "";

         // Starts equal to the current code, so an unchanged response sends the same value in both
         // fields.
         _iOriginalErrCode = iErrCode;
         _currToolbarVersion = null;
      }

      /// <summary>
      /// The base constructor has already run Decode, including this class's GetHeaderInfo, so the
      /// error fields and token are set by now. This body only resets the parse cache.
      /// </summary>
      public CResponseServiceMessage(String sRawMessage) : base(sRawMessage)
      {
         _currToolbarVersion = null;
      }
      /// <summary>
      /// The body comes from sRawData through the base class decoding; the header fields come from
      /// the arguments.
      /// </summary>
      public CResponseServiceMessage(EMail2Service eCommand, string sRawData, int iErrCode, string sErrDesc, string sCurToolVer)
         : base (eCommand, sRawData)
      {
         _iErrCode = iErrCode;
         _sErrDesc = sErrDesc;
         _sCurToolbarVer = sCurToolVer;
         _sSessionToken = "";

         _iOriginalErrCode = iErrCode;
         _currToolbarVersion = null;
      }
      // --------------------------------------------------------------------

      // Propteries ---------------------------------------------------------
      public int errCode
      {
      // Setting errCode first copies the current code into originalErrCode. Example: built with 5
      // and then set to 7, errCode is 7 and originalErrCode is 5; setting 9 next makes
      // originalErrCode 7.
      get
         {
         return _iErrCode;
         }
      set
         {
         // Keep track of the original error code
         _iOriginalErrCode = _iErrCode;

         // Set the new error code, which may change status...
         _iErrCode = value;
         }
      }

      public string errDesc
      {
      get
         {
         return _sErrDesc;
         }
      }

      public int originalErrCode
      {
      get
         {
         return _iOriginalErrCode;
         }
      }

      public string sessionToken
      {
      get
         {
         return _sSessionToken;
         }
      }

      public string currentToolbarVersionStr
         {
         get
            {
            return _sCurToolbarVer;
            }
         }

      public System.Version currentToolbarVersion
      {
         get
         {
            // Parsing is attempted only while no cached value exists and there is text to parse.
            if(_currToolbarVersion == null && !String.IsNullOrEmpty(_sCurToolbarVer))
            {
               try
               {
                  // Example: "3.1.2" parses to 3.1.2 and is cached. Text like "abc" throws, the
                  // catch swallows the error and null is returned, and the parse is tried again on
                  // the next read.
                  _currToolbarVersion = new System.Version(_sCurToolbarVer);
               }
               catch (Exception)
               { }
            }

            return _currToolbarVersion;
         }
      }
      // --------------------------------------------------------------------

      // Protected Functions ------------------------------------------------
      protected override void AddHeaderInfo(XmlElement xmlHeader, XmlDocument xmlDoc)
      {
      XmlElement   eleTag;
      XmlText      eleText;

      base.AddHeaderInfo(xmlHeader, xmlDoc);

      // Component Errror Code
      eleTag = xmlDoc.CreateElement("err-code");
      eleText = xmlDoc.CreateTextNode(_iErrCode.ToString());
      eleTag.AppendChild(eleText);
      xmlHeader.AppendChild(eleTag);

      // Component Error Description
      eleTag = xmlDoc.CreateElement("err-desc");
      eleText = xmlDoc.CreateTextNode(_sErrDesc);
      eleTag.AppendChild(eleText);
      xmlHeader.AppendChild(eleTag);

      // Current Toolbar Version
      eleTag = xmlDoc.CreateElement("current-toolbar-version");
      // The raw string is sent as given, not the parsed System.Version.
      eleText = xmlDoc.CreateTextNode(_sCurToolbarVer);
      eleTag.AppendChild(eleText);
      xmlHeader.AppendChild(eleTag);

      // Original Error Code
      eleTag = xmlDoc.CreateElement("original-err-code");
      // Sent alongside err-code so the receiver sees both the current and the previous error code.
      eleText = xmlDoc.CreateTextNode(_iOriginalErrCode.ToString());
      eleTag.AppendChild(eleText);
      xmlHeader.AppendChild(eleTag);

      // Session Token
      eleTag = xmlDoc.CreateElement("session-token");
      eleText = xmlDoc.CreateTextNode(_sSessionToken);
      eleTag.AppendChild(eleText);
      xmlHeader.AppendChild(eleTag);
      }

      protected override void GetHeaderInfo(XmlNode oHeader)
      {
      // The base fields are read first; every field below is then overwritten from the header.
      base.GetHeaderInfo(oHeader);

      string   sValue;
      
      sValue = GetValue(oHeader, "err-code");
      // An empty err-code means 0. Convert.ToInt32 throws FormatException on non-numeric text,
      // e.g. "x", and that exception ends Decode.
      if (sValue.Length > 0)
         {
         _iErrCode = Convert.ToInt32(sValue);
         }
      else
         {
         _iErrCode = 0;
         }

      // Read independently of err-code, so a decoded response keeps the sender's original code
      // instead of deriving one.
      sValue = GetValue(oHeader, "original-err-code");
      if (sValue.Length > 0)
      {
         _iOriginalErrCode = Convert.ToInt32(sValue);
      }
      else
      {
         _iOriginalErrCode = 0;
      }

      _sCurToolbarVer = GetValue(oHeader, "current-toolbar-version");
      _sErrDesc = GetValue(oHeader, "err-desc");
      _sSessionToken = GetValue(oHeader, "session-token");
      }
      // --------------------------------------------------------------------
   }
   // *********************************************************************************
   // GalvaDex Service Message Classes
   //

   // ------------------------------ Request Authenication Message ----------------------------------------
   //
   // Requests all information needed to authenticate a user who may or may not have a Web
   // session
   public class CRequestAuthMessage : CServiceMessage
   {
      // Member Variables  -----------------------------------------------------------
      private  string   _sCpGuid;

      // Construction 
      public CRequestAuthMessage(EMail2Service eCommand, string sCpGuid) : base(eCommand)
         {
         // Only the CP guid is added to the base header for this request.
         _sCpGuid = sCpGuid;
         }

      /// <summary>
      /// Chains to the protected parameterless base constructor, then decodes; the empty
      /// ValidateMessage below accepts any cp-guid, including an empty one.
      /// </summary>
      public CRequestAuthMessage(string sRawMessage)
      {
         Decode(sRawMessage);
      }
      public CRequestAuthMessage(EMail2Service eCommand, string sRawData, string sCpGuid)
         : base(eCommand, sRawData)
      {
         _sCpGuid = sCpGuid;
      }
      // --------------------------------------------------------------------

      // Properties ---------------------------------------------------------
      public string cpGuid
      {
         get { return _sCpGuid;}
      }
      // --------------------------------------------------------------------

      // Protected Functions ------------------------------------------------
      protected override void AddHeaderInfo(XmlElement xmlHeader, XmlDocument xmlDoc)
      {
      XmlElement   eleTag;
      XmlText      eleText;

      base.AddHeaderInfo(xmlHeader, xmlDoc);

      // CP Guid
      eleTag = xmlDoc.CreateElement("cp-guid");
      // Sent as "cp-guid", the same element name the service request uses.
      eleText = xmlDoc.CreateTextNode(_sCpGuid);
      eleTag.AppendChild(eleText);
      xmlHeader.AppendChild(eleTag);
      }

      protected override void GetHeaderInfo(XmlNode oHeader)
      {
      base.GetHeaderInfo(oHeader);
      
      // Read by the same name that AddHeaderInfo writes.
      _sCpGuid = GetValue(oHeader, "cp-guid");
      }

      /// <summary>
      /// Intentionally accepts every decoded auth request without checks.
      /// </summary>
      protected override void ValidateMessage()
      {
      }
      // --------------------------------------------------------------------
   }
   // --------------------------------------------------------------------

   // ------------------------------ Request Support ----------------------------------------
   //
   // A request from support (generated by the management application) regarding
   //    iOS and admin for the user
   public class CRequestSupportMessage : CServiceMessage
   {
      // Member Variables  -----------------------------------------------------------
      private string _sCpGuid;
      private string _sE2UK;
      private string _sEmail;

      // Construction 
      public CRequestSupportMessage(EMail2Service eCommand, string sCpGuid, string sE2UK, string sEmail)
         : base(eCommand)
      {
         // Header fields come from the caller; the base constructor has already set the command,
         // priority 0 and a UTC timestamp.
         _sCpGuid = sCpGuid;
         _sE2UK = sE2UK;
         _sEmail = sEmail;
      }

      /// <summary>
      /// Chains to the protected parameterless base constructor, then decodes; ValidateMessage
      /// below is empty, so no field is required.
      /// </summary>
      public CRequestSupportMessage(string sRawMessage)
      {
         Decode(sRawMessage);
      }
      /// <summary>
      /// The body comes from sRawData through the base class decoding, and the three header fields
      /// come from the arguments.
      /// </summary>
      public CRequestSupportMessage(EMail2Service eCommand, string sRawData, string sCpGuid, string sE2UK, string sEmail)
         : base(eCommand, sRawData)
      {
         _sCpGuid = sCpGuid;
         _sE2UK = sE2UK;
         _sEmail = sEmail;
      }
      // --------------------------------------------------------------------

      // Properties ---------------------------------------------------------
      public string cpGuid
      {
         get { return _sCpGuid; }
      }
      public string e2uk
      {
         get { return _sE2UK; }
      }
      public string email_address
      {
         get { return _sEmail; }
      }
      // --------------------------------------------------------------------

      // Protected Functions ------------------------------------------------
      protected override void AddHeaderInfo(XmlElement xmlHeader, XmlDocument xmlDoc)
      {
         XmlElement eleTag;
         XmlText eleText;

         base.AddHeaderInfo(xmlHeader, xmlDoc);

         // CP Guid
         eleTag = xmlDoc.CreateElement("cp-guid");
         eleText = xmlDoc.CreateTextNode(_sCpGuid);
         eleTag.AppendChild(eleText);
         xmlHeader.AppendChild(eleTag);

         // E2UK
         eleTag = xmlDoc.CreateElement("e2uk");
         eleText = xmlDoc.CreateTextNode(_sE2UK);
         eleTag.AppendChild(eleText);
         xmlHeader.AppendChild(eleTag);

         // Email Address
         eleTag = xmlDoc.CreateElement("email_address");
         // The element name uses an underscore, unlike the hyphenated names of the other header
         // fields; GetHeaderInfo reads the same name.
         eleText = xmlDoc.CreateTextNode(_sEmail);
         eleTag.AppendChild(eleText);
         xmlHeader.AppendChild(eleTag);
      }

      protected override void GetHeaderInfo(XmlNode oHeader)
      {
         base.GetHeaderInfo(oHeader);

         _sCpGuid = GetValue(oHeader, "cp-guid");
         _sE2UK = GetValue(oHeader, "e2uk");
         // Each field is read by the exact name AddHeaderInfo writes, so an encoded support
         // message decodes back to the same values.
         _sEmail = GetValue(oHeader, "email_address");
      }

      /// <summary>
      /// Decoded support requests are accepted without field checks.
      /// </summary>
      protected override void ValidateMessage()
      {
      }
      // --------------------------------------------------------------------
   }
   // --------------------------------------------------------------------
}

/*
 * Wraps a key-value payload in a service envelope. Encode writes a sys-msg document whose first
 * child is a header (command, timestamp, priority and an optional last sent item id) and whose
 * second child is the payload held by the base CEncoding, and Decode reads that same layout back.
 * Header values live in this class's own fields, while the payload stays in the inherited _xmlData
 * document. Decode fills the header, then replaces the payload, then calls ValidateMessage, so
 * derived classes can change both the header layout and the checks.
 */
using System.Xml;
using System;
using galvadex.Client.COMAddin.OL.Legacy.Utils;

namespace galvadex.Client.COMAddin.OL.Legacy
{
	/// <summary>
	/// Service message with a header and message data.
	/// </summary>
	public class CServiceMessage : CEncoding
	{		
		/// <summary>
		/// command to be given to the message receiver
		/// </summary>
		protected EMail2Service _eCommand;
		/// <summary>
		/// priority level
		/// </summary>
		protected int _iPriority;
		/// <summary>
		/// Time message is sent
		/// </summary>
		protected DateTime _dTimeStamp;
		/// <summary>
		/// last sent item
		/// </summary>
		protected string _sLastSentItemGUID;

		protected CServiceMessage()
		{
			// Every constructor starts from these defaults: no command, priority 0 and the current
			// UTC time, so a message built without a timestamp is stamped when it is created.
			_eCommand = EMail2Service.e2sNull;
			_iPriority = 0;
			_dTimeStamp = DateTime.UtcNow;
		}

		protected CServiceMessage( string sRawMessage ): this()
		{
			// This calls the virtual Decode, so the raw text must be a full sys-msg envelope with
			// a header. A derived override of Decode runs here, before the derived constructor
			// body.
			Decode( sRawMessage );
		}

		protected CServiceMessage( EMail2Service eCommand ): this()
		{
			_eCommand = eCommand;
		}

		protected CServiceMessage( EMail2Service eCommand, string sRawData ): this()
		{
			_eCommand = eCommand;			
			// base.Decode reads only a payload without a header, so the command comes from the
			// argument and the other header fields keep their defaults.
			base.Decode( sRawData );
		}

		protected CServiceMessage( string sCommand, string sRawData ): this()
		{
			_eCommand = StringToService( sCommand );
			base.Decode( sRawData );
		}
	
		/// <summary>
		/// Command the service should perform
		/// </summary>
		public EMail2Service command
		{
			get{return _eCommand;}
			set {_eCommand = value;}
		}

		/// <summary>
		/// message priority
		/// </summary>
		public int priority
		{
			get{return _iPriority;}
			set{_iPriority = value;}
		}

		public DateTime timeStamp
		{
			get{return _dTimeStamp;}
			set{_dTimeStamp = value;}
		}

		public string lastSentItemGUID
		{
			get{return _sLastSentItemGUID;}
			set{_sLastSentItemGUID = value;}
		}

		public CEncoding data
		{
			// The result is built from the encoded payload string, so it is a separate snapshot
			// without header fields, and edits to it don't reach this message.
			get{return new CEncoding( base.Encode() );}
		}

		public override string Encode()
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.AppendChild( xmlDoc.CreateNode( XmlNodeType.XmlDeclaration, "", "") );
			XmlElement xmlServiceMessage = xmlDoc.CreateElement("sys-msg");
			//add the header
			XmlElement xmlHeader = xmlDoc.CreateElement("header");
			AddHeaderInfo( xmlHeader, xmlDoc );
			xmlServiceMessage.AppendChild( xmlHeader );
			//add the message data
			XmlNode oNode = xmlDoc.ImportNode( _xmlData.DocumentElement, true);
			xmlServiceMessage.AppendChild( oNode );
			xmlDoc.AppendChild( xmlServiceMessage );
			
			return xmlDoc.InnerXml;
		}

		public override void Decode( string sRawMessage )
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml( sRawMessage );
			// Position decides the roles here: the root's first child is taken as the header and
			// its next sibling as the payload, matching the order Encode writes them in.
			XmlNode xmlHeader = xmlDoc.DocumentElement.FirstChild;
			GetHeaderInfo( xmlHeader );
			// RemoveAll clears the current payload's children and attributes before the import, so
			// decoding twice leaves only the second message's data rather than a merge of both.
			_xmlData.DocumentElement.RemoveAll();
			XmlNode xmlMessageData = xmlHeader.NextSibling;
			XmlNode xmlCurrentNode;
			XmlElement xmlData = _xmlData.DocumentElement;
			foreach( XmlNode oNode in xmlMessageData.ChildNodes )
			{
				// Each node belongs to the parsed document, so it has to be imported into _xmlData
				// before it can be appended there.
				xmlCurrentNode = _xmlData.ImportNode( oNode , true);
				xmlData.AppendChild( xmlCurrentNode );
			}
			ValidateMessage();
		}

		protected virtual void AddHeaderInfo( XmlElement xmlHeader, XmlDocument xmlDoc )
		{
			XmlElement oElem;
			XmlText oElemText;
			oElem = xmlDoc.CreateElement("command");
			oElemText = xmlDoc.CreateTextNode( ServiceToString(_eCommand) );
			oElem.AppendChild( oElemText );
			xmlHeader.AppendChild( oElem );
			oElem = xmlDoc.CreateElement("timestamp");
			oElemText = xmlDoc.CreateTextNode( CUtils.ConvertFromDate(_dTimeStamp) );
			oElem.AppendChild( oElemText );
			xmlHeader.AppendChild( oElem );
			oElem = xmlDoc.CreateElement("priority");
			oElemText = xmlDoc.CreateTextNode( _iPriority.ToString() );
			oElem.AppendChild( oElemText );
			xmlHeader.AppendChild( oElem );
			// Only a non-empty id is written, and GetHeaderInfo turns an absent element into null.
			// An empty string set here therefore comes back as null after a round trip.
			if ( _sLastSentItemGUID != null && _sLastSentItemGUID != string.Empty )
			{
				oElem = xmlDoc.CreateElement("lastSentItemID");
				oElemText = xmlDoc.CreateTextNode( _sLastSentItemGUID );
				oElem.AppendChild( oElemText );
				xmlHeader.AppendChild( oElem );				
			}
		}

		protected virtual void GetHeaderInfo( XmlNode oHeader )
		{
			string sCommand = GetValue( oHeader, "command" );
			// An empty or missing command element maps to e2sNull, the same value the constructor
			// defaults to.
			if ( sCommand != null && sCommand != "")
				_eCommand = StringToService( sCommand );
			else
				_eCommand = EMail2Service.e2sNull;
			_iPriority = GetValueAsInt( oHeader, "priority" );
			_dTimeStamp = CUtils.ConvertToDate( GetValue( oHeader, "timestamp" ) );
			if ( GetNode( oHeader, "lastSentItemID") == null )
				_sLastSentItemGUID = null;
			else
				_sLastSentItemGUID = GetValue( oHeader, "lastSentItemID" );
		}

		/// <summary>
		/// Decode calls this last, once header and payload are in place, and derived classes can
		/// override it to check the decoded message. At this level no command leads to any check.
		/// </summary>
		protected virtual void ValidateMessage()
		{
			switch( _eCommand )
			{
				case EMail2Service.e2sSvcActivate:
				{
					break;
				}
				
			}
		}

		public static string ServiceToString( EMail2Service eStatus )
		{
			// A command is written as its enum description text, and StringToService maps that
			// text back, so the two must stay inverse for a header to round-trip.
			return CEnumHelper.GetEnumDescription( eStatus );
		}

		public static EMail2Service StringToService( string sStatusCode )
		{
			return (EMail2Service)CEnumHelper.GetEnumValue( typeof(EMail2Service), sStatusCode );
		}
	}
}

/*
 * Exposes per-message options as typed properties over one CEncoding store. Each getter reads a
 * named string value and converts it with CUtils, and each setter converts the value back and
 * writes it under the same name. The store can start empty, be shared with the caller, or be
 * parsed from raw text, and data returns that same instance.
 */
using galvadex.Client.COMAddin.OL.Legacy.ZendaVo.API.DTO;
using galvadex.Client.COMAddin.OL.Legacy.Utils;

namespace galvadex.Client.COMAddin.OL.Legacy
{
	/// <summary>
	/// MailOptions Object
	/// </summary>
	public class CMailOptions
	{
		private CEncoding _encData;

		public CMailOptions()
		{
			_encData = new CEncoding();
		}

		public CMailOptions( CEncoding oData )
		{
			// The given instance is kept by reference, so setters here also change the caller's
			// object.
			_encData = oData;
		}

		public CMailOptions(string sRawData)
		{
			_encData = new CEncoding( sRawData );
		}
	
		public CEncoding data
		{
			get{return _encData;}
		}

		public bool allowReply
		{
			get{return CUtils.ConvertToBool( _encData.GetValue("allowReply") );}
			set {_encData.SetValue("allowReply", CUtils.ConvertFromBool( value ) );}
		}

		public bool allowForward
		{
			get{return CUtils.ConvertToBool( _encData.GetValue("allowForward") );}
			set {_encData.SetValue("allowForward", CUtils.ConvertFromBool( value ) );}
		}

		public bool allowTracking
		{
			get{return CUtils.ConvertToBool( _encData.GetValue("allowTracking") );}
			set {_encData.SetValue("allowTracking", CUtils.ConvertFromBool( value ) );}
		}

		public bool shareTracking
		{
			get{return CUtils.ConvertToBool( _encData.GetValue("shareTracking") );}
			set {_encData.SetValue("shareTracking", CUtils.ConvertFromBool( value ) );}
		}

		public EForYourEyesOnlyType forYourEyesOnlyType
		{
			get
			{
				string forYourEyesOnlyTypeStr = _encData.GetValue( "forYourEyesOnlyType" );
				if ( string.IsNullOrEmpty( forYourEyesOnlyTypeStr ) )
				{
					// A missing or empty value means disabled; any other text is parsed by
					// CEnumHelper. This property has no setter.
					return EForYourEyesOnlyType.disabled;
				}
				return CEnumHelper.GetEnumValue<EForYourEyesOnlyType>( forYourEyesOnlyTypeStr );
			}
		}

		/// <summary>
		/// These static converters give callers the same string forms that the properties write to
		/// the store.
		/// </summary>
		public static string OptionToString( bool bOption )
		{
			return CUtils.ConvertFromBool( bOption );
		}

		public static string OptionToString( System.DateTime dtOption )
		{
			return CUtils.ConvertFromDate( dtOption );
		}

		public static bool StringToOption(string bOption )
		{
			return CUtils.ConvertToBool( bOption );
		}
	}
}

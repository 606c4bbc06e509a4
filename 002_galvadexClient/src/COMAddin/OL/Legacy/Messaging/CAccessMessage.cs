/*
 * Wraps a CEncoding of key/value text and exposes fixed keys as read-only string properties,
 * reading each value on every access rather than caching it. The constructors either start empty,
 * take an existing encoding or parse raw text, and every later read goes through the same
 * _encData. Values under the int-prefixed keys for body count and participants are still returned
 * as raw strings, and the sent date is the only value converted, through GetValueAsDate.
 */
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using System;

namespace galvadex.Client.COMAddin.OL.Legacy.Messaging {
	public class CAccessMessage {
		//========== PRIVATE MEMBERS ==================
		private CEncoding _encData;
		//========== CONSTRUCTORS ==================
		public CAccessMessage() {
			_encData = new CEncoding();
		}
		//----------------------------------------------------------------------
		public CAccessMessage(CEncoding oData) {
			// Stores the caller's CEncoding reference itself, so later changes made through either
			// reference are seen by this message and by the data property.
			_encData = oData;
		}
		//----------------------------------------------------------------------
		public CAccessMessage(string sRawData) {
			// Parses the raw encoded text once here; every property then reads the parsed values.
			_encData = new CEncoding(sRawData);
		}
		//----------------------------------------------------------------------
		public CEncoding data { get { return _encData; } }
		//----------------------------------------------------------------------
		public string status { get { return _encData.GetValue("str-status"); } }
		//----------------------------------------------------------------------
		public string subject { get { return _encData.GetValue("str-subject"); } }
		//----------------------------------------------------------------------
		public string summary { get { return _encData.GetValue("str-summary"); } }
		//----------------------------------------------------------------------
		public string bodyLen { get { return _encData.GetValue("int-bodycount"); } }
		//----------------------------------------------------------------------
		public string from { get { return _encData.GetValue("str-from"); } }
		//----------------------------------------------------------------------
		public string to { get { return _encData.GetValue("str-to"); } }
		//----------------------------------------------------------------------
		public string cc { get { return _encData.GetValue("str-cc"); } }
		//----------------------------------------------------------------------
		public string bcc { get { return _encData.GetValue("str-bcc"); } }
		//----------------------------------------------------------------------
		public string guid { get { return _encData.GetValue("str-msgGuid"); } }
		//----------------------------------------------------------------------
        public System.DateTime sentOn { get { return _encData.GetValueAsDate("str-date"); } }
		//----------------------------------------------------------------------
		public string format { get { return _encData.GetValue("str-msgFormat"); } }
		//----------------------------------------------------------------------
		public string participants { get { return _encData.GetValue("int-participants"); } }

        //----------------------------------------------------------------------
        public bool Contains(string sKey) {
            // Asks the encoding whether sKey is present; call it before reading a property when an
            // absent key must be told apart.
            return _encData.Exists(sKey);
        }

        //----------------------------------------------------------------------
        public string ParseTemplate(string sTemplateSource) {
            return "";
        }
	}
}

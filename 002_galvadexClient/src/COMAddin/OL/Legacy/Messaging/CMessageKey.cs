/*
 * Holds the values that identify one secure message in a CEncoding: host, pen guid, mail guid,
 * mail id, parent mail id, reference id, sender and an optional retriever id. Keys are built
 * either from parts or from encoded text, and GetE2K turns them back into the text that CMail2Item
 * encrypts into signatures.
 */
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using System;

namespace galvadex.Client.COMAddin.OL.Legacy.Messaging {
	public class CMessageKey {
		private CEncoding _encData;
		// CONSTRUCTOR
		public CMessageKey(string sHost, string sPENGuid, string sMailGuid, int iMailID, int iParentMailID, string sSender) : this(sHost, sPENGuid, sMailGuid, iMailID, iParentMailID, "", sSender) {
		}

		/// <summary>
		/// Sets all seven values in a fresh encoding, storing the pen guid under the serviceGuid
		/// key.
		/// </summary>
		public CMessageKey(string sHost, string sPENGuid, string sMailGUID, int iMailID, int iParentMailID, string sMsgRefId, string sSender) {
			_encData = new CEncoding();
			_encData.SetValue("host", sHost);
			_encData.SetValue("serviceGuid", sPENGuid);
			_encData.SetValue("mailGUID", sMailGUID);
			_encData.SetValue("mailID", iMailID);
			_encData.SetValue("parentMailID", iParentMailID);
			_encData.SetValue("msgRefId", sMsgRefId);
			_encData.SetValue("sender", sSender);
		}

		/// <summary>
		/// Parses encoded key text, such as the part of a decrypted signature after its status
		/// code.
		/// </summary>
		public CMessageKey(string sRawData) {
			_encData = new CEncoding(sRawData);
		}

		public CMessageKey(CEncoding encData) {
			_encData = encData;
		}

		//----------------------------------------------------------------------
		public string hostUrl {
			get {
				return _encData.GetValue("host");
			}
		}
		[Obsolete("This property is being deprecated. Prefer 'penGuid' instead")]
		public string serviceGuid {
			get {
				return this.penGuid;
			}
		}
		public string penGuid {
			get {
				// The serviceId key is read only when serviceGuid holds an empty value.
				string penGuid = _encData.GetValue("serviceGuid");
				if (penGuid.Length == 0) 
                    penGuid = _encData.GetValue("serviceId");
				return penGuid;
			}
		}
		public string mailGUID {
			get {
				return _encData.GetValue("mailGUID");
			}
		}
		public int mailID {
			get {
				return _encData.GetValueAsInt("mailID");
			}
		}
		public int parentMailID {
			get {
				return _encData.GetValueAsInt("parentMailID");
			}
		}
		public string msgRefId {
			get { return _encData.GetValue("msgRefId"); }
			set {
				_encData.SetValue("msgRefId", value);
			}
		}
		public string sender {
			get { return _encData.GetValue("sender"); }
		}

		public string retrieverID {
			get {
				return _encData.GetValue("retrieverID");
			}
			set {
				_encData.SetValue("retrieverID", value);
			}
		}

		public string hashCode {
			// Joins pen guid, parent id and mail id with dots, using the stored id text; for
			// example guid G, parent 0 and id 42 give G.0.42.
			get { return this.penGuid + "." + _encData.GetValue("parentMailID") + "." + _encData.GetValue("mailID"); }
		}
		//----------------------------------------------------------------------
		public bool isValid {
			get {
				// A valid key needs a host, a pen guid, and either a mail id of 0 or more or a
				// non-empty mail guid.
				if (this.hostUrl.Length > 0) {
					if (this.mailID > -1 || this.mailGUID.Length > 0) {
                        if (this.penGuid.Length > 0)
                        {
                            return true;
                        }
					}
				}
				return false;
			}
		}
		//----------------------------------------------------------------------
		public string GetE2K() {
			// UpdateSignature encrypts this text into the new signature.
			return _encData.Encode();
		}
	}
}

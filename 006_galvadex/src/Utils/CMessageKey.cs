using System;

namespace galvadex.Utils
{
    /// <summary>
    /// This class represents an E-Message key. It contains specific information packaged together from PENs and Agents that identify a specific
    /// message across multiple services.
    /// </summary>
    public class CMessageKey
    {
        #region PRIVATE_DATA

        private CEncoding _encData;

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Constructor that takes individual values and creates a combined encoding.
        /// </summary>
        /// <param name="sHost">The host for the PEN/Agent.</param>
        /// <param name="sPENGuid">The Guid of the PEN User Service Account (if none, empty string)</param>
        /// <param name="sMailGuid">The GUID of the message</param>
        /// <param name="iMailID">The ID of the message from the PEN/Agent DB</param>
        /// <param name="iParentMailID">The ID of the parent message from the PEN/Agent DB (0 or -1 for new messages)</param>
        /// <param name="sSender">The email address from which the message was sent</param>
        public CMessageKey(string sHost, string sPENGuid, string sMailGuid, int iMailID, int iParentMailID, string sSender)
            : this(sHost, sPENGuid, sMailGuid, iMailID, iParentMailID, "", sSender)
        {
        }

        public CMessageKey(string sHost, string sPENGuid, string sMailGUID, int iMailID, int iParentMailID, string sMsgRefId, string sSender)
        {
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
        /// Constructor that passes in a String of raw data through CEncoding.
        /// </summary>
        /// <param name="sRawData">A string of raw data encoded.</param>
        public CMessageKey(string sRawData)
        {
            _encData = new CEncoding(sRawData);
        }

        /// <summary>
        /// Constructor that passes in a CEncoding class.
        /// </summary>
        /// <param name="encData">A CEncoding class.</param>
        public CMessageKey(CEncoding encData)
        {
            _encData = encData;
        }
        #endregion

        #region PROPERTIES

        public string hostUrl
        {
            get { return _encData.GetValue("host"); }
        }

        [Obsolete("This property is being deprecated. Prefer 'penGuid' instead")]
        public string serviceGuid
        {
            get { return penGuid; }
        }

        public string penGuid
        {
            get
            {
                string sServiceID = _encData.GetValue("serviceGuid");
                // Falls back to the "serviceId" key when "serviceGuid" is empty. This relies on
                // GetValue returning empty rather than null for missing keys.
                if (sServiceID.Length == 0)
                    sServiceID = _encData.GetValue("serviceId");
                return sServiceID;
            }
        }

        public string mailGUID
        {
            get { return _encData.GetValue("mailGUID"); }
        }

        public int mailID
        {
            get { return _encData.GetValueAsInt("mailID"); }
        }

        public int parentMailID
        {
            get { return _encData.GetValueAsInt("parentMailID"); }
        }

        public string msgRefId
        {
            get { return _encData.GetValue("msgRefId"); }
            set { _encData.SetValue("msgRefId", value); }
        }

        public string sender
        {
            get { return _encData.GetValue("sender"); }
        }

        /// <summary>
        /// Retrieves message Retriever ID which contains information on Rfid and RequestId
        /// </summary>
        public string retrieverID
        {
            get { return _encData.GetValue("retrieverID"); }
            set { _encData.SetValue("retrieverID", value); }
        }

        /// <summary>
        /// This is a unique-per-inbox message key.
        /// </summary>
        public string hashCode
        {
            // Combines the pen guid, parent id and mail id, separated by dots, for example
            // "g.0.42". It uses the raw stored strings, not the parsed ints.
            get { return penGuid + "." + _encData.GetValue("parentMailID") + "." + _encData.GetValue("mailID"); }
        }

        public bool isValid
        {
            get
            {
                // Valid means there is a host and a pen guid, plus either a non-negative mail id
                // or a mail guid.
                return (hostUrl.Length > 0 && (mailID > -1 || mailGUID.Length > 0) && penGuid.Length > 0);
            }
        }
        #endregion

        #region METHODS

        public string GetE2K()
        {
            return _encData.Encode();
        }
        #endregion
    }
}

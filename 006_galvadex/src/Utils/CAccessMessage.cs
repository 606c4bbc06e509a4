using System;

namespace galvadex.Utils
{
    /// <summary>
    /// This class represents the Http access message structure.
    /// </summary>
    public class CAccessMessage
    {
        #region PRIVATE_DATA

        private CEncoding _encData;
        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// Initializes a new instance of CAccessMessage with empty data.
        /// </summary>
        public CAccessMessage()
        {
            _encData = new CEncoding();
        }

        /// <summary>
        /// Initializes a new instance of CAccessMessage with values from the provided CEncoding.
        /// </summary>
        ///<param name="oData">The encoding class that will be in internal use.</param>
        public CAccessMessage(CEncoding oData)
        {
            _encData = oData;
        }

        /// <summary>
        /// Initializes a new instance of CAccessMessage with values from the provided CEncoding input.
        /// </summary>
        ///<param name="sRawData">The raw data from which the CEncoding class will be in internal use.</param>
        public CAccessMessage(string sRawData)
        {
            _encData = new CEncoding(sRawData);
        }
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets the internal CEncoding class in its current state for use by internal methods.
        /// </summary>
        public CEncoding data
        {
            get { return _encData; }
        }

        public string status
        {
            get { return _encData.GetValue("str-status"); }
        }

        public string subject
        {
            get { return _encData.GetValue("str-subject"); }
        }

        public string summary
        {
            get { return _encData.GetValue("str-summary"); }
        }

        public string bodyLen
        {
            get { return _encData.GetValue("int-bodycount"); }
        }

        public string from
        {
            get { return _encData.GetValue("str-from"); }
        }

        public string to
        {
            get { return _encData.GetValue("str-to"); }
        }

        public string cc
        {
            get { return _encData.GetValue("str-cc"); }
        }

        public string bcc
        {
            get { return _encData.GetValue("str-bcc"); }
        }

        public string guid
        {
            get { return _encData.GetValue("str-msgGuid"); }
        }

        public DateTime sentOn
        {
            // The date comes from the "str-date" entry, parsed by CEncoding.
            get { return _encData.GetValueAsDate("str-date"); }
        }

        /// <summary>
        /// Return a string representing the MIME type of the message.
        /// </summary>
        public string format
        {
            get { return _encData.GetValue("str-msgFormat"); }
        }

        /// <summary>
        /// This is returned as the raw string even though the key is int-typed.
        /// </summary>
        public string participants
        {
            get { return _encData.GetValue("int-participants"); }
        }

        public bool Contains(string sKey)
        {
            return _encData.Exists(sKey);
        }

        /// <summary>
        /// Template parsing entry point; currently returns an empty string.
        /// </summary>
        /// <param name="sTemplateSource">A string containing a template file (html, txt).</param>
        /// <returns>An empty string.</returns>
        public string ParseTemplate(string sTemplateSource)
        {
            return "";
        }
        #endregion

        #region METHODS
        #endregion
    }
}

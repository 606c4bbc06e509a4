using System;

namespace galvadex.Utils
{
    /// <summary>
    /// This class represents ALL of the options that can be selected or can be included along with
    /// an E-Message. Keys will be set by client-side (or replying/forwarding client-side objects).
    /// </summary>
    public class CMailOptions
    {
        #region PRIVATE_DATA

        private CEncoding _encData;
        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// Initializes a new instance of CMailOptions with no default values. The default values will therefore
        /// come from the application settings file, or the server-side settings.
        /// </summary>
        public CMailOptions()
        {
            _encData = new CEncoding();
        }

        /// <summary>
        /// Initializes a new instance of CMailOptions with default values from the provided CEncoding.
        /// </summary>
        ///<param name="oData">The encoding class that will be in internal use.</param>
        public CMailOptions(CEncoding oData)
        {
            _encData = oData;
        }

        /// <summary>
        /// Initializes a new instance of CMailOptions with default values from the provided CEncoding input.
        /// </summary>
        ///<param name="sRawData">The raw data from which the CEncoding class will be in internal use.</param>
        public CMailOptions(string sRawData)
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

        /// <summary>
        /// Dictates whether or not the E-Message should include reply to.
        /// </summary>
        public bool allowReply
        {
            // Reads use the bare key while writes use the "bool-" prefixed key. This works only if
            // CEncoding treats the prefix as a type tag on the same entry.
            get { return CUtils.ConvertToBool(_encData.GetValue("allowReply")); }
            set { _encData.SetValue("bool-allowReply", CUtils.ConvertFromBool(value)); }
        }

        /// <summary>
        /// Dictates whether or not the E-Message should include forward.
        /// </summary>
        public bool allowForward
        {
            get { return CUtils.ConvertToBool(_encData.GetValue("allowForward")); }
            set { _encData.SetValue("bool-allowForward", CUtils.ConvertFromBool(value)); }
        }

        /// <summary>
        /// Dictates whether or not the E-Message should include tracking.
        /// </summary>
        public bool allowTracking
        {
            get { return CUtils.ConvertToBool(_encData.GetValue("allowTracking")); }
            set { _encData.SetValue("bool-allowTracking", CUtils.ConvertFromBool(value)); }
        }

        /// <summary>
        /// Dictates whether or not the sender is sharing their tracking information with this E-Message.
        /// </summary>
        public bool shareTracking
        {
            get { return CUtils.ConvertToBool(_encData.GetValue("shareTracking")); }
            set { _encData.SetValue("bool-shareTracking", CUtils.ConvertFromBool(value)); }
        }

        /// <summary>
        /// Gets the E-Message "for your eyes only" mode.
        /// </summary>
        public EForYourEyesOnlyType forYourEyesOnlyType
        {
            get
            {
                string sFYEOType = _encData.GetValue("forYourEyesOnlyType");
                // A missing or empty value reads as disabled instead of failing to parse.
                if (string.IsNullOrEmpty(sFYEOType))
                    return EForYourEyesOnlyType.disabled;

                return CEnumHelper.GetEnumValue<EForYourEyesOnlyType>(sFYEOType);
            }
        }
        #endregion

        #region METHODS
        #endregion

        #region HELPERS

        /// <summary>
        /// Provides a standard string option
        /// </summary>
        public static string OptionToString(bool bOption)
        {
            return CUtils.ConvertFromBool(bOption);
        }

        /// <summary>
        /// Converts the input date to a standard and usable string format for server communications.
        /// </summary>
        public static string OptionToString(DateTime dtOption)
        {
            return CUtils.ConvertFromDate(dtOption);
        }

        /// <summary>
        /// Converts a string option into a boolean.
        /// </summary>
        public static bool StringToOption(string sOption)
        {
            return CUtils.ConvertToBool(sOption);
        }
        #endregion
    }
}

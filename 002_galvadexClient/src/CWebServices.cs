/*
 * Holds process-wide connectivity and last-error state shared by CWebServices and its subclasses.
 * Every static property reads and writes under a lock on the CWebServices type object. Derived
 * classes set values through the protected setters, while any caller can read them.
 */
namespace galvadex.Client
{
    public class CWebServices
    {
        /// <summary>
        /// Starts as true, so connectivity is assumed until a derived class reports otherwise.
        /// </summary>
        private static bool _bIsInternetAvailable = true;
        private static int _iLastErrCode = 0;
        private static string _sLastErrDesc = null;

        public static bool isInternetAvailable
        {
            get 
            {
                lock (typeof(CWebServices))
                {
                    return _bIsInternetAvailable; 
                }
            }

            protected set
            {
                lock (typeof(CWebServices))
                {
                    _bIsInternetAvailable = value;
                }
            }
        }

        public static int lastErrCode
        {
            get
            {
                lock (typeof(CWebServices))
                {
                    return _iLastErrCode;
                }
            }

            protected set
            {
                lock (typeof(CWebServices))
                {
                    _iLastErrCode = value;
                }
            }
        }

        /// <summary>
        /// The code and description are written as two separately locked steps, so a concurrent
        /// reader may briefly see code 0 beside the old description; afterwards the description is
        /// "" rather than its initial null.
        /// </summary>
        public static void ClearError()
        {
            lastErrCode = 0;
            lastErrDesc = "";
        }

        public static string lastErrDesc
        {
            get
            {
                lock (typeof(CWebServices))
                {
                    return _sLastErrDesc;
                }
            }

            protected set
            {
                lock (typeof(CWebServices))
                {
                    _sLastErrDesc = value;
                }
            }
        }
    }
}

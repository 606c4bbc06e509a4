using System;

namespace galvadex.Utils
{
    /// <summary>
    /// This class represents a specific Package Transaction, and is used as a convenience
    /// when passing the data over the HTTP boundary.
    /// </summary>
    public class CPackageTransaction
    {
        #region PRIVATE_DATA

        private int _iId;
        private string _sStatus;
        private int _iPenId;
        private int _iUserServiceId;
        private int _iPackageId;
        private DateTime _dLastPayment;
        private DateTime _dSubscribedOn;
        #endregion

        #region CONSTRUCTORS

        public CPackageTransaction(int id, string status, int penId, int userServiceId, int packageId, DateTime lastPayment, DateTime subscribedOn)
        {
            _iId = id;
            _sStatus = status;
            _iPenId = penId;
            _iUserServiceId = userServiceId;
            _iPackageId = packageId;
            _dLastPayment = lastPayment;
            _dSubscribedOn = subscribedOn;
        }
        #endregion

        #region PROPERTIES

        public int id
        {
            get { return _iId; }
        }

        public string status
        {
            get { return _sStatus; }
        }

        public int penId
        {
            get { return _iPenId; }
        }

        public int userServiceId
        {
            get { return _iUserServiceId; }
        }

        public int packageId
        {
            get { return _iPackageId; }
        }

        public DateTime lastPayment
        {
            get { return _dLastPayment; }
        }

        public DateTime subscribedOn
        {
            get { return _dSubscribedOn; }
        }
        #endregion

        #region METHODS
        #endregion

        #region STATIC METHODS


        /// <summary>
        /// Gets the enumerated txnType for the specified string value. Returns txnType.unknown if the value cannot be parsed.
        /// </summary>
        public static txnType GetTxnType(string sTxnType)
        {
            try
            {
                // Enum.Parse is case-sensitive here and also accepts numeric strings. Null, empty
                // or unknown names fall back to unknown.
                return (txnType)Enum.Parse(typeof(txnType), sTxnType);
            }
            catch (Exception)
            {
                return txnType.unknown;
            }
        }

        /// <summary>
        /// Gets the string representation of the specified txnType.
        /// </summary>
        public static string GetTxnTypeString(txnType eTxnType)
        {
            return eTxnType.ToString();
        }


        public static paymentStatus GetPaymentStatus(string sPaymentStatus)
        {
            try
            {
                // The same parse rules as GetTxnType apply, so any parse failure gives
                // paymentStatus.unknown.
                return (paymentStatus)Enum.Parse(typeof(paymentStatus), sPaymentStatus);
            }
            catch (Exception)
            {
                return paymentStatus.unknown;
            }
        }

        public static string GetPaymentStatusString(paymentStatus ePaymentStatus)
        {
            return ePaymentStatus.ToString();
        }


        /// <summary>
        /// Gets the enumerated ptStatus for the specified string value. Returns ptStatus.unknown if the value cannot be parsed.
        /// </summary>
        public static ptStatus GetPTStatus(string sPTStatus)
        {
            try
            {
                // The same parse rules apply, and anything that cannot be parsed becomes
                // ptStatus.unknown.
                return (ptStatus)Enum.Parse(typeof(ptStatus), sPTStatus);
            }
            catch (Exception)
            {
                return ptStatus.unknown;
            }
        }

        /// <summary>
        /// Gets the string representation of the specified ptStatus value.
        /// </summary>
        public static string GetPTStatusString(ptStatus ePTStatus)
        {
            return ePTStatus.ToString();
        }
        #endregion
    }
}

/*
 * Pairs a recipient type string with a CMember and exposes that member's email, short name and
 * full name as pass-through properties, so reads and writes go to the member object rather than to
 * separate fields.
 */
namespace galvadex.Client
{
    public class CRecipientInfo
    {
        protected string _sType;
        protected CMember _memberInfo;

        #region Constructors...
        /// <summary>
        /// Starts with an empty CMember and an empty type string, so the name properties work at
        /// once.
        /// </summary>
        public CRecipientInfo()
        {
            _memberInfo = new CMember();
            _sType = "";
        }

        /// <summary>
        /// Stores the given member as is; if it is null, the email and name properties throw
        /// NullReferenceException when used.
        /// </summary>
        public CRecipientInfo(string sType, CMember memberInfo)
        {
            _memberInfo = memberInfo;
            _sType = sType;
        }

        /// <summary>
        /// Builds a new CMember from the email, then sets its short name; fullName is not set here.
        /// </summary>
        public CRecipientInfo(string sEmail, string sShortName, string sType)
        {
            _memberInfo = new CMember(sEmail);
            _memberInfo.shortName = sShortName;
            _sType = sType;
        }
        #endregion

        public string email
        {
            get { return _memberInfo.email; }
            set { _memberInfo.email = value; }
        }

        public string shortName
        {
            get { return _memberInfo.shortName; }
            set { _memberInfo.shortName = value; }
        }

        public string fullName
        {
            get { return _memberInfo.fullName; }
            set { _memberInfo.fullName = value; }
        }

        public CMember memberInfo
        {
            get { return _memberInfo; }
            set { _memberInfo = value; }
        }

        public string type
        {
            get { return _sType; }
            set { _sType = value; }
        }
    }
}

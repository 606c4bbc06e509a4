/*
 * Holds a member's identity fields as public fields and converts member status values to and from
 * three-letter codes.
 */
using System;

namespace galvadex.Utils
{
    /// <summary>
    /// This class represents a Member, as the Sender, or the Recipients on an E-Message
    /// </summary>
    public class CMember
    {
        public string guid;
        public string emailAddress;
        public string firstName;
        public string lastName;
        public string fullName;
        public string shortName;
        public string state;
        public Boolean isPremium;
        public Boolean isMaster;

        /// <summary>
        /// Initializes every text field to an empty string instead of null, and both flags to
        /// false.
        /// </summary>
        public CMember()
        {
            guid = "";
            emailAddress = "";
            firstName = "";
            lastName = "";
            fullName = "";
            shortName = "";
            state = "";
            isPremium = false;
            isMaster = false;
        }

        public CMember(string mGuid, string mEmail, string mFirstName, string mLastName, string mFullName, string mShortName, string mState, Boolean bIsPremium, Boolean bIsMaster)
        {
            guid = mGuid;
            emailAddress = mEmail;
            firstName = mFirstName;
            lastName = mLastName;
            fullName = mFullName;
            shortName = mShortName;
            state = mState;
            isPremium = bIsPremium;
            isMaster = bIsMaster;
        }

        #region STATIC_METHODS

        /// <summary>
        /// Active, indirect and blocked map to codes that StringToMemberStatus reads back; any
        /// other value, such as e2msUnknown, gives an empty string.
        /// </summary>
        public static string MemberStatusToString(EMail2MemberStatus eMemberStatus)
        {
            switch (eMemberStatus)
            {
                case EMail2MemberStatus.e2msActive:
                    return "MSA";

                case EMail2MemberStatus.e2msIndirect:
                    return "MSI";

                case EMail2MemberStatus.e2msBlocked:
                    return "MSB";
            }

            return string.Empty;
        }

        /// <summary>
        /// Uppercases and trims first, so "msa " reads as active; an empty or unmatched code gives
        /// e2msUnknown, which matches the empty string written for it.
        /// </summary>
        public static EMail2MemberStatus StringToMemberStatus(string sMemberStatusCode)
        {
            sMemberStatusCode = sMemberStatusCode.ToUpper().Trim();
            if (sMemberStatusCode == "MSA")
                return EMail2MemberStatus.e2msActive;
            if (sMemberStatusCode == "MSI")
                return EMail2MemberStatus.e2msIndirect;
            if (sMemberStatusCode == "MSB")
                return EMail2MemberStatus.e2msBlocked;

            return EMail2MemberStatus.e2msUnknown;
        }
        #endregion
    }
}

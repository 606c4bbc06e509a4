/*
 * Holds one mail account's identifiers, name, address, type and status, and tells whether the
 * address has an Exchange-style "/cn=" path form.
 */
using System;

namespace galvadex.Client.COMAddin.OL.Legacy {
    class CMailClientAccount {
        public CMailClientAccount() {
            name = email = "";
            accId = userId = "";
            accType = EOlAccountType.Unknown;
            accStatus = EOlAccountStatus.Unknown;
        }

        /// <summary>
        /// accStatus is not set here, so it keeps the enum's default value.
        /// </summary>
        public CMailClientAccount(string sUserId, string sAccId, string sName, string sEmail, EOlAccountType eType) {
            userId = sUserId;
            accId = sAccId;
            name = sName;
            email = sEmail;
            accType = eType;
        }

        public string accId { get; set; }
        public string userId { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public EOlAccountType accType { get; set; }
        public EOlAccountStatus accStatus { get; set; }
        /// <summary>
        /// Recomputed from email on every read.
        /// </summary>
        public bool isExFmt { get { return IsExchangeFmt(email); } }

        public static bool IsExchangeFmt(string sEmail) {
            if (string.IsNullOrEmpty(sEmail))
                return false;

            // Case-insensitive, and "/cn=" must occur after index 0, so "/o=org/cn=bob" gives true
            // but "/cn=bob" alone gives false.
            return sEmail.ToLower().LastIndexOf("/cn=") > 0;
        }
    }
}

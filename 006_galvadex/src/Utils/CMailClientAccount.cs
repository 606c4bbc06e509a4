/*
 * Describes one mail client account by user id, account id, sender name and address, type and
 * status, and tests whether the address matches the format IsExchangeFmt recognises.
 */
using System;

namespace galvadex.Utils
{
    public class CMailClientAccount
    {
        public CMailClientAccount()
        {
            // Starts with empty strings and Unknown enums, so a default-built account holds no
            // null strings.
            name = email = accId = userId = "";
            accType = EOlAccountType.Unknown;
            accStatus = EOlAccountStatus.Unknown;
        }

        /// <summary>
        /// This constructor does not set accStatus, so it keeps the default value of its enum type.
        /// </summary>
        public CMailClientAccount(string sUserId, string sAccId, string sName, string sEmail, EOlAccountType eType)
        {
            userId = sUserId;
            accId = sAccId;
            name = sName;
            email = sEmail;
            accType = eType;
        }

        /// <summary>
        /// 帐户ID
        /// </summary>
        public string accId { get; set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// 发件人
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 发件人的email地址
        /// </summary>
        public string email { get; set; }
        /// <summary>
        /// 帐户类型
        /// </summary>
        public EOlAccountType accType { get; set; }
        /// <summary>
        /// 帐户状态
        /// </summary>
        public EOlAccountStatus accStatus { get; set; }

        /// <summary>
        /// 是否是Exchange的Email格式
        /// </summary>
        public bool isExFmt
        {
            get
            {
                return IsExchangeFmt(email);
            }
        }


        /// <summary>
        /// 判断email地址是否为Exchange格式
        /// </summary>
        public static bool IsExchangeFmt(string sEmail)
        {
            if (string.IsNullOrEmpty(sEmail))
                return false;
            // The test ignores case and requires "/cn=" after position 0. "/o=org/cn=user" is
            // true, while "/cn=user", plain addresses, null and empty strings are false.
            return sEmail.ToLower().LastIndexOf("/cn=") > 0;
        }
    }

}

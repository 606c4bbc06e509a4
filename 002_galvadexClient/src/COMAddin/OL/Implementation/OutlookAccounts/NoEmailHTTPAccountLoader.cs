/*
 * Builds an email address for an HTTP account from the binary "Identity Eid" value of the profile
 * key. The bytes are decoded as UTF-8, and NULs and characters outside 0x20–0x7F are stripped. The
 * text is then matched against "smtp", a local part, "@", one of two domain names and "com", and
 * the address is rebuilt from the captured parts.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;

using galvadex.Client.COMAddin.OL.Legacy;

namespace galvadex.Client.COMAddin.OL.Implementation.OutlookAccounts
{
    public class NoEmailHTTPAccountLoader : IRegistryAccountLoader
    {
        #region find the user name and determine / construct the email address

        public string UserId { get; private set; }

        /// <summary>
        /// Group 1 captures everything between "smtp" and the first "@", and group 2 the domain
        /// name; case is ignored, so captured text keeps its original case.
        /// </summary>
        private static Regex regEx = new Regex("smtp([^@]+)@(hotmail|live).com", RegexOptions.IgnoreCase);

        public EOlAccountType AccountType
        {
            get { return EOlAccountType.HTTP; }
        }

        public EOlAccountSubType SubType
        {
            get { return EOlAccountSubType.NONE; }
        }

        /// <summary>
        /// Returns false, leaving UserId unchanged, when the value is missing or nothing matches.
        /// Example: "xxSMTPjoe@" + domain + ".com" gives "joe@" + domain + ".com".
        /// </summary>
        public bool Find(RegistryKey profileAccountKey)
        {
            string s = "";
            byte[] bytes = (byte[])profileAccountKey.GetValue("Identity Eid", null);
            if (bytes != null)
            {
                s = Encoding.UTF8.GetString(bytes).Replace("\0", string.Empty);
                s = System.Text.RegularExpressions.Regex.Replace(s, @"[^\u0020-\u007F]", "");//clean off the extended non-printable chars!!!

                Match m = regEx.Match(s);
                if (m != null && m.Success)
                {
                    UserId = string.Format("{0}@{1}.com", m.Groups[1].ToString(), m.Groups[2].ToString());
                    return true;
                }
            }
            return false;
        }

        #endregion find the user name and determine / construct the email address
    }
}

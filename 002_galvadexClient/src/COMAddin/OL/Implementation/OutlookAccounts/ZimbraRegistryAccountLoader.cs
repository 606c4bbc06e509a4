using System;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;

using galvadex.Client.COMAddin.OL.Legacy;

namespace galvadex.Client.COMAddin.OL.Implementation.OutlookAccounts
{
    public class ZimbraRegistryAccountLoader : IRegistryAccountLoader
    {

        public EOlAccountType AccountType
        {
            get { return EOlAccountType.EX; }
        }

        public EOlAccountSubType SubType
        {
            get { return EOlAccountSubType.ZIMBRA; }
        }

        public bool Find(RegistryKey profileAccountKey)
        {
            string s = "";
            // Throws InvalidCastException if the value exists but is not binary; a missing value
            // gives null and returns false.
            byte[] bytes = (byte[])profileAccountKey.GetValue("Identity Eid", null);
            if (bytes != null)
            {
                // Nulls are stripped before the regex, so UTF-16 data read as UTF-8 still leaves
                // its ASCII letters.
                s = Encoding.UTF8.GetString(bytes).Replace("\0", string.Empty);
                s = System.Text.RegularExpressions.Regex.Replace(s, @"[^\u0020-\u007F]", "");//clean off the extended non-printable chars!!!

                //now we need to search the string for "smtp", after that should be the email => convert string and return
                int iSmtpIndex = s.ToLower().LastIndexOf("smtp");
                // Index 0 is rejected, so "smtp" at the very start of the cleaned string never
                // counts as a match.
                if (iSmtpIndex > 0)
                {
                    // Everything after the last "smtp" is taken as the address; no further
                    // validation, so trailing text stays in UserId.
                    s = s.Substring(iSmtpIndex + 4);//shift behind the smtp
                    if (!string.IsNullOrEmpty(s))
                    {
                        UserId = s;
                        return true;
                    }
                }
            }
            return false;
        }

        public String UserId { get; private set; }
    }
}

/*
 * Reads the user id of a GSYNC account from the registry. It scans the subkeys of the given
 * profile account key and takes the first one holding a non-empty binary value named 001f6800. The
 * bytes are decoded as UTF-16, then NULs and every character outside 0x20–0x7F are removed, and
 * the result goes into UserId.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;

using galvadex.Client.COMAddin.OL.Legacy;

namespace galvadex.Client.COMAddin.OL.Implementation.OutlookAccounts
{
    public class GsyncAccountLoader : IRegistryAccountLoader
    {
        #region find the user name and determine / construct the email address

        public String UserId { get; private set; }

        public EOlAccountType AccountType
        {
            get { return EOlAccountType.GSYNC; }
        }

        public EOlAccountSubType SubType
        {
            get { return EOlAccountSubType.NONE; }
        }

        /// <summary>
        /// Returns true on the first match, in GetSubKeyNames order; subkeys with empty names are
        /// skipped, and a false result leaves UserId unchanged.
        /// </summary>
        public bool Find(RegistryKey profileAccountKey)
        {
            foreach (String s in profileAccountKey.GetSubKeyNames())
            {
                if (!string.IsNullOrEmpty(s))
                {
                    using (RegistryKey x = profileAccountKey.OpenSubKey(s))
                    {
                        byte[] data = (byte[])x.GetValue("001f6800", null);
                        if (data != null && data.Length > 0)
                        {
                            // Example: bytes 61 00 62 00 00 00 decode to "ab\0", which becomes
                            // "ab".
                            string testString = Encoding.Unicode.GetString(data).Replace("\0", string.Empty);
                            testString = System.Text.RegularExpressions.Regex.Replace(testString, @"[^\u0020-\u007F]", "");//clean off the extended non-printable chars!!!

                            UserId = testString;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        #endregion
    }
}

using System;
using System.Text;
using Microsoft.Win32;

using galvadex.Client.COMAddin.OL.Legacy;

namespace galvadex.Client.COMAddin.OL.Implementation.OutlookAccounts
{
    /// <summary>
    /// Finds the type and user of one Outlook profile account key: the special loaders first
    /// (Zimbra, Google sync when allowed, HTTP accounts without an e-mail value), then the standard
    /// POP3/IMAP/HTTP user values, then Exchange (a "Service UID" without a mail user).
    /// Null when the type cannot be told.
    /// </summary>
    public static class RegistryAccountLoader
    {
        public static IRegistryAccountLoader Load(RegistryKey profileAccountKey, int hostMajorVersion, bool allowGSync)
        {
            var loaders = allowGSync
                ? new IRegistryAccountLoader[] { new ZimbraRegistryAccountLoader(), new GsyncAccountLoader(), new NoEmailHTTPAccountLoader(), new StandardAccountLoader() }
                : new IRegistryAccountLoader[] { new ZimbraRegistryAccountLoader(), new NoEmailHTTPAccountLoader(), new StandardAccountLoader() };
            foreach (var loader in loaders)
            {
                if (loader.Find(profileAccountKey))
                    return loader;
            }
            return null;
        }

        private class StandardAccountLoader : IRegistryAccountLoader
        {
            public EOlAccountType AccountType { get; private set; }
            public EOlAccountSubType SubType { get { return EOlAccountSubType.NONE; } }
            public string UserId { get; private set; }

            public bool Find(RegistryKey profileAccountKey)
            {
                if (Read(profileAccountKey, "POP3 User", EOlAccountType.POP) || Read(profileAccountKey, "IMAP User", EOlAccountType.IMAP) ||
                    Read(profileAccountKey, "HTTP User", EOlAccountType.HTTP))
                    return true;
                if (profileAccountKey.GetValue("Service UID", null) != null)
                {
                    AccountType = EOlAccountType.EX;
                    UserId = AsString(profileAccountKey.GetValue("Email", null));
                    return true;
                }
                return false;
            }

            private bool Read(RegistryKey key, string valueName, EOlAccountType type)
            {
                var user = AsString(key.GetValue(valueName, null));
                if (string.IsNullOrEmpty(user)) return false;
                // The user value holds the log-on name; the account's "Email" value is the address when present.
                var email = AsString(key.GetValue("Email", null));
                AccountType = type;
                UserId = string.IsNullOrEmpty(email) ? user : email;
                return true;
            }

            private static string AsString(object value)
            {
                if (value is byte[] bytes)
                    return Encoding.Unicode.GetString(bytes).Replace("\0", string.Empty);
                return value as string ?? string.Empty;
            }
        }
    }
}

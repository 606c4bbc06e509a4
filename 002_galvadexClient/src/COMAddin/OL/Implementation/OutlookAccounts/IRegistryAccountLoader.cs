/*
 * Contract for probing an Outlook profile account registry key: Find takes the key and returns a
 * bool, and the properties give the account type, subtype and user ID.
 */
using Microsoft.Win32;
using galvadex.Client.COMAddin.OL.Legacy;

namespace galvadex.Client.COMAddin.OL.Implementation.OutlookAccounts
{
    public interface IRegistryAccountLoader
    {
        EOlAccountType AccountType { get; }
        EOlAccountSubType SubType { get; }

        bool Find(RegistryKey profileAccountKey);
        string UserId { get; }
    }
}

/*
 * Builds an in-memory list of the mail accounts configured in an Outlook profile by walking the
 * current user's registry, and wraps each one in a COlAccount that carries a status and can
 * produce hashes over its identifying fields. Load picks a registry root from the host major
 * version and finds the profile, falling back to the default profile when none is given. It reads
 * a binary value listing account subkey names and turns each readable subkey into a COlAccount
 * keyed by its lowercased account name. Addresses that are not plain SMTP are looked up in
 * MapiHelper's cache or resolved, and successful conversions are written back to that cache. All
 * progress goes into one trace string that is logged at the end, including after a failure.
 */
using galvadex.Client.COMAddin.OL;
using galvadex.Client.COMAddin.OL.Implementation.AddressResolution;
using galvadex.Client.COMAddin.OL.Implementation.OutlookAccounts;
using galvadex.Client.COMAddin.OL.Legacy;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace galvadex.Client
{
    /// <summary>
    /// Account entry used by Accounts; adds an authorization flag, a source address and a sub type
    /// to the base account, plus hash helpers whose input strings lowercase userId, accId and name.
    /// </summary>
    internal class COlAccount : COMAddin.OL.Legacy.CMailClientAccount
    {
        public bool authorized { get; set; }

        /// <summary>
        /// The address the account was created with; the full constructor copies sEmail here, so it
        /// starts equal to email, and GetHash includes both.
        /// </summary>
        public string srcEmail { get; set; }
        /// <summary>
        /// Filled by Accounts.Load from the registry loader result; left at the enum default when
        /// the loader returns nothing.
        /// </summary>
        public EOlAccountSubType subType { get; set; }

        /// <summary>
        /// Leaves base fields to the base constructor and starts unauthorized with an empty source
        /// address.
        /// </summary>
        public COlAccount() 
            : base()
        {
            this.authorized = false;
            this.srcEmail = "";
        }

        /// <summary>
        /// Starts every account as AutoConfirmed; the six-argument overload chains here and then
        /// replaces that status with its own.
        /// </summary>
        public COlAccount(string sUserId, string sAccId, string sName, string sEmail, COMAddin.OL.Legacy.EOlAccountType eType)
            : base(sUserId, sAccId, sName, sEmail, eType)
        {
            this.accStatus = COMAddin.OL.Legacy.EOlAccountStatus.AutoConfirmed;
            this.authorized = false;
            this.srcEmail = sEmail;
        }

        public COlAccount(string sUserId, string sAccId, string sName, string sEmail, COMAddin.OL.Legacy.EOlAccountType eType, COMAddin.OL.Legacy.EOlAccountStatus eStatus)
            : this(sUserId, sAccId, sName, sEmail, eType)
        {
            this.accStatus = eStatus;
        }

        /// <summary>
        /// Hashes a dash-joined string of seven parts: lowercased userId, accId and name, a fixed
        /// literal, the account type name, srcEmail and email, with seed passed as the second
        /// argument. Changing any of these fields, or the case of either address, changes the
        /// result; userId 'A', accId 'B', name 'C' gives the prefix 'a-b-c-'.
        /// </summary>
        public string GetHash(string seed)
        {
            return COMAddin.OL.Legacy.Security.CCryptoEngine.GeneratePasswordHash(
                string.Format("{0}-{1}-{2}-{3}-{4}-{5}-{6}",
                this.userId.ToLower(),
                this.accId.ToLower(),
                this.name.ToLower(),
                "HASH_SALT_PLACEHOLDER",
                this.accType.ToString(),
                this.srcEmail,
                this.email), seed);
        }

        /// <summary>
        /// Builds the input shared by GetPendingAccountHash and ValidatePendingAccountHash from
        /// userId, accId, name and accType with fixed literals; both addresses are left out, so the
        /// pending hash stays the same when the email changes. Both methods must use this one
        /// source or validation fails.
        /// </summary>
        private string GeneratePendingAccountHashSource()
        {
            return string.Format("{0}-{1}-{2}-{3}-{4}-{5}", 
                this.userId.ToLower(),
                this.accId.ToLower(),
                this.name.ToLower(),
                "xxx",
                this.accType,
                "yyy");
        }

        /// <summary>
        /// Hashes the shared source with the supplied code; ValidatePendingAccountHash accepts the
        /// result only with the same code and unchanged identifying fields.
        /// </summary>
        public string GetPendingAccountHash(string sCode)
        {
            return COMAddin.OL.Legacy.Security.CCryptoEngine.GeneratePasswordHash(
                GeneratePendingAccountHashSource(),
                sCode);
        }

        /// <summary>
        /// Recomputes the same source and lets VerifyHash compare it, together with sCode, against
        /// a hash produced earlier.
        /// </summary>
        public bool ValidatePendingAccountHash(string sHash, string sCode)
        {
            return COMAddin.OL.Legacy.Security.CCryptoEngine.VerifyHash(
                GeneratePendingAccountHashSource(),
                sCode,
                sHash);
        }

        /// <summary>
        /// Derived from accStatus and excluded from JSON: true for Authorized and AutoConfirmed,
        /// the same two statuses Accounts.availableAccountsCount adds up.
        /// </summary>
        [JsonIgnore]
        public bool isEnabled
        {
            get { return (this.accStatus == COMAddin.OL.Legacy.EOlAccountStatus.Authorized || this.accStatus == COMAddin.OL.Legacy.EOlAccountStatus.AutoConfirmed); }
        }

        /// <summary>
        /// Excluded from JSON; true for Pending and PendingExchange, the statuses Load assigns when
        /// an account's type or SMTP address cannot be determined.
        /// </summary>
        [JsonIgnore]
        public bool isPending
        {
            get { return (this.accStatus == EOlAccountStatus.Pending || this.accStatus == COMAddin.OL.Legacy.EOlAccountStatus.PendingExchange); }
        }

        /// <summary>
        /// Copies the seven base and status fields from olAcc; srcEmail, subType and
        /// ResolutionResult keep their current values. A null argument throws
        /// NullReferenceException.
        /// </summary>
        internal void CopyFrom(COlAccount olAcc)
        {
            this.accId = olAcc.accId;
            this.accStatus = olAcc.accStatus;
            this.accType = olAcc.accType;
            this.authorized = olAcc.authorized;
            this.email = olAcc.email;
            this.name = olAcc.name;
            this.userId = olAcc.userId;
        }

        /// <summary>
        /// Excluded from JSON serialization, so it is not persisted with the account.
        /// </summary>
        [JsonIgnore]
        public ResolvedAddress ResolutionResult { get; set; }
    }

    /// <summary>
    /// Holds the accounts read by Load in a dictionary keyed by lowercased account name and reports
    /// status counts and default name and address over them.
    /// </summary>
    internal class Accounts
    {
        /// <summary>
        /// Shared by all instances; Load writes its trace and any caught exception here at Info
        /// level.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Name of the profile subkey whose own subkeys are the individual accounts; used as-is.
        /// </summary>
        private const String PathXP = "9375CFF0413111d3B88A00104B2A6676";
        /// <summary>
        /// Name of the binary value under PathXP whose bytes list the account subkey names, four
        /// bytes per account.
        /// </summary>
        private const String RegXP = "{ED475418-B0D6-11D2-8C3B-00104B2A6676}";
        /// <summary>
        /// Set by Load to the profile root it opened; GetDefaultProfileName is static and uses its
        /// own local instead.
        /// </summary>
        private string registryPath;

        public Dictionary<string, COlAccount> olAccounts
        {
            get { return _olAccounts; }
        }
        public string pendingAccountHash { get; set; }

        /// <summary>
        /// Keys are account names lowercased by Load; Dictionary.Add throws on a repeated key, so
        /// two accounts whose names differ only in case end Load early through its catch block.
        /// </summary>
        Dictionary<string, COlAccount> _olAccounts;
        
        public Accounts()
        {
            this._olAccounts = new Dictionary<string, COlAccount>();
        }

        /// <summary>
        /// Counts accounts whose status equals eStatus in one pass; returns 0 when the dictionary
        /// is null or empty.
        /// </summary>
        private int GetStatusCount(EOlAccountStatus eStatus)
        {
            if (this._olAccounts == null || this._olAccounts.Count == 0) return 0;

            int count = 0;
            foreach (COlAccount acc in this._olAccounts.Values)
            {
                if (acc.accStatus == eStatus) count += 1;
            }

            return count;
        }

        public int pendingAccountsCount
        {
            get { return GetStatusCount(EOlAccountStatus.Pending); }
        }

        public int pendingExAccountsCount
        {
            get { return GetStatusCount(EOlAccountStatus.PendingExchange); }
        }

        public int autoConfirmedAccountsCount
        {
            get { return GetStatusCount(EOlAccountStatus.AutoConfirmed); }
        }

        public int authorizedAccountsCount
        {
            get { return GetStatusCount(EOlAccountStatus.Authorized); }
        }

        /// <summary>
        /// Two separate passes, AutoConfirmed plus Authorized, so 2 and 1 give 3; these are the
        /// accounts for which COlAccount.isEnabled is true.
        /// </summary>
        public int availableAccountsCount
        {
            get { return (GetStatusCount(EOlAccountStatus.AutoConfirmed) + GetStatusCount(EOlAccountStatus.Authorized)); }
        }

        /// <summary>
        /// Returns the first non-empty name in the dictionary's enumeration order; an empty
        /// dictionary, or one holding only unnamed accounts, yields an empty string.
        /// </summary>
        public string DefaultAccount
        {
            get
            {
                if (this._olAccounts != null && this._olAccounts.Count > 0)
                {
                    foreach (var acc in this._olAccounts.Values)
                    {
                        if (!string.IsNullOrEmpty(acc.name)) return acc.name;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Same search as DefaultAccount but over email, so the two results can come from different
        /// accounts when the first account has a name but no address.
        /// </summary>
        public string DefaultEmail
        {
            get
            {
                if (this._olAccounts != null && this._olAccounts.Count > 0)
                {
                    foreach (var acc in this._olAccounts.Values)
                    {
                        if (!string.IsNullOrEmpty(acc.email)) return acc.email;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Reads the default profile name from the current user's registry under the root chosen by
        /// host major version, returning an empty string when the version cannot be parsed, is
        /// below 9, or the key is missing. For '16.0.0.1234' the major is 16 and the path becomes
        /// Software\Microsoft\Office\16.0\Outlook\Profiles; majors 10 to 14 use a Windows Messaging
        /// Subsystem root, and 9 reads 'Default Mail Account' instead.
        /// </summary>
        public static string GetDefaultProfileName(string hostVersion)
        {
            int hostMajorVersion = 0;
            // An unparsable or null version string leaves the major at 0, which matches neither
            // branch.
            if (Version.TryParse(hostVersion, out var version))
            {
                hostMajorVersion = version.Major;
            }

            string registryPath = "";
            if (hostMajorVersion >= 10)
            {
                if (hostMajorVersion >= 15)
                    // Outlook 2013 and later
                    registryPath = String.Format("Software\\Microsoft\\Office\\{0}.0\\Outlook\\Profiles", hostMajorVersion);
                else if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    registryPath = "Software\\Microsoft\\Windows NT\\CurrentVersion\\Windows Messaging Subsystem\\Profiles";
                else
                    registryPath = "Software\\Microsoft\\Windows Messaging Subsystem\\Profiles";

                using (RegistryKey OSKey1 = Registry.CurrentUser.OpenSubKey(registryPath, false))
                {
                    if (OSKey1 != null)
                    {
                        // The cast expects a string value; an absent DefaultProfile returns the
                        // empty-string default.
                        return (string)OSKey1.GetValue("DefaultProfile", string.Empty);
                    }
                }
            }
            else if (hostMajorVersion == 9)
            {
                registryPath = "Software\\Microsoft\\Office\\Outlook\\OMI Account Manager";
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPath, false))
                {
                    if (key != null)
                    {
                        return (string)key.GetValue("Default Mail Account", string.Empty);
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Fills _olAccounts from the registry for sProfileName and appends every step to
        /// sbLastOperation, which is logged once at the end. Accounts are added without clearing
        /// the dictionary first, so a second Load on the same instance repeats keys and stops at
        /// the first duplicate.
        /// </summary>
        public void Load(String hostVersion, 
            String sProfileName, 
            String sProductCode, 
            OlExchangeConnectionMode exMode, 
            bool bAllowGSyncSupport, 
            NameSpace mapiSession)
        {
            int hostMajorVersion = 0;
            StringBuilder sbLastOperation = new StringBuilder();

            sbLastOperation.AppendFormat("Accounts.Load invoked for profile '{0}' using hostVersion '{1}'", sProfileName, hostVersion);
            if (Version.TryParse(hostVersion, out var version))
            {
                hostMajorVersion = version.Major;
            }
            
            // True for the three cached modes, olNoExchange and olOnline, false for any other
            // mode; it only decides whether Exchange accounts may be resolved through
            // AddressResolver further down.
            bool allowExConv = (exMode == OlExchangeConnectionMode.olCachedConnectedDrizzle
            || exMode == OlExchangeConnectionMode.olCachedConnectedFull
            || exMode == OlExchangeConnectionMode.olCachedConnectedHeaders
            || exMode == OlExchangeConnectionMode.olNoExchange
            || exMode == OlExchangeConnectionMode.olOnline);

            {
                sbLastOperation.AppendFormat("- exMode: {0}, allowExConv: {1}", exMode, allowExConv);
                // The GSync flag only adds a warning to the trace here.
                if (bAllowGSyncSupport == false)
                {
                    sbLastOperation.Append("- Warning :: GSyncSupport has been disabled");
                }
            }

            try
            {
                // Same root selection as GetDefaultProfileName, but the path is kept in the
                // registryPath field.
                if (hostMajorVersion >= 10)
                {
                    if (hostMajorVersion >= 15)
                        // Outlook 2013 and later
                        registryPath = String.Format("Software\\Microsoft\\Office\\{0}.0\\Outlook\\Profiles", hostMajorVersion);
                    else if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                        registryPath = "Software\\Microsoft\\Windows NT\\CurrentVersion\\Windows Messaging Subsystem\\Profiles";
                    else
                        registryPath = "Software\\Microsoft\\Windows Messaging Subsystem\\Profiles";

                    sbLastOperation.AppendFormat("- registry path: {0}", registryPath);

                    using (RegistryKey OSKey1 = Registry.CurrentUser.OpenSubKey(registryPath, false))
                    {
                        if (OSKey1 != null)
                        {
                            // A null or empty profile name is replaced by the DefaultProfile value
                            // under the same root.
                            if (sProfileName == null || sProfileName.Length == 0)
                            {
                                sProfileName = (string)OSKey1.GetValue("DefaultProfile", string.Empty);
                            }

                            using (RegistryKey OSKey2 = OSKey1.OpenSubKey(sProfileName, false))
                            {
                                if (OSKey2 != null)
                                {
                                    if (OSKey2.SubKeyCount > 0)
                                    {
                                        using (RegistryKey OSKeyXP1 = OSKey2.OpenSubKey(PathXP, false))
                                        {
                                            if (OSKeyXP1 != null)
                                            {
                                                if (OSKeyXP1.SubKeyCount > 0)
                                                {
                                                    // Binary value listing the account subkeys; when it
                                                    // is absent the else branch only logs a warning and
                                                    // no accounts are loaded.
                                                    byte[] ba = (byte[])OSKeyXP1.GetValue(RegXP, null);
                                                    if (ba != null)
                                                    {
                                                        sbLastOperation.AppendFormat("- regXP length: {0}.  Starting loop **\n", ba.Length);

                                                        // Each four-byte group is read in reverse order and
                                                        // written as eight uppercase hex digits to form the
                                                        // subkey name: bytes 0x0A,0x00,0x00,0x00 give
                                                        // '0000000A'. '{0,2:X}' pads single digits with a
                                                        // space, which Replace turns into '0'. A length that
                                                        // is not a multiple of four indexes past the array,
                                                        // and the exception ends Load through the outer
                                                        // catch.
                                                        for (int i = 0; i < ba.Length; i += 4)
                                                        {
                                                            String subKeyName = String.Format("{0,2:X}", ba[i + 3]).Replace(' ', '0') +
                                                                                String.Format("{0,2:X}", ba[i + 2]).Replace(' ', '0') +
                                                                                String.Format("{0,2:X}", ba[i + 1]).Replace(' ', '0') +
                                                                                String.Format("{0,2:X}", ba[i + 0]).Replace(' ', '0');

                                                            sbLastOperation.AppendFormat(" *{0}. subKeyName '{1}'\n", i, subKeyName);

                                                            using (RegistryKey OSKey3 = OSKeyXP1.OpenSubKey(subKeyName, false))
                                                            {
                                                                if (OSKey3 != null)
                                                                {
                                                                    // Subkeys without an 'Account Name' value are only
                                                                    // logged; the value may be stored as a string or as
                                                                    // UTF-16 bytes, both handled by
                                                                    // GetAsStringFromBinary.
                                                                    var oAccountName = OSKey3.GetValue("Account Name", null);
                                                                    if (oAccountName != null)
                                                                    {
                                                                        String smtpFromMapi = "";
                                                                        String smtpAddress = "";
                                                                        // accId keeps the hex subkey name, and every entry
                                                                        // starts AutoConfirmed until a check below lowers
                                                                        // it.
                                                                        String accId = subKeyName;
                                                                        EOlAccountStatus accStatus = EOlAccountStatus.AutoConfirmed;
                                                                        var accountName = GetAsStringFromBinary(oAccountName);
                                                                        String smtpServer = "";
                                                                        string serviceUid = "";
                                                                        sbLastOperation.AppendFormat("  - '{0}'.'Account Name' = {1}\n", subKeyName, accountName);

                                                                        // The service UID is turned into a hex string and
                                                                        // opened as a sibling key under the profile; only
                                                                        // its value names reach the trace.
                                                                        byte[] oServiceUid = (byte[])OSKey3.GetValue("Service UID", null);
                                                                        if (oServiceUid != null)
                                                                        {
                                                                            serviceUid = ByteArrayToString(oServiceUid);
                                                                            sbLastOperation.AppendFormat("  - '{0}'.'Service UID' = {1}\n", subKeyName, serviceUid);
                                                                            if (!String.IsNullOrEmpty(serviceUid))
                                                                            {
                                                                                using (RegistryKey OSKeyUid = OSKey2.OpenSubKey(serviceUid, false))
                                                                                {
                                                                                    if (OSKeyUid != null)
                                                                                    {
                                                                                        var sVNames = OSKeyUid.GetValueNames();
                                                                                        if (sVNames != null && sVNames.Length > 0)
                                                                                        {
                                                                                            sbLastOperation.AppendFormat("  - '{0}'.'Service UID.Value Names List' = {1}\n", subKeyName, string.Join(";", sVNames));
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }

                                                                        // The 'Email' value seeds smtpServer and is the
                                                                        // address kept when RegistryAccountLoader returns
                                                                        // null.
                                                                        object oEmail = OSKey3.GetValue("Email", null);
                                                                        if (oEmail != null)
                                                                        {
                                                                            smtpServer = GetAsStringFromBinary(oEmail);
                                                                            sbLastOperation.AppendFormat("  - '{0}'.'{1}'.PortalUser = {2}\n", subKeyName, accountName, smtpServer);
                                                                        }

                                                                        // When the loader recognizes the account, its UserId
                                                                        // replaces the Email value; a null result means the
                                                                        // type is unknown and the entry becomes Pending.
                                                                        var acc = RegistryAccountLoader.Load(OSKey3, hostMajorVersion, true);
                                                                        if (acc != null)
                                                                        {
                                                                            sbLastOperation.AppendFormat("  - '{0}'.'{1}'.{3} User = {2}   ** the account is {3}\n", subKeyName, accountName, acc.UserId, acc.AccountType);

                                                                            smtpServer = acc.UserId;

                                                                            // Conversion only runs when UserId is not a single
                                                                            // valid address; when it is valid, smtpFromMapi
                                                                            // stays empty, so the new account's userId is empty.
                                                                            if (!CUtils.IsSingleEmailAddressValid(smtpServer))
                                                                            {
                                                                                // Some exchange connectors (such as EdgeSync), return an exchange address (LegacyDN)
                                                                                var sLegacyAddress = smtpServer;
                                                                                smtpFromMapi = smtpServer;
                                                                                // The assignment inside the condition overwrites
                                                                                // smtpServer even on a miss, so a non-Exchange
                                                                                // account whose cache lookup fails is left with no
                                                                                // address. The lookup tries the original value and
                                                                                // the account name.
                                                                                if (!String.IsNullOrEmpty(smtpServer = MapiHelper.FindCachedSmtpAddress(new[] { smtpFromMapi, accountName, sLegacyAddress })))
                                                                                {
                                                                                    sbLastOperation.AppendFormat("  - '{0}'.'{1}' found email in SMTP-cache list searching for all fields. email: '{2}'.\n", subKeyName, accountName, smtpServer);
                                                                                }
                                                                                else
                                                                                {
                                                                                    // Only Exchange accounts in an allowed connection
                                                                                    // mode reach resolution: AddressResolver's primary
                                                                                    // SMTP address first, then MapiHelper.GetSMTPAddress
                                                                                    // when the result is null or unresolved.
                                                                                    if (acc.AccountType == EOlAccountType.EX && allowExConv)
                                                                                    {
                                                                                        var resolved = AddressResolver.CreateInstance(AddinModule.CurrentInstance.HostMajorVersion).Resolve(smtpFromMapi);
                                                                                        if (resolved != null && resolved.IsResolved)
                                                                                        {
                                                                                            smtpServer = resolved.PrimarySmtpAddress;
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            smtpServer = MapiHelper.GetSMTPAddress(smtpFromMapi, true);
                                                                                        }
                                                                                    }

                                                                                    if (!String.IsNullOrEmpty(smtpServer))
                                                                                    {
                                                                                        sbLastOperation.AppendFormat("  - '{0}'.'{1}' contains email in non-SMTP format. Converting from '{2}' to '{3}'.\n", subKeyName, accountName, smtpFromMapi, smtpServer);
                                                                                    }
                                                                                }

                                                                                // With an empty address a non-Exchange entry is
                                                                                // dropped by continue, moving on to the next
                                                                                // four-byte group, while an Exchange entry is kept
                                                                                // as PendingExchange with its original non-SMTP
                                                                                // value as email.
                                                                                switch (accStatus)
                                                                                {
                                                                                    case COMAddin.OL.Legacy.EOlAccountStatus.Pending:
                                                                                    case COMAddin.OL.Legacy.EOlAccountStatus.Unknown:
                                                                                        break;
                                                                                    default:
                                                                                        if (String.IsNullOrEmpty(smtpServer))
                                                                                        {
                                                                                            if (acc.AccountType != EOlAccountType.EX)
                                                                                            {
                                                                                                sbLastOperation.AppendFormat("  - ** warning, we cannot obtain SMTP email address for '{0}'.'{1}'.\n", subKeyName, accountName);
                                                                                                sbLastOperation.AppendLine("  - ** SKIPPING THIS ENTRY **");
                                                                                                continue;
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                sbLastOperation.AppendFormat("  - ** warning, we cannot obtain SMTP email address for '{0}'.'{1}'.\n", subKeyName, accountName);
                                                                                                sbLastOperation.AppendLine("  - ** PENDING EXCHANGE ACCOUNT **");
                                                                                                accStatus = EOlAccountStatus.PendingExchange;
                                                                                                smtpServer = smtpFromMapi;
                                                                                            }
                                                                                        }
                                                                                        break;
                                                                                }

                                                                                // Successful conversions go into MapiHelper's cache
                                                                                // so the lookup above finds them next time: EX and
                                                                                // HTTP accounts under the original value, EX
                                                                                // accounts also under the account name.
                                                                                if (!string.IsNullOrEmpty(smtpServer) && CUtils.IsSingleEmailAddressValid(smtpServer))
                                                                                {
                                                                                    if (acc.AccountType == EOlAccountType.EX || acc.AccountType == EOlAccountType.HTTP)
                                                                                    {
                                                                                        MapiHelper.AddCachedSmtpAddress(smtpFromMapi, smtpServer);
                                                                                    }
                                                                                    if (acc.AccountType == EOlAccountType.EX && !string.IsNullOrEmpty(sLegacyAddress))
                                                                                    {
                                                                                        MapiHelper.AddCachedSmtpAddress(sLegacyAddress, smtpServer);
                                                                                    }
                                                                                    if (acc.AccountType == EOlAccountType.EX && !string.IsNullOrEmpty(accountName))
                                                                                    {
                                                                                        MapiHelper.AddCachedSmtpAddress(accountName, smtpServer);
                                                                                    }
                                                                                    if (acc.AccountType == EOlAccountType.EX && !string.IsNullOrEmpty(smtpAddress) && !string.IsNullOrEmpty(smtpFromMapi) && smtpFromMapi != smtpAddress)
                                                                                    {
                                                                                        MapiHelper.AddCachedSmtpAddress(smtpAddress, smtpServer);
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            sbLastOperation.AppendFormat("  - ** warning, we cannot identify the type of OL account corresponding to '{0}'.'{1}'.\n", subKeyName, accountName);
                                                                            sbLastOperation.AppendLine("  - ** Marking entry as PENDING **");
                                                                            // The address stays whatever the 'Email' value gave,
                                                                            // or empty.
                                                                            accStatus = EOlAccountStatus.Pending;
                                                                        }


                                                                        // An entry is kept when it has a name or an address;
                                                                        // its key is the lowercased name, which may be
                                                                        // empty. Without a loader result the type is the
                                                                        // enum default and subType stays unset.
                                                                        if (string.IsNullOrEmpty(accountName) && string.IsNullOrEmpty(smtpServer))
                                                                        {
                                                                            sbLastOperation.AppendLine("  - ** warning, both AccountName and PortalUser are empty. ** Skipping this entry");
                                                                            continue;
                                                                        }
                                                                        else
                                                                        {
                                                                            // userId receives smtpFromMapi, the pre-conversion
                                                                            // value, and email the final address; the
                                                                            // constructor also copies that address into
                                                                            // srcEmail.
                                                                            COlAccount newAcc = new COlAccount(smtpFromMapi, accId, accountName, smtpServer, acc != null ? acc.AccountType : default(EOlAccountType), accStatus);
                                                                            if (acc != null) newAcc.subType = acc.SubType;
                                                                            this._olAccounts.Add(accountName.ToLower(), newAcc);
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        sbLastOperation.AppendFormat("  - ** warning, subKeyName '{0}' does not contain an 'Account Name' entry\n", subKeyName);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    sbLastOperation.AppendFormat("  - ** warning, subKeyName '{0}' does not exist in the registry", subKeyName);
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        sbLastOperation.AppendFormat(" *** warning: XP KEY {0} has default value\n", PathXP);
                                                    }
                                                }
                                                else
                                                {
                                                    sbLastOperation.AppendFormat(" *** warning: XP KEY {0} has no accounts under it\n", PathXP);
                                                }
                                            }
                                            else
                                            {
                                                sbLastOperation.AppendFormat(" *** warning: cannot open XP Path '{0}'\n", PathXP);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        sbLastOperation.AppendFormat(" *** warning: profile KEY {0} has no accounts under it\n", sProfileName);
                                    }
                                }
                                else
                                {
                                    sbLastOperation.AppendFormat(" *** warning: cannot open profile KEY {0}\n", sProfileName);
                                }
                            }
                        }
                        else
                        {
                            sbLastOperation.AppendLine(" *** warning: cannot open registry KEY");
                        }
                    }
                }
                else if (hostMajorVersion == 9)
                {
                    registryPath = "Software\\Microsoft\\Office\\Outlook\\OMI Account Manager";
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPath, false))
                    {
                        if (key != null)
                        {
                            String defaultMailAccount = (string)key.GetValue("Default Mail Account", string.Empty);
                            if (defaultMailAccount != string.Empty)
                            {
                                using (RegistryKey key2 = key.OpenSubKey("Accounts", false))
                                {
                                    if (key2 != null)
                                    {
                                        if (key2.SubKeyCount > 0)
                                        {
                                            String[] sa = key2.GetSubKeyNames();
                                            for (int i=0; i<sa.Length; i++)
                                            {
                                                using (RegistryKey accountKey = key2.OpenSubKey(sa[i], false))
                                                {
                                                    if (accountKey != null)
                                                    {
                                                        bool bAccountNameAvailable = (string)accountKey.GetValue("Account Name", string.Empty) != string.Empty;
                                                        bool bPortalUserAvailable = (string)accountKey.GetValue("Email", string.Empty) != string.Empty;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a duplicate key from Add, stops the walk; accounts
                // added before it stay in the dictionary, and the trace gathered so far is still
                // logged below.
                logger.Info(ex);
            }

            sbLastOperation.AppendLine("*** Ending Accounts.Load ***");
            logger.Info(sbLastOperation.ToString());
        }

        /// <summary>
        /// Registry values may come back as string or as byte[]; bytes are decoded as UTF-16LE with
        /// every NUL removed, so 41 00 42 00 00 00 becomes 'AB'. Any other type is cast to string,
        /// which throws for a value such as an int, and null throws on GetType.
        /// </summary>
        public static string GetAsStringFromBinary(object accountName)
        {
            if (accountName.GetType().Name != "Byte[]")
            {
                return (string)accountName;
            }
            return Encoding.Unicode.GetString((Byte[])accountName).Replace("\0", string.Empty);
        }

        /// <summary>
        /// Hex-encodes bytes with no separators by stripping BitConverter's dashes: 0x0A,0xFF gives
        /// '0AFF'.
        /// </summary>
        public static String ByteArrayToString(byte[] ba)
        {
            return BitConverter.ToString(ba).Replace ("-", "");
        }
    }
}

/*
 * Keeps one shared, lock-guarded list of account bindings, each tying a portal user and portal
 * Guid to an Outlook account entry id, tokens, branding and service and user settings, and
 * persists the whole list under a single cache key. Load fills the list from the cache and starts
 * one background task per binding that fetches aliases, service settings and user settings through
 * a client session and then saves the list again. The static lookups read a snapshot copy of the
 * list, Add replaces entries with the same user and portal, and MakeDefault sets the default flag
 * on one binding and clears it on the rest. Setting ServiceSettings, IsBlocked or IsDefault
 * rebuilds the caption strings, so those values stay in step.
 */
using Microsoft.CSharp.RuntimeBinder;
using MAPIUtils;
using Microsoft.Office.Interop.Outlook;
using Newtonsoft.Json;
using NLog;
using RestSharp;
using galvadex.Client.COMAddin.OL.Implementation.Activations;
using galvadex.Client.COMAddin.OL.Implementation.AddressResolution;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using galvadex.Client.COMAddin.OL.Legacy.Messaging;
using Redemption;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Utilities;
using ZendaVo.API.ServiceModel;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using ZendaVo.Messaging.API.ServiceModel.Services;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace galvadex.Client.COMAddin.OL.Implementation.Accounts
{
    public class SecureAccountBinding : IAccountBinding
    {
        [JsonIgnore]
        public string SessionToken
        {
            get
            {
                // A token set on this instance wins; otherwise the token of the first listed
                // binding with the same portal and user is copied and cached here. The property is
                // not serialized, so after Load it stays null until a binding in the list gets
                // one, and a binding that finds only itself keeps null.
                if (_sessionToken != null) return _sessionToken;
                var match = All.FirstOrDefault(b => b.PortalGuid == PortalGuid && b.PortalUser == PortalUser);
                if (match != null)
                    _sessionToken = match._sessionToken;
                return _sessionToken;
            }
            set { _sessionToken = value; }
        }

        public string ActivationGuid { get; set; }

        private string _sessionToken;

        [JsonIgnore] public PortalBrandingSet Branding { get; set; }

        private GetServiceSettingsResponse serviceSettings;
        private string baseUrl;
        private bool isBlocked;
        private bool isDefault;
        /// <summary>
        /// Shared by every instance and locked by every writer except Load; readers go through All,
        /// which hands out a copy.
        /// </summary>
        private static List<SecureAccountBinding> all = new List<SecureAccountBinding>();
        private const string CacheKey = "ZendaVoBindings";
        private Guid portalGuid;
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public static SecureAccountBinding Default
        {
            get
            {
                // Returns null when no binding has the flag set.
                return All.FirstOrDefault(b => b.IsDefault);
            }
        }

        /// <summary>
        /// Runs once, before the type is first used, and registers this class with
        /// JsonPropertyConverter for IAccountBinding.
        /// </summary>
        static SecureAccountBinding()
        {
            JsonPropertyConverter<IAccountBinding>.Register<SecureAccountBinding>();
        }

        public static IEnumerable<string> UniqueEmailAddresses()
        {
            // Distinct uses the default ordinal string comparison, so addresses that differ only
            // in letter case stay separate entries.
            return All.Where(b => b.IsActivated && !b.IsBlocked).Select(b => b.PortalUser).Distinct();
        }

        public SecureAccountBinding()
        {
            // ImageIndex starts at -1 rather than 0, and Aliases starts as an empty list, which
            // LoadSettingsAndAliases replaces only when a fetch returns results.
            ImageIndex = -1;
            Aliases = new List<string>();
        }

        public Guid PortalUserServiceGuid { get; set; }
        public string PortalUser { get; set; }

        public Guid PortalGuid
        {
            get { return portalGuid; }
            set
            {
                // Branding is created only on the first Guid assignment, so a later change of
                // PortalGuid keeps the first Branding; Load builds a fresh one because Branding is
                // not serialized.
                if (Branding == null)
                {
                    Branding = new PortalBrandingSet(value);
                }

                portalGuid = value;
            }
        }

        /// <summary>
        /// The entry id of the Outlook Account this model is using.
        /// </summary>
        public string OutlookAccountEntryId { get; set; }

        public string AuthToken { get; set; }

        public string AuthUiHead { get; set; }

        public string ServiceName { get; set; }

        public string Caption { get; set; }

        public string CaptionWithUser { get; set; }

        public DateTime? LastUpdatePrompt { get; set; }

        /// <summary>
        /// Does nothing until ServiceSettings is set, so captions keep their last values while
        /// settings are missing. For a default, unblocked binding, Caption becomes the service
        /// name, a space and the default text, and CaptionWithUser puts the portal user in square
        /// brackets between them.
        /// </summary>
        private void SetServiceName()
        {
            var settings = ServiceSettings;
            if (settings == null) return;
            ServiceName = settings.ServiceName;
            string text = GetStatusText();
            Caption = $"{ServiceName}{text}";
            CaptionWithUser = $"{ServiceName} [{PortalUser}]{text}";
        }

        string GetStatusText()
        {
            // Blocked and default together gives both texts, the blocked one in parentheses;
            // otherwise only one applies, and neither gives an empty suffix.
            if (IsBlocked && IsDefault)
            {
                return
                    $" ({MelraRiaResources.Instance["Preferences.Accounts.BlockedCaption"]}) {MelraRiaResources.Instance["Preferences.Accounts.Default"]}";
            }
            if (IsBlocked)
            {
                return $" ({MelraRiaResources.Instance["Preferences.Accounts.BlockedCaption"]})";
            }
            if (IsDefault)
            {
                return $" {MelraRiaResources.Instance["Preferences.Accounts.Default"]}";
            }
            return string.Empty;
        }

        public bool IsUserDrivenSso
        {
            get
            {
                var publicService = PublicServiceInfo;
                if (publicService == null) return false;
                // False when PublicServiceInfo or its Authenticators is null or has no entries.
                return publicService.Authenticators?.Any() == true;
            }
        }
            

        public GetServiceSettingsResponse ServiceSettings
        {
            get { return serviceSettings; }
            set
            {
                // The field has to be stored first because SetServiceName reads it back through
                // the property.
                serviceSettings = value;
                SetServiceName();
            }
        }

        public GetUserSettingsResponse UserSettings { get; set; }

        public PublicGetServiceResponse PublicServiceInfo { get; set; }

        public List<string> Aliases { get; set; }

        public void CommitChanges()
        {
            logger.Info($"Saving {PortalUser}/{PortalGuid}...");
            // Save writes the whole shared list, so this binding is persisted only if it is in
            // that list.
            Save();
        }

        public string BaseUrl
        {
            get { return baseUrl; }
            set
            {
                // A legacy endpoint path is rewritten, so "x/services/services.aspx" is stored as
                // "x/api"; the replace is case-sensitive and null stays null.
                value = value?.Replace("/services/services.aspx", "/api");
                baseUrl = value;
            }
        }

        public bool IsBlocked
        {
            get { return isBlocked; }
            set
            {
                isBlocked = value;
                SetServiceName();
            }
        }

        public bool IsDefault
        {
            get { return isDefault; }
            set
            {
                isDefault = value;
                SetServiceName();
            }
        }

        public bool IsRegistered { get; set; }
        public DateTime? RegisteredOn { get; set; }

        internal static void Remove(IAccountBinding binding)
        {
            if (binding == null) return;
            lock (all)
            {
                // The cast throws for any IAccountBinding that is not a SecureAccountBinding; the
                // removal is not saved until Save runs.
                all.Remove((SecureAccountBinding)binding);
            }
        }


        public bool IsActivated { get; set; }

        public string SsoIdProxyUrl { get; set; }

        /// <summary>
        /// Are we using SSO
        /// </summary>
        public bool? IsSso { get; set; }

        public int ImageIndex { get; set; }

        /// <summary>
        /// All accounts in the collection (including inactive/blocked)
        /// </summary>
        public static IEnumerable<SecureAccountBinding> All
        {
            get
            {
                lock (all)
                {
                    // Copying under the lock lets callers enumerate while other threads add or
                    // remove bindings.
                    return all.ToArray();
                }
            }
        }
        /// <summary>
        /// Find an account for the user and portal
        /// </summary>
        /// <param name="portalGuid">The customer's portal</param>
        /// <param name="portalUser">The customer's user</param>
        public static SecureAccountBinding Get(Guid portalGuid, string portalUser) => All.FirstOrDefault(b => b.PortalGuid == portalGuid && b.PortalUser == portalUser);

        /// <summary>
        /// Gets the Redemption account with the account having an EntryId equal to OutlookAccountEntryId
        /// </summary>
        public RDOAccount GetOutlookAccount(CComContainer cc, RDOSession session = default(RDOSession))
        {
            // Without a session, a new Redemption session is attached to Outlook's MAPI namespace,
            // and the namespace is held by the container so it is released with it.
            if (session == null)
            {
                NameSpace ns = cc.Add(AddinModule.CurrentInstance.outlookApp.GetNamespace("MAPI"));
                session = RedemptionLoader.NewRdoSession();
                session.MAPIOBJECT = ns.MAPIOBJECT;
            }

            // Accounts whose current user has no entry id are skipped; entry ids are compared by
            // the session because two different strings can name the same MAPI object. Null means
            // no account matched.
            var accounts = cc.AddRange<RDOAccount>(session.Accounts);

            foreach (var outlookAccount in accounts)
            {
                string entryId = outlookAccount.CurrentUser?.EntryID;
                if (entryId == null) continue;
                if (session.CompareEntryIDs(entryId, OutlookAccountEntryId)) return outlookAccount;
            }
            return null;
        }

        public static IEnumerable<SecureAccountBinding> Available
        {
            get
            {
                lock (all)
                {
                    // The snapshot is taken when the property is read, but filtering and sorting
                    // run only when the result is enumerated, so the blocked, activated and
                    // registered flags are read at that later time. Order is by portal user, then
                    // portal Guid.
                    var sorted = All.Where(b => !b.IsBlocked && b.IsActivated && b.IsRegistered)
                        .OrderBy(b => b.PortalUser)
                        .ThenBy(b => b.PortalGuid);
                    return sorted;
                }
            }
        }

        public static IEnumerable<SecureAccountBinding> Activated
        {
            get
            {
                lock (all)
                {
                    // Same lazy ordering as Available, but only the activated flag is checked, so
                    // blocked or unregistered bindings are included.
                    var sorted = All.Where(b => b.IsActivated)
                        .OrderBy(b => b.PortalUser)
                        .ThenBy(b => b.PortalGuid);
                    return sorted;
                }
            }
        }


        /// <summary>
        /// Loads persisted SecureAccountBindings from the cache
        /// </summary>
        public static void Load()
        {
            // Bindings join the shared list only after a task has been started for each of them,
            // and Load returns without waiting for those tasks.
            all.Clear();

            if (AddinModule.CurrentInstance.GeneralCache.TryGet(CacheKey, out List<SecureAccountBinding> savedBindings))
            {
                foreach (var binding in savedBindings)
                {
                    // Branding is not serialized, so it is rebuilt from the saved portal Guid.
                    binding.Branding = new PortalBrandingSet(binding.PortalGuid);

                    Task.Run(async () =>
                    {
                        await LoadSettingsAndAliases(binding);
                        logger.Info($"Loaded {binding.PortalUser}/{binding.PortalGuid}\r\n\r\nService Settings:\r\n{JsonConvert.SerializeObject(binding.ServiceSettings, Formatting.Indented)}\r\nUser Settings:\r\n{JsonConvert.SerializeObject(binding.UserSettings, Formatting.Indented)}\r\n");
                    });
                }

                all.AddRange(savedBindings);
            }

        }

        public static async Task LoadSettingsAndAliases(IAccountBinding b)
        {
            ZendaVoClient client = null;
            // This 20-second limit covers the authentication setup and the alias request; the
            // client is fetched without it, and each settings request below gets a fresh 20-second
            // source.
            CancellationTokenSource ct = new CancellationTokenSource(TimeSpan.FromSeconds(20));
            try
            {
                client = await AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(b).GetClient(allowRefreshSessionToken: true);

                AccountAuthentication.SetupAutoAuthenticationOnly(client, ct.Token);

                try
                {
                    var aliasesResult = await client.ExecuteTaskAsync(new GetUserAliases(), token: ct.Token);
                    // Aliases are replaced only when the response carries results, so on failure
                    // the earlier list is kept.
                    var aliases = aliasesResult?.Response?.Results.Select(a => a.EmailAddress).ToList();
                    if (aliases != null)
                    {
                        b.Aliases = aliases;
                    }
                }
                catch (System.Exception ex)
                {
                    logger.Warn(ex, "Can't get aliases, skipping.");
                }

                if (client != null)
                {
                    try
                    {
                        // Settings already loaded are reused and not refreshed here; on a
                        // SecureAccountBinding the assignment runs the setter that rebuilds the
                        // captions.
                        if (b.ServiceSettings == null)
                        {
                            ct = new CancellationTokenSource(TimeSpan.FromSeconds(20));
                            var serviceSettings = await client.ExecuteTaskAsync(new ZendaVo.Messaging.API.ServiceModel.Services.GetServiceSettings(), token: ct.Token);
                            b.ServiceSettings = serviceSettings.Response;
                        }
                        // Assumes b is a SecureAccountBinding, and fills Branding from the service
                        // settings only when it is still empty.
                        if (((SecureAccountBinding)b).Branding.Branding == null)
                        {
                            ((SecureAccountBinding)b).Branding.Branding = b.ServiceSettings?.Branding;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        logger.Warn(ex, "Can't get service settings, skipping.");
                    }

                    // A separate try block keeps a failed user-settings request from undoing the
                    // service settings already stored.
                    try
                    {
                        if (b.UserSettings == null)
                        {
                            ct = new CancellationTokenSource(TimeSpan.FromSeconds(20));
                            var userSettings = await client.ExecuteTaskAsync(new GetUserSettings(), token: ct.Token);
                            b.UserSettings = userSettings.Response;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        logger.Warn(ex, "Can't get service settings, skipping.");
                    }

                    // Saves the entire list, not just b, before returning.
                    b.CommitChanges();
                    return;
                }
            }
            catch (System.Exception e)
            {
                // Failures outside the inner blocks, such as getting the session, are logged and
                // rethrown; the finally block disposes the client in either case.
                logger.LogException(LogLevel.Error, "Error", e);
                throw;
            }
            finally
            {
                (client as IDisposable)?.Dispose();
            }

        }

        /// <summary>
        /// Persists the SecureAccountBinding objects
        /// </summary>
        public static void Save()
        {
            lock (all)
            {
                // The list is handed to the cache under the lock, so no thread modifies it during
                // the insert.
                AddinModule.CurrentInstance.GeneralCache.Insert(CacheKey, all);
            }
        }

        /// <summary>
        /// A convenience method to add a binding to the list, replacing any binding for the same user and portal
        /// </summary>
        /// <param name="newBinding"></param>
        public static bool Add(SecureAccountBinding newBinding)
        {
            // Nothing here is saved; callers must run Save or CommitChanges afterwards.
            lock (all)
            {
                if (all.Contains(newBinding))
                {
                    logger.Info($"Already added {newBinding.PortalGuid} - {newBinding.PortalUser}");
                }
                else
                {
                    logger.Info($"Adding {newBinding.PortalGuid} - {newBinding.PortalUser}");
                }

                // Matches by portal Guid and user, so the same object, if already present, is
                // removed too and added back at the end. Re-adding an object already in the list
                // therefore returns true, as does replacing an older binding for that pair; only a
                // new pair returns false.
                var existing = All.Where(e => e.PortalGuid == newBinding.PortalGuid && e.PortalUser == newBinding.PortalUser).ToList();
                if (existing.Any())
                {
                    logger.Info($"{newBinding.PortalUser}:{newBinding.PortalGuid} replacing existing accounts {string.Join(", ", existing.Select(e => e.PortalUser + ":" + e.PortalGuid).ToArray())}");
                }
                var replaced = false;
                foreach (var account in existing)
                {
                    all.Remove(account);
                    replaced = true;
                }

                all.Add(newBinding);
                return replaced;
            }
        }

        /// <summary>
        /// Finds or builds a binding for the mail owner; a new binding is returned without being
        /// added to the shared list.
        /// </summary>
        public static SecureAccountBinding FromMailItem(_MailItem mailItem, Guid portalGuid)
        {
            using(var cc = new CComContainer())
            {
                string entryId = null;
                string portaluser = null;

                ResolvedAddress resolvedAddr;
                SecureAccountBinding existingBinding = null;

                // The owner's entry id is kept even when the user address comes from one of the
                // fallbacks below.
                resolvedAddr = mailItem.GetOwnerOfMail(out string entryIdSend);
                portaluser = resolvedAddr.PrimarySmtpAddress;
                entryId = resolvedAddr.EntryId;

                if (string.IsNullOrEmpty(portaluser))
                {
                    // get account it is tied to
                    var outlookAccount = cc.Add(mailItem.SendUsingAccount);
                    // When the mail has no send-using account, the session's current user address
                    // is resolved to its primary SMTP address.
                    if (outlookAccount == null)
                    {
                        var currentUser = cc.Add(cc.Add(AddinModule.CurrentInstance.outlookApp.Session).CurrentUser);
                        portaluser = currentUser.Address;
                        var resAddr = AddressResolver.CreateInstance(AddinModule.CurrentInstance.HostMajorVersion).Resolve(portaluser);
                        portaluser = resAddr.PrimarySmtpAddress;
                    }
                    else
                    {
                        portaluser = outlookAccount.SmtpAddress;
                    }

                }

                // With no address found, no lookup happens and the new binding gets a null or
                // empty PortalUser.
                if (!string.IsNullOrEmpty(portaluser))
                {
                    existingBinding = All.Where(b => b.PortalUser == portaluser && b.PortalGuid == portalGuid).FirstOrDefault();

                    if (existingBinding != null)
                    {
                        logger.Info($"Using binding {existingBinding.PortalGuid}:{existingBinding.PortalUser}");
                        return existingBinding;
                    }

                }

                logger.Info("Binding could not be found, creating a new one.");

                var newBinding = new SecureAccountBinding()
                {
                    OutlookAccountEntryId = entryId,
                    PortalGuid = portalGuid,
                    PortalUser = portaluser,
                };

                return newBinding;
            }
        }

        /// <summary>
        /// The lookup runs each time the returned delegate is called, so it sees bindings added or
        /// replaced after Finder was called.
        /// </summary>
        public static Func<IAccountBinding> Finder(IAccountBinding binding) => () =>
        {
            // A null user or empty Guid gives null; otherwise a listed binding wins and the given
            // binding is returned when none matches.
            if (binding?.PortalUser == null || binding?.PortalGuid == default(Guid))
            {
                return null;
            }

            var outcome = Get(binding.PortalGuid, binding.PortalUser);
            return outcome ?? binding;
        };

        /// <summary>
        /// Returns a simple string that describes this binding
        /// </summary>
        /// <returns>A string made up of the PortalUser and the PortalGuid</returns>
        public string GetKey() => $"{PortalUser}|{PortalGuid:D}";

        /// <summary>
        /// Check if a sender used in this account
        /// </summary>
        /// <param name="sEmail">Sender email</param>
        /// <returns>TRUE, if used in this account.</returns>
        public bool IsInNotificationEmailsList(string sEmail)
        {
            if (String.IsNullOrEmpty(sEmail))
            {
                return false;
            }
            // Matching is case-insensitive against the service's notification list; with no match
            // or no settings, the general notification address check decides.
            var emailList = ServiceSettings?.NotificationEmailList;
            if (emailList != null)
            {
                foreach (string s in emailList)
                {
                    if (s.Equals(sEmail, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                }
            }

            return CMail2Item.IsNotificationEmailAddress(sEmail);
        }


        /// <summary>
        /// Returns an instance of SecureAccountBinding based on the string key returned from GetKey()
        /// </summary>
        /// <param name="key"></param>
        public static SecureAccountBinding FromKey(string key)
        {
            if (key == null) return null;

            // A key such as "user|guid" splits into two parts; a user name containing '|' gives
            // more parts, so null is returned.
            var parts = key.Split('|');

            if (parts.Length == 2)
            {
                // GetKey writes the Guid in "D" format, which TryParse reads back; a malformed
                // Guid gives null.
                if (Guid.TryParse(parts[1], out Guid portalGuid))
                {
                    return All.Where(b => b.PortalUser == parts[0] && b.PortalGuid == portalGuid).FirstOrDefault();
                }
            }
            return null;
        }


        /// <summary>
        /// Finds the account and toggles the IsDefault property for that one and removes it for all others
        /// </summary>
        /// <param name="binding"></param>
        public static void MakeDefault(IAccountBinding binding, bool reloadDefault = true)
        {
            if (binding == null) return;

            // The comparison is by reference, so only the same object becomes default; a different
            // object with the same user and portal leaves every binding non-default. Each
            // assignment rebuilds that binding's captions.
            foreach (var account in All)
            {
                account.IsDefault = account == binding;
            }
            Save();
            
            // Pass false to skip reloading pen icons and ribbon buttons.
            if(reloadDefault)
            {
                AddinModule.CurrentInstance.LoadPenIconsAndActivateRibbonButtons();
            }
        }

        public static IEnumerable<IAccountBinding> FromPortalGuid(Guid portalGuid)
        {
            // Evaluated lazily over the snapshot taken when All is read.
            return All.Where(b => b.PortalGuid == portalGuid);
        }

        public static IAccountBinding FromUserAndPortalGuid(string portalUser, Guid portalGuid)
        {
            var user = FromPortalGuid(portalGuid).FirstOrDefault(p => p.PortalUser == portalUser);

            if (user == null)
            {
                // The new binding is not added to the shared list, so later lookups do not find it
                // until Add is called.
                user = new SecureAccountBinding()
                {
                    PortalUser = portalUser,
                    PortalGuid = portalGuid
                };
                logger.Info($"Created binding from {portalUser}/{portalGuid:D}.");
            }

            return user;
        }

    }
}

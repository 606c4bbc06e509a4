/*
 * Keeps a dictionary of Outlook account objects keyed by a pending-account hash, reconciles it
 * against the live account set, and appends a text entry (action, timestamp, serialized account)
 * to oldAccounts for every add, removal or update. UpdateAccounts is the main path: with no live
 * accounts it empties the cache, otherwise it copies cached data onto live accounts whose GetHash
 * matches, adds unseen keys, carries authorization between cached and live entries, and finally
 * drops cached keys that no live account validates. UpdatePendingAccount lets a caller authorize a
 * pending entry with an email address and account type. lastUpdate moves only when keys are added
 * or removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using ZendaVo.Common.Serialization;

namespace galvadex.Client
{
    class COlAccountsCache
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// accounts starts null, so the first UpdateAccounts call with live accounts builds a fresh
        /// dictionary; lastUpdate starts at construction time.
        /// </summary>
        public COlAccountsCache()
        {
            accounts = null;
            lastUpdate = DateTime.Now;
            oldAccounts = new List<String>();
        }

        public Dictionary<String, COlAccount> accounts { get; set; }

        public DateTime lastUpdate { get; set; }

        /// <summary>
        /// Append-only log of account changes; nothing in this class removes entries from it.
        /// </summary>
        public List<String> oldAccounts { get; set; }

        /// <summary>
        /// Returns true only when a key is added or removed; status carry-over between existing
        /// entries changes objects but leaves the result false and lastUpdate unchanged.
        /// </summary>
        public bool UpdateAccounts(string sProdCode, Dictionary<String, COlAccount> listOlAccs)
        {
            if (listOlAccs == null || listOlAccs.Count == 0) //No Live Accounts at all...
            {
                logger.Warn("Warning. The list of live OL accounts is empty. Nothing to check. Removing the local cache of OL accounts");
                // Returns the result of RemoveAllAccounts, which is false when the cache was
                // already null or empty.
                return this.RemoveAllAccounts();
            }

            var bIsChanged = false;

            if (accounts == null)
            {
                logger.Warn("Warning. The list of OL accounts is empty. Starting a new cached list");
                accounts = new Dictionary<string, COlAccount>();
            }
            else
            {
                logger.Info("There are {0} accounts in the cache and {1} accounts live in Outlook. Checking for invariant hash (reusing from cache)", accounts.Count, listOlAccs.Count);

                // Every live account is compared with every cached one by GetHash, ignoring case,
                // so the cost grows with live count times cached count, and a live account can
                // receive CopyFrom from more than one cached entry.
                foreach (var olAcc in listOlAccs.Values)
                {
                    var sHash = olAcc.GetHash(sProdCode);

                    foreach (var cachedOlAcc in accounts.Values)
                    {
                        var sHash2 = cachedOlAcc.GetHash(sProdCode);
                        if (sHash.Equals(sHash2, StringComparison.InvariantCultureIgnoreCase))
                        {
                            logger.Info("Reusing OL account id '{0}', srcEmail: '{1}' from cache!", olAcc.userId, olAcc.srcEmail);
                            olAcc.CopyFrom(cachedOlAcc);
                        }
                    } //Inner loop ...
                } //Loop through the live Accounts   
            }//If Cached Accounts isn't null

            logger.Info("Looking for new or changed accounts");

            foreach (var olAcc in listOlAccs.Values)
            {
                // The dictionary key comes from GetPendingAccountHash, a different method from the
                // GetHash used for reuse above.
                var sHashedAccId = olAcc.GetPendingAccountHash(sProdCode);
                //Live Account is a NEW Account that isn't in the cache.
                if (!accounts.ContainsKey(sHashedAccId))
                {
                    // The public setter can set oldAccounts to null, hence the lazy re-creation
                    // before each log entry.
                    if (oldAccounts == null)
                    {
                        oldAccounts = new List<String>();
                    }
                    oldAccounts.Add($"Action: Added; Timestamp: {DateTime.Now}\n" + Serializer.Serialize(olAcc));

                    // The live account object is stored directly, so later changes made through
                    // the caller's dictionary also affect the cached entry.
                    accounts.Add(sHashedAccId, olAcc);
                    logger.Info(" - OL Account added to the cache ({0})", sHashedAccId);
                    bIsChanged = true;
                }
                else
                {
                    // The key already exists, so only the status is reconciled; no key is added
                    // and bIsChanged stays as it was.
                    var cachedOlAcc = accounts[sHashedAccId];

                    //Live Account has STATUS_PENDING, so it was manually authorized / confirmed by the user...
                    if (olAcc.accStatus == EOlAccountStatus.Pending)
                    {
                        // A cached Authorized state wins over a live Pending one: status and email
                        // are copied onto the live object and the cached entry is left untouched.
                        if (cachedOlAcc.accStatus == EOlAccountStatus.Authorized)
                        {
                            logger.Info(" - Live OL Account manually authorized ({0})", sHashedAccId);

                            olAcc.accStatus = cachedOlAcc.accStatus;
                            olAcc.email = cachedOlAcc.email;
                            olAcc.authorized = true;
                        }
                    }
                    else if (olAcc.accStatus == EOlAccountStatus.PendingExchange)
                    {
                        if (cachedOlAcc.accStatus == EOlAccountStatus.Authorized)
                        {
                            logger.Info(" - Live OL EX Account manually authorized ({0})", sHashedAccId);

                            olAcc.accStatus = cachedOlAcc.accStatus;
                            olAcc.email = cachedOlAcc.email;
                            olAcc.authorized = true;
                        }
                    }
                    //Live Account is STATUS_AUTOCONFIRMED, but the "old" account registered in the cache isn't...
                    else if (olAcc.accStatus == EOlAccountStatus.AutoConfirmed
                        && cachedOlAcc.accStatus != EOlAccountStatus.AutoConfirmed)
                    {
                        // Here the direction is reversed: the cached entry takes the live email
                        // and AutoConfirmed status, and its authorized flag is cleared.
                        logger.Info(" - Cached OL Account AutoConfirmed with Live OL EX Account ({0})", sHashedAccId);

                        cachedOlAcc.email = olAcc.email;
                        cachedOlAcc.accStatus = EOlAccountStatus.AutoConfirmed;
                        cachedOlAcc.authorized = false;
                    }
                }
            } //Live Accounts Loop

            logger.Info("Looking for outdated cache records:");

            // Keys are gathered first and removed after the loop, because removing from a
            // Dictionary while enumerating it throws InvalidOperationException.
            List<String> cacheAccsHashesToRemove = null;
            // Cached Accounts Loop
            foreach (var cachedOlAcc in accounts)
            {
                var bFound = false;
                var oc = cachedOlAcc.Key;
                // The inner loop stops at the first live account that accepts the key; if none
                // does, the entry is logged and queued for removal.
                foreach (var olAcc in listOlAccs.Values)
                {
                    // A cached key is kept only while some live account validates against it.
                    if (olAcc.ValidatePendingAccountHash(oc, sProdCode))
                    {
                        bFound = true;
                        break;
                    }
                }

                if (!bFound)
                {
                    //Cached Account doesn't exist in Outlook anymore...
                    if (oldAccounts == null)
                    {
                        oldAccounts = new List<String>();
                    }
                    oldAccounts.Add($"Action: Removed; Timestamp: {DateTime.Now}; AccHash: {oc}\n" + Serializer.Serialize(cachedOlAcc.Value));

                    if (cacheAccsHashesToRemove == null)
                    {
                        cacheAccsHashesToRemove = new List<String>();
                    }

                    cacheAccsHashesToRemove.Add(cachedOlAcc.Key);
                    bIsChanged = true;
                }
            } //Cached Accounts Loop

            // Removal happens only after enumeration of accounts has ended.
            if (cacheAccsHashesToRemove != null && cacheAccsHashesToRemove.Count > 0)
            {
                foreach (var sOc in cacheAccsHashesToRemove)
                {
                    accounts.Remove(sOc);
                    logger.Info(" - OL Account removed from the cache ('{0}')", sOc);
                }
            }

            if (bIsChanged)
            {
                lastUpdate = DateTime.Now;
            }

            logger.Info("Action completed. Changes detected: '{0}'", bIsChanged);

            return bIsChanged;
        }

        public bool RemoveAllAccounts()
        {
            if (accounts == null || accounts.Count == 0)
            {
                return false;
            }

            // Keys are copied to an array so entries can be removed while looping; removing during
            // enumeration of Keys would throw.
            var sHashIDs = new String[accounts.Count];
            accounts.Keys.CopyTo(sHashIDs, 0);

            foreach (var sHashID in sHashIDs)
            {

                if (oldAccounts == null)
                {
                    oldAccounts = new List<String>();
                }
                oldAccounts.Add($"Action: Removed; Timestamp: {DateTime.Now}\n" + Serializer.Serialize(accounts[sHashID]));

                accounts.Remove(sHashID);
                logger.Info($"AccountsCache :: OL Account removed from the cache", sHashID);
            }

            // Reached only when at least one entry was removed, because the empty case returned
            // false above.
            lastUpdate = DateTime.Now;

            return true;
        }

        /// <summary>
        /// Uses the account's isPending property rather than comparing accStatus, and returns on
        /// the first match.
        /// </summary>
        internal bool HasPendingAccounts()
        {
            if (accounts == null || accounts.Count == 0)
            {
                return false;
            }

            foreach (var account in accounts.Values)
            {
                if (account.isPending)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True on the first EX-type account whose userId passes CUtils.IsEmailAddressValid; an
        /// empty userId is skipped before that check.
        /// </summary>
        internal bool HasExchangeAccountWithSmtpCN()
        {
            if (accounts == null || accounts.Count == 0)
            {
                return false;
            }

            foreach (var account in accounts.Values)
            {
                if (account.accType == EOlAccountType.EX && !string.IsNullOrEmpty(account.userId) && CUtils.IsEmailAddressValid(account.userId))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false for an empty cache, an empty hash or email, an account type that does not
        /// parse, an unknown key, a null entry, or an account that is neither Pending nor
        /// PendingExchange; only then is the entry changed. lastUpdate is not touched here.
        /// </summary>
        internal bool UpdatePendingAccount(string sHashID, string sEmailAddress, string sAccType)
        {
            if (accounts == null || accounts.Count == 0 || String.IsNullOrEmpty(sHashID) || string.IsNullOrEmpty(sEmailAddress))
            {
                return false;
            }

            EOlAccountType sType;
            try
            {
                // Any exception from parsing the type is logged and turned into a false result
                // rather than passed to the caller.
                sType = CEnumHelper.GetEnumValue<EOlAccountType>(sAccType);
            }
            catch (Exception e)
            {
                logger.Info(e);
                return false;
            }

            if (!accounts.ContainsKey(sHashID))
            {
                logger.Info($"AccountsCache.UpdatePending :: Attempt to update PENDING account with invalid HashID {sHashID} ({sEmailAddress})");
                return false;
            }

            var account = accounts[sHashID];

            if (account == null)
            {
                logger.Info($"AccountsCache.UpdatePending :: Attempt to update PENDING account with missing HashID {sHashID} ({sEmailAddress})");
                return false;
            }

            if (account.accStatus != EOlAccountStatus.Pending && account.accStatus != EOlAccountStatus.PendingExchange)
            {
                logger.Info($"AccountsCache.UpdatePending :: Attempt to update account that's either not PENDING or already has email address({sHashID} / {sEmailAddress})");
                return false;
            }

            if (oldAccounts == null)
            {
                oldAccounts = new List<String>();
            }
            // The log entry is serialized before the fields below change, so it records the
            // account's prior state.
            oldAccounts.Add($"Action: Updated; Timestamp: {DateTime.Now}\n" + Serializer.Serialize(account));

            account.email = sEmailAddress;
            account.accStatus = EOlAccountStatus.Authorized;
            account.accType = sType;
            account.authorized = true;
            logger.Info($"AccountsCache.UpdatePending :: Account updated successfully ({sHashID} / {sEmailAddress})");


            return true;
        }
    }
}

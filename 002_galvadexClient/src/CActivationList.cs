/*
 * Keeps a client's activations in a dictionary, filled either from encrypted serialized entries or
 * from an older indexed settings string, and written back out encrypted. Most read-only views
 * build a fresh list of activations that are e2asAllowed and have a non-null, non-dummy pen. Add
 * merges by guid first and then by the pen guid and email pair, raising ActivationAdded only when
 * an entry is inserted or replaced. Session-dummy activations are kept in a second dictionary that
 * never feeds the views or the serialized list. The cleanup methods collect keys during the scan
 * and remove them afterwards, because removing from a Dictionary while enumerating it throws.
 */
using ZendaVo.Common.Serialization;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using NLog;

namespace galvadex.Client
{
    public class CActivationList
    {
        /// <summary>
        /// Prefix for the legacy per-index certification key, so index 0 reads
        /// "certificationLevel0".
        /// </summary>
        private const string CERTIFICATION_LEVEL = "certificationLevel";
        /// <summary>
        /// Main store. Load uses the keys it is given, while LoadOldSource and Add key each entry
        /// by its guid.
        /// </summary>
        private Dictionary<string, CActivation> _activations;
        /// <summary>
        /// Stays null until the first AddDummySessionAccount call, so every reader checks it for
        /// null first.
        /// </summary>
        private Dictionary<string, CActivation> _dummySessionAccounts;
        /// <summary>
        /// Hands out the live dictionary rather than a copy, so callers that change it change this
        /// list.
        /// </summary>
        public Dictionary<string, CActivation> activationsList
        {
            get
            {
                return _activations;
            }
        }
        public CActivationList()
        {
            _activations = new Dictionary<string, CActivation> { };
        }

        public int count
        {
            get
            {
                return _activations.Count;
            }
        }

        /// <summary>
        /// Counts allowed activations whatever their pen, unlike enabledActivations and
        /// countEnabled, which also require a usable pen.
        /// </summary>
        public int allowedCount
        {
            get
            {
                int result = 0;
                foreach (CActivation oAct in _activations.Values)
                {
                    if (oAct.status == EMail2ActStatus.e2asAllowed)
                    {
                        result++;
                    }
                }
                return result;
            }
        }

        public int blockedCount
        {
            get
            {
                int result = 0;
                foreach (CActivation oAct in _activations.Values)
                {
                    if (oAct.status == EMail2ActStatus.e2asBlocked)
                    {
                        result++;
                    }
                }
                return result;
            }
        }

        public int allowedEmailsCount
        {
            get
            {
                string sKnownAddresses = ";";
                int result = 0;
                foreach (CActivation oAct in _activations.Values)
                {
                    if ((oAct.status == EMail2ActStatus.e2asAllowed) && (!sKnownAddresses.Contains(";" + oAct.email.ToLower() + ";")))
                    {
                        result++;
                        sKnownAddresses += oAct.email.ToLower() + ";";
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Raised after each insert, and after a replacement under the same guid, by Load,
        /// LoadOldSource and Add.
        /// </summary>
        internal event EventHandler<ActivationAddedEventArgs> ActivationAdded;

        /// <summary>
        /// Each value is decrypted and then deserialized, the inverse of GetSerializedList, and its
        /// pen is looked up by penGuid. Dictionary.Add throws on a key already present, so this
        /// expects keys that are not yet in the list.
        /// </summary>
        public void Load(Dictionary<string, string> activationsData, CPENList pensList)
        {
            foreach (var kvp in activationsData)
            {
                var act = Serializer.Deserialize<CActivation>(CCryptoEngine.Decrypt(kvp.Value));
                act.SetPEN(pensList.GetPEN(act.penGuid));
                _activations.Add(kvp.Key, act);
               ActivationAdded.RaiseEvent(this, new ActivationAddedEventArgs(act));
            }
        }

        /// <summary>
        /// Reads the legacy layout: a "count" value and per-index keys such as "guid0" and "addr0".
        /// Only allowed activations are kept, each under its guid. The certification level starts
        /// as e2Unknown and is then set from the indexed certificationLevel value.
        /// </summary>
        public void LoadOldSource(string sData, CPENList oPENList)
        {
            logger.Info("Loading activations from previous location");
            CEncoding oSettings = new CEncoding(sData);
            if (oSettings == null)
            {
                return;
            }

            int iCount = oSettings.GetValueAsInt("count");
            for (int i = 0; i < iCount; i++)
            {
                string sKey = i.ToString();
                CActivation oAct = new CActivation(oSettings.GetValue("guid" + sKey), oSettings.GetValue("e2uk" + sKey), oSettings.GetValue("addr" + sKey), oSettings.GetValue("serviceGuid" + sKey), oSettings.GetValue("serviceUrl" + sKey), CActivation.ActStatusToString(oSettings.GetValue("status" + sKey)), EMail2CertificationLevel.e2Unknown);
                if (oAct.status != EMail2ActStatus.e2asAllowed)
                {
                    logger.Info(string.Format("This activation is not enabled. It will not be transferred to the new format. penGuid {0}, ServiceURL {1}, addr {2}", oAct.penGuid, oAct.penUrl, oAct.email));
                    continue;
                }
                oAct.SetPEN(oPENList.GetPEN(oAct.penGuid));
                oAct.SetCertificationLevel(oSettings.GetValue(CERTIFICATION_LEVEL + sKey));
                _activations.Add(oAct.guid, oAct);
               ActivationAdded.RaiseEvent(this, new ActivationAddedEventArgs(oAct));
            }
        }

        /// <summary>
        /// Returns null, not an empty dictionary, when there is nothing to store. Each activation
        /// is serialized and then encrypted, so Load can read the result back.
        /// </summary>
        public Dictionary<string, string> GetSerializedList()
        {
            if (_activations == null || _activations.Count == 0)
            {
                return null;
            } 
            Dictionary<string, string> result = new Dictionary<string, string> { };
            foreach (var _activation in _activations)
            {
                result.Add(_activation.Key, CCryptoEngine.Encrypt(Serializer.Serialize(_activation.Value)));
            } 
            return result;
        }

        /// <summary>
        /// Builds a new list on every call, in dictionary enumeration order, holding allowed
        /// activations whose pen is loaded and not a dummy.
        /// </summary>
        public List<CActivation> preferredActivations
        {
            get
            {
                List<CActivation> result = new List<CActivation> { };
                foreach (CActivation oAct in _activations.Values)
                {
                    if (oAct == null || oAct.status != EMail2ActStatus.e2asAllowed || oAct.pen == null || oAct.pen.isDummy)
                    {
                        continue;
                    }
                    result.Add(oAct);
                }
                return result;
            }
        }

        /// <summary>
        /// Uses the same filter as preferredActivations, plus an exact, case-sensitive penGuid
        /// match.
        /// </summary>
        public List<CActivation> GetActivationsListForPen(string sPenGuid)
        {
            List<CActivation> result = new List<CActivation> { };
            foreach (CActivation oAct in _activations.Values)
            {
                if (oAct == null || oAct.status != EMail2ActStatus.e2asAllowed || oAct.pen == null ||
                    oAct.pen.isDummy || oAct.penGuid != sPenGuid)
                {
                    continue;
                }
                result.Add(oAct);
            }
            return result;
        }

        /// <summary>
        /// Returns the address of the iIndex-th distinct email (ignoring case) among
        /// preferredActivations, in the casing of its first occurrence. For A@x, a@x and b@y, index
        /// 0 gives "A@x", index 1 gives "b@y" and index 2 gives null.
        /// </summary>
        public string GetPreferredEmail(int iIndex)
        {
            List<CActivation> activations = preferredActivations;
            if (activations == null)
            {
                return null;
            }
            string sKnownAddresses = ";";
            int j = 0;
            for (int i = 0; i < activations.Count; i++)
            {
                if (sKnownAddresses.Contains(";" + activations[i].email.ToLower() + ";"))
                {
                    continue;
                }
                if (iIndex == j)
                {
                    return activations[i].email;
                }
                // j only advances on addresses not seen before, so repeats of an address do not
                // use up an index.
                j++;
                sKnownAddresses += activations[i].email.ToLower() + ";";
            }
            return null;
        }

        /// <summary>
        /// sEmail must not be null, because ToLower is called on it. Matching ignores case, so
        /// "A@x" and "a@x" count together.
        /// </summary>
        public int GetPreferredActivationCountForEmail(string sEmail)
        {
            List<CActivation> activations = preferredActivations;
            if (activations == null)
            {
                return 0;
            }
            sEmail = sEmail.ToLower();
            int result = 0;
            for (int i = 0; i < activations.Count; i++)
            {
                if (activations[i].email.ToLower() != sEmail)
                {
                    continue;
                }
                result++;
            }
            return result;
        }

        /// <summary>
        /// Keeps one activation per pen: the first allowed, non-dummy one met for each penGuid,
        /// compared with case sensitivity.
        /// </summary>
        public List<CActivation> defaultActivations
        {
            get
            {
                List<CActivation> result = new List<CActivation> { };
                List<string> added = new List<string> { };
                foreach (CActivation oAct in _activations.Values)
                {
                    if (oAct == null || oAct.status != EMail2ActStatus.e2asAllowed || oAct.pen == null ||
                        oAct.pen.isDummy || added.Contains(oAct.penGuid))
                    {
                        continue;
                    }

                    added.Add(oAct.penGuid);
                    result.Add(oAct);
                }
                return result;
            }
        }

        /// <summary>
        /// Builds the whole enabledActivations list just to count it.
        /// </summary>
        public int countEnabled
        {
            get {
                return enabledActivations.Count;
            }
        }

        public List<CActivation> enabledActivations
        {
            get
            {
                List<CActivation> result = new List<CActivation> { };
                foreach (CActivation oAct in _activations.Values)
                {
                    if (oAct == null || oAct.status != EMail2ActStatus.e2asAllowed || oAct.pen == null ||
                        oAct.pen.isDummy) { continue; }
                    result.Add(oAct);
                }
                return result;
            }
        }

        /// <summary>
        /// Returns null rather than an empty array when there are no activations. The array is a
        /// copy of the keys.
        /// </summary>
        public string[] activationGUIDs
        {
            get
            {
                if (_activations == null || _activations.Count == 0)
                {
                    return null;
                }
                string[] result = new string[_activations.Count];
                _activations.Keys.CopyTo(result, 0);
                return result;
            }
        }
        /// <summary>
        /// Empty arguments give null, but null arguments throw at ToLower. The pen guid is matched
        /// ignoring case, then the email is matched against either the primary address or
        /// emailsList, so emailsList must be non-null on the activations tested. The first match in
        /// enumeration order is returned.
        /// </summary>
        public CActivation GetActivation(string sEmail, string sPENGuid)
        {
            if (sPENGuid == "" || sEmail == "")
            {
                return null;
            }
            sPENGuid = sPENGuid.ToLower();
            sEmail = sEmail.ToLower();
            foreach (CActivation oActivation in _activations.Values)
            {
                if (oActivation == null || oActivation.penGuid.ToLower() != sPENGuid)
                {
                    continue;
                }
                if (oActivation.emailsList.Select(s => s.ToLower()).Contains(sEmail) || oActivation.email.ToLower() == sEmail)
                {
                    return oActivation;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches e2uk ignoring case and skips activations with no e2uk.
        /// </summary>
        public CActivation GetActivation(string sE2UK)
        {
            if (sE2UK == string.Empty || sE2UK == "")
            {
                return null;
            }
            sE2UK = sE2UK.ToLower();
            foreach (CActivation oActivation in _activations.Values)
            {
                if (oActivation != null && oActivation.e2uk != null && oActivation.e2uk.ToLower() == sE2UK)
                {
                    return oActivation;
                }
            }
            return null;
        }

        /// <summary>
        /// Works like the pen guid lookup, but matches the pen URL ignoring case, so each tested
        /// activation needs a non-null penUrl.
        /// </summary>
        public CActivation GetActivationByUrl(string sEmail, string sPENUrl)
        {
            if ((sEmail == string.Empty) || (sEmail == "") || (sPENUrl == ""))
            {
                return null;
            }
            sEmail = sEmail.ToLower();
            sPENUrl = sPENUrl.ToLower();
            foreach (CActivation oActivation in _activations.Values)
            {
                if (oActivation == null || oActivation.penUrl.ToLower() != sPENUrl) { continue; }
                if (oActivation.emailsList.Select(s => s.ToLower()).Contains(sEmail) || oActivation.email.ToLower() == sEmail)
                {
                    return oActivation;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null for a null, empty or unknown key instead of letting the indexer throw.
        /// </summary>
        public CActivation GetActivationByGUID(string sActivationGUID)
        {
            if ((sActivationGUID == null) || (sActivationGUID.Length < 1) || (!_activations.ContainsKey(sActivationGUID)))
            {
                return null;
            }
            return _activations[sActivationGUID];
        }

        public bool Exists(string sActGuid)
        {
            return (_activations != null && _activations.ContainsKey(sActGuid));
        }

        /// <summary>
        /// Returns null for a null or session-dummy activation; session dummies go through
        /// AddDummySessionAccount instead. If the guid is already present, the entry is replaced
        /// and the event is raised. Otherwise an entry with the same penGuid and email, compared
        /// with case sensitivity, gets this activation's data copied into it under its old key,
        /// with no event. Only when neither exists is the activation inserted as a new entry.
        /// </summary>
        public CActivation Add(CActivation oAct)
        {
            if (oAct == null)
            {
                logger.Info("CActivation.Add :: Warning, attempt to add a NULL activation");
                return null;
            }
            if (_activations == null)
            {
                logger.Info("CActivation.Add :: Initializing activations list");
                _activations = new Dictionary<string, CActivation> { };
            }
            if (oAct.status == EMail2ActStatus.e2asSessionDummy)
            {
                logger.Info("CActivation.Add :: Warning. A session-dummy activation cannot be added to the official list of activations. Act:\n" + Serializer.Serialize(oAct));
                return null;
            }
            if (_activations.ContainsKey(oAct.guid))
            {
                _activations[oAct.guid] = oAct;
                ActivationAdded.RaiseEvent(this, new ActivationAddedEventArgs(oAct));
            }
            else
            {
                List<CActivation> oActsList = new List<CActivation>(_activations.Values);
                CActivation oOldAct = oActsList.Find(actItem => actItem.penGuid == oAct.penGuid && actItem.email == oAct.email);
                if (oOldAct != null)
                {
                    logger.Info("CActivation.Add :: Attempt to add an existing activation (email/penGUID). Updating info for Act:\n" + Serializer.Serialize(oAct));
                    oOldAct.CopyFrom(oAct);
                }
                else
                {
                    _activations.Add(oAct.guid, oAct);
                    ActivationAdded.RaiseEvent(this, new ActivationAddedEventArgs(oAct));
                }
            }
            // Returns the argument, not the stored entry, so after a merge the caller holds an
            // object that is not in the list.
            return oAct;
        }

        /// <summary>
        /// oActivation must not be null. A guid that is not present is ignored by
        /// Dictionary.Remove.
        /// </summary>
        public void Remove(CActivation oActivation)
        {
            _activations.Remove(oActivation.guid);
        }

        /// <summary>
        /// Compares against activations of every status. It gives true only when no other guid uses
        /// sPENGuid, so with acts X and Y on pen P, asking for X and P gives false.
        /// </summary>
        public bool IsOnlyActWithService(string sActivationGUID, string sPENGuid)
        {
            foreach (CActivation oActivation in _activations.Values)
            {
                if (oActivation != null && !(oActivation.guid == sActivationGUID) && oActivation.penGuid == sPENGuid)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Unlike defaultActivations, this does not check the pen object, so it can return an
        /// allowed activation whose pen is null or a dummy. oPEN must not be null.
        /// </summary>
        public CActivation GetDefaultActivationForPEN(CPEN oPEN)
        {
            foreach (CActivation oActivation in _activations.Values)
            {
                if (oActivation == null || oActivation.status != EMail2ActStatus.e2asAllowed || !(oActivation.penGuid == oPEN.penGuid))
                    continue;
                
                return oActivation;
            }
            return null;
        }

        /// <summary>
        /// Returns null rather than an empty list when no allowed activation uses the pen, and does
        /// not look at the pen object.
        /// </summary>
        internal List<CActivation> GetPenActivations(string sPenGuid)
        {
            List<CActivation> result = null;
            foreach (CActivation oActivation in _activations.Values)
            {
                if (oActivation != null && oActivation.status == EMail2ActStatus.e2asAllowed && oActivation.penGuid == sPenGuid)
                {
                    if (result == null)
                    {
                        result = new List<CActivation> { };
                    }
                    result.Add(oActivation);
                }
            }
            return result;
        }

        /// <summary>
        /// Carries the activation that was inserted or replaced, for ActivationAdded subscribers.
        /// </summary>
        internal class ActivationAddedEventArgs : EventArgs
        {
            public CActivation Activation { get; private set; }

            internal ActivationAddedEventArgs(CActivation activation)
            {
                Activation = activation;
            }
        }

        /// <summary>
        /// A null activation is ignored. An existing guid is overwritten, so the latest dummy wins,
        /// and no event is raised.
        /// </summary>
        internal void AddDummySessionAccount(CActivation act)
        {
            if (act == null)
            {
                return;
            }
            logger.Info(string.Concat("AddDummySessionAccount :: Adding dummy activation:\n", Serializer.Serialize(act)));
            if (_dummySessionAccounts == null)
            {
                _dummySessionAccounts = new Dictionary<string, CActivation> { };
            }
            if (_dummySessionAccounts.ContainsKey(act.guid))
            {
                _dummySessionAccounts[act.guid] = act;
                return;
            }
            _dummySessionAccounts.Add(act.guid, act);
        }

        internal CActivation GetDummySessionAccount(string sActGuid)
        {
            if (_dummySessionAccounts == null || _dummySessionAccounts.Count == 0 ||
                !_dummySessionAccounts.ContainsKey(sActGuid))
            {
                return null;
            }
            return _dummySessionAccounts[sActGuid];
        }

        /// <summary>
        /// Returns an empty string, not null, when there are no dummies; otherwise the whole
        /// dictionary is serialized.
        /// </summary>
        internal string serializedDummaySessions
        {
            get {
                if (_dummySessionAccounts == null || _dummySessionAccounts.Count == 0)
                {
                    return string.Empty;
                }

                return Serializer.Serialize(_dummySessionAccounts);
            }
        }

        internal bool existDummyAccount
        {
            get
            {
                return (_dummySessionAccounts != null && _dummySessionAccounts.Count > 0);
            }
        }

        /// <summary>
        /// Marks disconnected and session-dummy activations, those with no pen, and those whose pen
        /// name starts with "unknown" in any case. Returns true if any were removed. An exception
        /// is logged and gives false, and any removals already made are kept.
        /// </summary>
        internal bool CheckForUnknownPENs()
        {
            try
            {
                // activationsList is the same dictionary as _activations.
                if (activationsList == null || _activations.Count == 0)
                {
                    return false;
                }
                List<string> namelessList = new List<string> { };
                foreach (KeyValuePair<string, CActivation> item in _activations)
                {
                    CActivation activation = item.Value;
                    if (activation == null)
                    {
                        continue;
                    }
                    if (activation.status == EMail2ActStatus.e2asDisconnected || activation.status == EMail2ActStatus.e2asSessionDummy)
                    {
                        namelessList.Add(item.Key);
                    }
                    else if (activation.pen == null)
                    {
                        namelessList.Add(item.Key);
                    }
                    else if (activation.pen != null && activation.pen.penName.ToLower().StartsWith("unknown"))
                    {
                        namelessList.Add(item.Key);
                    }
                }
                if (namelessList.Count > 0)
                {
                    logger.Info(string.Format("** CActivations.CheckForUnknownPENs :: Warning. Found {0} 'UNKNOWN' entries. Removed from the list of activations", namelessList.Count));
                    foreach (string m in namelessList)
                    {
                        logger.Info(string.Format(" ** Activation ID '{0}' removed:\n", m) + Serializer.Serialize(_activations[m]));
                        _activations.Remove(m);
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                logger.Info(ex);
                return false;
            }
        }

        /// <summary>
        /// Compares every pair, so the cost grows with the square of the count. Same e2uk, email,
        /// pen guid and URL (ignoring case): the inner entry is dropped if it has no extra emails,
        /// else the outer one if it has none, else the inner one. Same email, pen and URL but a
        /// different status: whichever side is e2asPendingRegistration is dropped, and nothing is
        /// dropped if neither is. Returns true if anything was removed.
        /// </summary>
        internal bool CheckForDuplicates()
        {
            try
            {
                if (activationsList == null || _activations.Count == 0)
                {
                    return false;
                }
                List<string> duplicatedList = new List<string> { };
                foreach (KeyValuePair<string, CActivation> item in _activations)
                {
                    CActivation activation_A = item.Value;
                    // An outer entry already marked is skipped, so when twins A and B meet and B
                    // is marked on the (A, B) pass, the (B, A) pass cannot also mark A.
                    if (!duplicatedList.Contains(item.Key))
                    {
                        foreach (KeyValuePair<string, CActivation> _item in _activations)
                        {
                            CActivation activation_B = _item.Value;
                            // Pairs with equal hash codes are treated as an entry meeting itself
                            // and are skipped.
                            if (activation_A.GetHashCode() == activation_B.GetHashCode())
                            {
                                continue;
                            }
                            if (activation_A.e2uk == activation_B.e2uk &&
                                activation_A.email.Equals(activation_B.email, StringComparison.InvariantCultureIgnoreCase) &&
                                activation_A.penGuid.Equals(activation_B.penGuid, StringComparison.InvariantCultureIgnoreCase) &&
                                activation_A.penUrl.Equals(activation_B.penUrl, StringComparison.InvariantCultureIgnoreCase))
                            {
                                // For twins A and B that both have extra emails, the (A, B) pass
                                // marks B, so A survives.
                                string sdupId;
                                if (activation_B.emailsList == null || activation_B.emailsList.Count == 0)
                                {
                                    sdupId = _item.Key;
                                }
                                else if (activation_A.emailsList == null || activation_A.emailsList.Count == 0)
                                {
                                    sdupId = item.Key;
                                }
                                else
                                {
                                    sdupId = _item.Key;
                                }
                                if (!duplicatedList.Contains(sdupId))
                                {
                                    duplicatedList.Add(sdupId);
                                }
                            }
                            else if (activation_A.email.Equals(activation_B.email, StringComparison.InvariantCultureIgnoreCase) &&
                                activation_A.penGuid.Equals(activation_B.penGuid, StringComparison.InvariantCultureIgnoreCase) &&
                                activation_A.penUrl.Equals(activation_B.penUrl, StringComparison.InvariantCultureIgnoreCase) &&
                                activation_A.status != activation_B.status)
                            {
                                // Two non-pending entries with different statuses leave this key
                                // empty, so neither is removed.
                                string cancelledActKey = string.Empty;
                                if (activation_B.status == EMail2ActStatus.e2asPendingRegistration)
                                {
                                    cancelledActKey = _item.Key;
                                }
                                else if (activation_A.status == EMail2ActStatus.e2asPendingRegistration)
                                {
                                    cancelledActKey = item.Key;
                                }
                                if (!string.IsNullOrEmpty(cancelledActKey) && !duplicatedList.Contains(cancelledActKey))
                                {
                                    duplicatedList.Add(cancelledActKey);
                                }
                            }
                        }
                    }
                }
                if (duplicatedList.Count > 0)
                {
                    logger.Info(string.Format("** CActivations.CheckForDuplicates :: Warning. Found {0} duplicated entries. Removed from the list of activations", duplicatedList.Count));
                    foreach (string m in duplicatedList)
                    {
                        logger.Info(string.Format(" ** Activation ID '{0}' removed:\n", m) + Serializer.Serialize(_activations[m]));
                        _activations.Remove(m);
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                logger.Info(ex);
                return false;
            }
        }

        /// <summary>
        /// The local list hides the field of the same name. It sets pen to null on the allowed,
        /// non-dummy activations of the given pen, so they drop out of every view that needs a pen
        /// until a pen is set on them again.
        /// </summary>
        internal void InvalidateLocalPENCache(string sPenGuid)
        {
            try
            {
                List<CActivation> _activations = GetActivationsListForPen(sPenGuid);
                if (_activations == null || _activations.Count == 0)
                {
                    return;
                }
                foreach (CActivation _activation in _activations)
                {
                    if (_activation != null && _activation.pen != null)
                    {
                        _activation.pen = null;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Info(ex);
            }
        }
        /// <summary>
        /// One logger is shared by all instances of the class.
        /// </summary>
        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();
    }
}

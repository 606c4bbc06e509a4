/*
 * Keeps named runtime options in an in-memory dictionary keyed by lower-cased ID. LoadAll fills it
 * from the "runtime" key through CRegistry, and Save or SaveAll write it back. Getters read only
 * the dictionary, so they return empty until LoadAll or AddItems has run. Most flags count any
 * non-empty value as on. Setters go through SaveStrValue, which updates memory and registry
 * together, or deletes from both on empty. Two properties hold JSON encrypted with CCryptoEngine
 * and read back as null on any failure.
 */
using System;
using System.Collections.Generic;
using galvadex.Client.COMAddin.OL.Legacy.Security;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using ZendaVo.Common.Serialization;


namespace galvadex.Client
{
    internal class CRuntimeOps
    {
        #region Runtime Property IDs

		/// <summary>
		/// Every dictionary lookup lower-cases the ID, so the letter case of these constants does
		/// not affect matching.
		/// </summary>
		public const string ID_knownVersion = "0CN98IK0L1";		// used to keep track of update

        public const string ID_allowAutomationInspector = "1F8DB9M0HY";

        public const string ID_allowIMAPActivation = "2OP87DI8K9";  //MUST BE ENCRYPTED VALUE

        public const string ID_authID = "32C23P0XV9";
        public const string ID_cccID = "53CA6576FD";
        public const string ID_cccUrl = "9D4C1E7A2B";       // directory URL of a directory that has no key (a local one)
        public const string ID_supportUrl = "9D4C1E7A2C";   // support service URL in place of the fixed one
        public const string ID_authUiUrl = "9D4C1E7A2D";    // sign-in page URL in place of the fixed production one
        
		public const string ID_pendingReg = "4JK89OPL3K";

        public const string ID_needUpdateSWF = "5F8DBA07KY";

		public const string ID_allowSecureDebug = "688PXA083Y";	//DO NOT USE unless encrypted

        public const string ID_disableGSyncSupport = "7I09JLC65A";	//Disables syncing of encrypted folders.

		public const string ID_lastAssistAct = "82JS92JS3K";	//Stores encrypted assist activation info.

        public const string ID_enableTestMenu = "AKS98NVB6S";

        public const string ID_syncSentItemsList = "BL89FHFJ3J";	//Stores encrypted serialized List<string>

        public const string ID_allowV5FullOption = "68FBF5FD38"; // allow full operation mode V5

        public const string ID_disableHardwareRendering = "F937D4EF27";

        #endregion Runtime Property IDs

		public CRuntimeOps()
		{
		    _runtimeOps = new Dictionary<string, string>();
		}

        #region properties

        #region flag properties

		public bool allowAutomationInspector	{ get{ return !string.IsNullOrEmpty(GetRtOp(ID_allowAutomationInspector)); } }

        /// <summary>
        /// True stores a fixed stored value, and false passes null so the entry is deleted. The
        /// getter only checks for non-empty, so any stored value turns this on.
        /// </summary>
        public bool allowIMAPActivation { get { return !String.IsNullOrEmpty(GetRtOp(ID_allowIMAPActivation)); } set { SaveStrValue(ID_allowIMAPActivation, value ? "KFoEGdI1jv9ZLyVkj9a99qlT1wQq4/vJOz9aMTXdAXRNWrIEE+6PRuGMtgihc2T5Td1stJ9A=" : null); } }

        /// <summary>
        /// False saves "", which SaveStrValue treats like null and deletes rather than storing an
        /// empty value.
        /// </summary>
        public bool allowV5FullOption { get { return !string.IsNullOrEmpty(GetRtOp(ID_allowV5FullOption)); } set { SaveStrValue(ID_allowV5FullOption, value ? "yes" : ""); } }

		/// <summary>
		/// A stored value alone is not enough; its decryption must equal a fixed string. If
		/// decryption throws, GetSecureValue returns the default, which differs from that string,
		/// so the result is false.
		/// </summary>
		public bool allowSecureDebug { get { return !String.IsNullOrEmpty(GetRtOp(ID_allowSecureDebug)) && String.Compare(GetSecureValue(GetRtOp(ID_allowSecureDebug), "email1doesntwork"), "galvadex1sawesome") == 0; } }

		public bool disableGSyncSupport { get { return !String.IsNullOrEmpty(GetRtOp(ID_disableGSyncSupport)); } }

		public bool disableHardwareRendering { get
			{
				string renderer = GetRtOp(ID_disableHardwareRendering);
				if(string.IsNullOrEmpty(renderer)) return false;
				// After trimming and lower-casing, " ON " becomes "on" and yields true, while
				// "yes" or "0" yield false.
				renderer = renderer.ToLower().Trim();
				return renderer == "1" || renderer == "true" || renderer == "on";
			}
		}
		#endregion flag properties

		#region value properties

		public string authID				{ get { return GetRtOp(ID_authID); } }
		public string cccID					{ get { return GetRtOp(ID_cccID); } }
		public string cccUrl				{ get { return GetRtOp(ID_cccUrl); } }
		public string supportUrl			{ get { return GetRtOp(ID_supportUrl); } }
		public string authUiUrl				{ get { return GetRtOp(ID_authUiUrl); } }
		public string pendingReg			{ get { return GetRtOp(ID_pendingReg); } set { SaveStrValue(ID_pendingReg, value); } }
		public string needUpdateSWF			{ get { return GetRtOp(ID_needUpdateSWF); } set { SaveStrValue(ID_needUpdateSWF, value); } }
		public string knownVersion			{ get { return GetRtOp(ID_knownVersion); } set { SaveStrValue(ID_knownVersion, value); } }

		/// <summary>
		/// Reads return null when nothing is stored, when decryption gives an empty result, or when
		/// decryption or deserialization throws.
		/// </summary>
		public CAssistAct lastAssistAct
		{ 
			get
			{
				try
				{
					string free = GetRtOp(ID_lastAssistAct);
					if(string.IsNullOrEmpty(free)) return null;

					// encrypted stored value with no expiration, it's OK stored
					string jsonStr = CCryptoEngine.DecryptBase(free);
					if(string.IsNullOrEmpty(jsonStr)) return null;

					return Serializer.Deserialize<CAssistAct>(jsonStr);
				}
				catch(Exception)
				{
					return (null);
				}
			}
			set
			{
				if(value == null)
				{
					// An empty string makes SaveStrValue delete the entry instead of storing a
					// blank.
					SaveStrValue(ID_lastAssistAct, string.Empty);
					return;
				}
				SaveStrValue(ID_lastAssistAct, CCryptoEngine.EncryptBase(Serializer.Serialize(value)));
			}
		}

		public bool enableTestMenu			{ get { return !String.IsNullOrEmpty(GetRtOp(ID_enableTestMenu)); } }

        /// <summary>
        /// The stored value is an encrypted string, so editing a returned list changes nothing
        /// persisted until the list is assigned back through the setter.
        /// </summary>
        public List<string> syncSentItemsList
        {
            get
            {
                try
                {
                    string free = GetRtOp(ID_syncSentItemsList);
                    if (String.IsNullOrEmpty(free))
                        return null;

                    // encrypted stored value with no expiration, it's OK stored
                    string jsonStr = CCryptoEngine.DecryptBase(free);
                    if (String.IsNullOrEmpty(jsonStr))
                        return null;

                    return Serializer.Deserialize<List<string>>(jsonStr);
                }
                catch (Exception)
                {
                    return (null);
                }
            }
            set
            {
                if (value == null)
                {
                    SaveStrValue(ID_syncSentItemsList, String.Empty);
                    return;
                }

                SaveStrValue(ID_syncSentItemsList, CCryptoEngine.EncryptBase(Serializer.Serialize(value)));
            }
        }

		/// <summary>
		/// Re-reads the registry through GetRtOpLive, but only if the ID is already in the
		/// dictionary.
		/// </summary>
		public bool syncSentItemsListExist => !string.IsNullOrEmpty(GetRtOpLive(ID_syncSentItemsList));
		#endregion value properties

		#region helper methods
		/// <summary>
		/// Writes the value to memory first and then calls Save. The order is needed because Save
		/// returns early when the key is not yet in the dictionary.
		/// </summary>
		private void SaveStrValue(string sProp, string sValue)
		{
			//stored encrypted already
			if (string.IsNullOrEmpty(sValue)) { RemoveRtOp(sProp); CRegistry.RemoveCUValue("runtime", sProp); return; } //delete

			SetRtOp(sProp, sValue);
			Save(sProp);
		}

		/// <summary>
		/// Falls back to sDefault both for an empty source and for any exception thrown by
		/// decryption.
		/// </summary>
		private string GetSecureValue(string sSource, string sDefault)
		{
			if(string.IsNullOrEmpty(sSource)) return sDefault;
			try
			{
				return CCryptoEngine.DecryptBase(sSource);
			}
			catch
			{
				return sDefault;
			}
		}

		#endregion helper methods

		#endregion properties

		#region find methods

		/// <summary>
		/// Keys are lower-cased on insert, so entries differing only in case collapse into one, and
		/// the last one wins. A null or empty list changes nothing.
		/// </summary>
		public void AddItems(Dictionary<string, string> list)
		{
			if(list == null || list.Count == 0 ) return;

			foreach(KeyValuePair<string, string> kvp in list)
			{
				SetRtOp(kvp.Key.ToLower(), kvp.Value);
			}
		}

	    /// <summary>
	    /// Refreshes only IDs the dictionary already holds; an unknown ID returns empty without
	    /// touching the registry.
	    /// </summary>
	    public string GetRtOpLive(string sKey)
		{
			if(string.IsNullOrEmpty(sKey)) return string.Empty;

			sKey = sKey.ToLower();

			if(_runtimeOps == null || !_runtimeOps.ContainsKey(sKey))
				return string.Empty;

			// If the "runtime" registry key is gone, LoadKey returns false and empty is returned
			// even though memory still holds a value.
			return LoadKey(sKey) ? _runtimeOps[sKey] : string.Empty; //runtimeOps has been updated if it was found...
		}

		/// <summary>
		/// Reads memory only. A null or empty key and an absent ID both give string.Empty, never
		/// null.
		/// </summary>
		public string GetRtOp(string sKey)
		{
			if(string.IsNullOrEmpty(sKey)) return string.Empty;

			sKey = sKey.ToLower();

			if(_runtimeOps == null || !_runtimeOps.ContainsKey(sKey))
				return string.Empty;

			return _runtimeOps[sKey];
		}
		#endregion find methods

		#region edit methods

		public void SetRtOp(string sKey, string sValue)
		{
			// Recreates the dictionary if it is null, so SetRtOp works even when other members
			// found nothing.
			if(_runtimeOps == null) _runtimeOps = new Dictionary<string, string>();
			sKey = sKey.ToLower();
			if(_runtimeOps.ContainsKey(sKey))
				_runtimeOps[sKey] = sValue; //replace
			else
				_runtimeOps.Add(sKey, sValue); //append
		}

        /// <summary>
        /// Removes the entry from memory only; the registry value is deleted separately, as
        /// SaveStrValue does.
        /// </summary>
        public void RemoveRtOp(string sKey)
        {
            if (string.IsNullOrEmpty(sKey)) return;

            sKey = sKey.ToLower();

            if (_runtimeOps == null || !_runtimeOps.ContainsKey(sKey))
                return;

            _runtimeOps.Remove(sKey);
        }

		#endregion edit methods

		#region io methods

		internal void LoadAll()
		{
			// Registry values are merged into the dictionary. Entries already in memory but absent
			// from the registry stay.
			if(CRegistry.ExistsCUKey("runtime"))
			{
				Dictionary<string,string>  regOps = CRegistry.GetCUValueList("runtime");
				AddItems(regOps);
			}
		}

		internal void SaveAll()
		{
			// Writes the whole dictionary under "runtime" at once, and does nothing when the
			// dictionary is empty.
			if(_runtimeOps == null || _runtimeOps.Count == 0) return;
			CRegistry.SetCUValueList("runtime", _runtimeOps);
		}

		/// <summary>
		/// The dictionary is looked up with the lower-cased ID, but the registry value name is sKey
		/// as passed. The key is created first if it does not exist.
		/// </summary>
		internal void Save(string sKey)
		{
			if(_runtimeOps == null) return;
			if(!_runtimeOps.ContainsKey(sKey.ToLower())) return;
			if(!CRegistry.ExistsCUKey("runtime")) CRegistry.CreateCUKey("runtime");

			CRegistry.SetCUValue("runtime", sKey, _runtimeOps[sKey.ToLower()]);
		}

		/// <summary>
		/// Deletes the registry value only. The dictionary entry remains, so GetRtOp still returns
		/// it until RemoveRtOp is called.
		/// </summary>
		internal void Clear(string sKey)
		{
			if(_runtimeOps == null) return;
			if(!_runtimeOps.ContainsKey(sKey.ToLower())) return;
			CRegistry.RemoveCUValue("runtime", sKey);
		}

	    /// <summary>
	    /// Overwrites the in-memory value with the registry's and returns true. It returns false if
	    /// the ID is not in the dictionary or the "runtime" key is missing.
	    /// </summary>
	    internal bool LoadKey(string sKey)
	    {
			if(_runtimeOps != null && _runtimeOps.ContainsKey(sKey.ToLower()) && CRegistry.ExistsCUKey("runtime"))
			{
				_runtimeOps[sKey.ToLower()] = CRegistry.GetCUValue("runtime", sKey);
				return true;
			}
			return false;
	    }
	    #endregion io methods

		/// <summary>
		/// Keys are lower-cased IDs; values are the stored strings, some of them already encrypted.
		/// </summary>
		private Dictionary<string, string> _runtimeOps;
	}


}

/*
 * Reads and writes string values under one per-product registry key,
 * Software\<manufacturer>\<productName>, in both the local machine and current user hives. The
 * public methods build the key path from registryHome plus an optional subkey. They pass it to
 * private helpers that open the hive key, act on it and swallow every exception. As a result,
 * failures show up as empty strings, false, null or no effect rather than as errors. Changing
 * manufacturer or productName sends every later call to a different key path. GetCUValueList and
 * SetCUValueList read or replace all values of one current-user subkey at once.
 */
using System.Collections.Generic;

using NLog;

using Microsoft.Win32;

namespace galvadex.Client.COMAddin.OL.Legacy.Utils
{
	public class CRegistry
	{
        /// <summary>
        /// Empty means not set, and the getter then falls back to the built-in default; assigning
        /// an empty string restores the default, while assigning null makes the getter return null.
        /// </summary>
        private static string _sManufaturer = string.Empty;
		public static string manufacturer
		{
			get
			{
                if (_sManufaturer != string.Empty) return _sManufaturer;
                return "galvadex";
			}
			set { _sManufaturer = value; }
		}

        /// <summary>
        /// Same empty-means-default rule as the manufacturer backing field.
        /// </summary>
        private static string _sProductName = string.Empty;
        public static string productName
        {
            get
            {
                if (_sProductName != string.Empty) return _sProductName;
                return "galvadex Toolbar for Outlook";
            }
            set { _sProductName = value; }
        }

        /// <summary>
        /// Relative key path used under both hives; manufacturer M and product P give Software\M\P.
        /// </summary>
        public static string registryHome
        {
            get { return "Software\\" + manufacturer + "\\" + productName; }
        }
        //
        #region LOW-LEVEL FUNCTIONS ABSTRACTION
        // Local Machine registry functions
        private static string GetHKLMValue(string sNode, string sKey) 
        {
            // A missing key or missing value leads to a null dereference that the catch absorbs,
            // so any failure reads as an empty string.
            try {
                using(RegistryKey reg = Registry.LocalMachine.OpenSubKey(sNode)) {
                    return reg.GetValue(sKey).ToString();
                }
            }
            catch {
                return string.Empty;
            }
        }
        private static void SetHKLMValue(string sNode, string sKey, string sValue) {
            try {
                // Opens the key writable; a missing key or denied access throws and is ignored, so
                // the value is not written and the key is not created.
                Registry.LocalMachine.OpenSubKey(sNode, true).SetValue(sKey, sValue);
            }
            catch {}
        }
        private static bool ExistsHKLMKey(string sKey) {
            try {
                // Existence test only; the opened key is not used further.
                return Registry.LocalMachine.OpenSubKey(sKey) != null;
            }
            catch {
                return false ;
            }
        }
        private static void CreateHKLMKey(string sKey) {
            if (ExistsHKLMKey(sKey)) return;
            // Skips keys already present; CreateSubKey failures, such as lacking rights on the
            // local machine hive, are swallowed and leave the key absent.
            try {
                Registry.LocalMachine.CreateSubKey(sKey);
            }
            catch {
            }
        }

        // Current User registry functions
        private static string GetHKCUValue(string sNode, string sKey) 
        {
            try
            {
                // The key is opened with write access, so a key that cannot be opened for writing
                // lands in the catch and also reads as empty.
                using (RegistryKey oRegistryKey = Registry.CurrentUser.OpenSubKey(sNode, true))
                {
                    // A missing key and a missing value both read as empty, indistinguishable from
                    // a stored empty string.
                    if (oRegistryKey == null) return string.Empty;
                    object o = oRegistryKey.GetValue(sKey);
                    if (o == null) return string.Empty;
                    string sValue = o.ToString();
                    oRegistryKey.Close();
                    return sValue;
                }
            }
            catch
            {
                return string.Empty;
            }
        }   // GetHKCUValue
        //
        private static bool RemoveHKCUValue(string sNode, string sKey)
        {
            try
            {
                using (RegistryKey oRegistryKey = Registry.CurrentUser.OpenSubKey(sNode, true))
                {
                    // A missing key counts as success since there is nothing to remove; false
                    // comes only from an exception.
                    if (oRegistryKey == null) return true;
                    // Checked first because DeleteValue on an absent name throws.
                    if (oRegistryKey.GetValue(sKey) != null) oRegistryKey.DeleteValue(sKey);
                    oRegistryKey.Close();
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }   // RemoveHKCUValue
        //
        private static void SetHKCUValue(string sNode, string sKey, string sValue)
        {
            try
            {
                using (RegistryKey oRegistryKey = Registry.CurrentUser.OpenSubKey(sNode, true))
                {
                    // Writes only into an existing key and creates nothing, so the key must
                    // already exist, for instance via CreateCUKey.
                    if (oRegistryKey == null) return;
                    oRegistryKey.SetValue(sKey, sValue);
                    oRegistryKey.Close();
                }
            }
            catch { }
        }   // SetHKCUValue
        //
        private static bool ExistsHKCUKey(string sKey) {
            try {
                // A missing key and any exception both yield false.
                using(RegistryKey oRegistryKey = Registry.CurrentUser.OpenSubKey(sKey, false))
                {
                    bool b = oRegistryKey != null;
                    oRegistryKey.Close();
                    return b;
                }
            }
            catch {
                return false ;
            }
        }
        //
        private static void CreateHKCUKey(string sKey)
        {
            // Skips creation when the key is already present; errors from CreateSubKey are
            // ignored.
            if (ExistsHKCUKey(sKey)) return;
            try
            {
                Registry.CurrentUser.CreateSubKey(sKey);
            }
            catch
            {
            }
        }

        #endregion

        #region MORE HIGH LEVEL FUNCTIONS

        //////////////////////////////
        // Local Machine Registry

        public static string GetLMValue(string sStrValue) 
        {
            return CRegistry.GetHKLMValue(CRegistry.registryHome, sStrValue);
        }
        /// <summary>
        /// sKey names a subkey below registryHome; sKey S reads from Software\M\P\S for
        /// manufacturer M and product P.
        /// </summary>
        public static string GetLMValue(string sKey, string sStrValue)   
        {
            return CRegistry.GetHKLMValue(CRegistry.registryHome+ "\\" + sKey, sStrValue);
        }

        public static void SetLMValue(string sStrValue, string sValue)  
        {
            CRegistry.SetHKLMValue(CRegistry.registryHome, sStrValue, sValue);
        }
        /// <summary>
        /// Like the other Set wrappers, this writes only into a subkey that already exists.
        /// </summary>
        public static void SetLMValue(string sKey, string sStrValue, string sValue)    
        {
            CRegistry.SetHKLMValue(CRegistry.registryHome+"\\"+sKey, sStrValue, sValue);
        }

        public static bool ExistsLMKey() 
        {
            return CRegistry.ExistsHKLMKey(CRegistry.registryHome) ;
        }
        public static bool ExistsLMKey(string sKey)   
        {
            return CRegistry.ExistsHKLMKey(CRegistry.registryHome + "\\" + sKey) ;
        }

        /// <summary>
        /// CreateSubKey also builds any missing intermediate keys, so this creates the full product
        /// path in one call.
        /// </summary>
        public static void CreateLMKey() 
        {
            if (!CRegistry.ExistsHKLMKey(CRegistry.registryHome)) CRegistry.CreateHKLMKey(CRegistry.registryHome) ;
        }
        public static void CreateLMKey(string sKey)
        {
            if (!CRegistry.ExistsHKLMKey(CRegistry.registryHome + "\\" + sKey)) CRegistry.CreateHKLMKey(CRegistry.registryHome + "\\" + sKey) ;
        }

        //////////////////////////////
        // Current User Registry

        public static string GetCUValue(string sStrValue) 
        {
            return CRegistry.GetHKCUValue(CRegistry.registryHome, sStrValue);
        }
        public static string GetCUValue(string sKey, string sStrValue)  
        {
            return CRegistry.GetHKCUValue(CRegistry.registryHome + "\\" + sKey, sStrValue);
        }

        public static void SetCUValue(string sStrValue, string sValue)  
        {
            CRegistry.SetHKCUValue(CRegistry.registryHome, sStrValue, sValue);
        }
        public static void SetCUValue(string sKey, string sStrValue, string sValue)  
        {
            CRegistry.SetHKCUValue(CRegistry.registryHome + "\\" + sKey, sStrValue, sValue);
        }

        /// <summary>
        /// Returns true when the value was deleted or was never there.
        /// </summary>
        public static bool RemoveCUValue(string sStrValue)
        {
            return CRegistry.RemoveHKCUValue(CRegistry.registryHome, sStrValue);
        }
        public static bool RemoveCUValue(string sKey, string sStrValue)
        {
            return CRegistry.RemoveHKCUValue(CRegistry.registryHome + "\\" + sKey, sStrValue);
        }

        /// <summary>
        /// Checks only the product key under the current user hive.
        /// </summary>
        public static bool ExistsCUKey() 
        {
            return CRegistry.ExistsHKCUKey(CRegistry.registryHome) ;
        }
        public static bool ExistsCUKey(string sKey)   
        {
            return CRegistry.ExistsHKCUKey(CRegistry.registryHome + "\\" + sKey) ;
        }

        public static void CreateCUKey() 
        {
            if (!CRegistry.ExistsHKCUKey(CRegistry.registryHome)) CRegistry.CreateHKCUKey(CRegistry.registryHome) ;
        }
        public static void CreateCUKey(string sKey)
        {
            if (!CRegistry.ExistsHKCUKey(CRegistry.registryHome + "\\" + sKey)) CRegistry.CreateHKCUKey(CRegistry.registryHome + "\\" + sKey) ;
        }

        //////////////////////////////
        public static Dictionary<string, string> GetCUValueList(string sKey)
        {
            try
            {
                // Returns null when the subkey does not exist or anything fails; an existing
                // subkey with no values gives an empty dictionary.
                RegistryKey oKey = Registry.CurrentUser.OpenSubKey(CRegistry.registryHome + "\\" + sKey);
                //
                if (oKey == null) return null;
                //
                Dictionary<string, string> list = new Dictionary<string, string>();
                //
                string[] asNames = oKey.GetValueNames();
                foreach (string sName in asNames)
                {
                    // Every value, whatever its registry type, is stored as its ToString text.
                    list.Add(sName, oKey.GetValue(sName).ToString());
                }
                return list;
            }
            catch { return null; }
        }   // GetCUValueList
        //
        public static void SetCUValueList(string sKey, Dictionary<string, string> list)
        {
            try
            {
                RegistryKey oKey = Registry.CurrentUser.OpenSubKey(CRegistry.registryHome + "\\" + sKey);
                // The existing subkey and everything beneath it are deleted first, so afterwards
                // the key holds exactly the pairs in list and no stale values.
                if (oKey != null) Registry.CurrentUser.DeleteSubKeyTree(CRegistry.registryHome + "\\" + sKey);
                //
                oKey = Registry.CurrentUser.CreateSubKey(CRegistry.registryHome + "\\" + sKey);
                // A null list throws here after the old key was deleted and recreated, and the
                // catch leaves an empty subkey.
                foreach (KeyValuePair<string, string> pair in list)
                {
                    oKey.SetValue(pair.Key, pair.Value);
                }
            }
            catch { }
        }   // SetCUValueList
        #endregion
    }
}

using Microsoft.Win32;
using System.Collections.Generic;

namespace galvadex.Utils
{
	/// <summary>
	/// Distribution of API calls for accessing the registry.
	/// </summary>
	public class CRegistry
	{
        #region Class Instance
        public CRegistry()
		{
			
		}
		#endregion

        #region Public Methods

        private static string _sManufaturer = string.Empty;
        /// <summary>
		/// Manufacturer name.
		/// </summary>
		public static string manufacturer
		{
			get
			{
				// An empty value means the default, so setting "" restores "galvadex".
				if (_sManufaturer != "")
					return _sManufaturer;
				else
					return "galvadex";
			}
			set
			{
				_sManufaturer = value;
			}
		}
		private static string _sProductName = string.Empty;
		/// <summary>
		/// Product descriptor
		/// </summary>
		public static string productName
		{
			get
			{
				// An empty value restores the default product name.
				if (_sProductName != "")
					return _sProductName;
				else
					return "galvadex Toolbar for Outlook";
			}
			set
			{
				_sProductName = value;
			}
		}

        /// <summary>
        /// With the defaults this is Software\galvadex\galvadex Toolbar for Outlook. Every public
        /// call builds its path under this key.
        /// </summary>
        public static string registryHome { get { return @"Software\" + manufacturer + @"\" + productName; } }

        /// <summary>
        /// Gets a string value from the current machine.
        /// </summary>
        /// <param name="sNode">Loction into the registry tree.</param>
        /// <param name="sKey">Item to retrieve.</param>
        /// <returns>The retrieved value.</returns>
        private static string GetHKLMValue(string sNode, string sKey)
        {
            try
            {
                // A missing node or value throws inside the try, so an empty string means either
                // missing or unreadable.
                using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(sNode))
                    return regKey.GetValue(sKey).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Sets value for current machine.
        /// </summary>
        /// <param name="sNode">Loction into the registry tree.</param>
        /// <param name="sKey">Item to modify.</param>
        /// <param name="sValue">Change to this value.</param>
        private static void SetHKLMValue(string sNode, string sKey, string sValue)
        {
            try
            {
                // The key is opened writable. A missing node or denied access makes the write fail
                // without any error reaching the caller.
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(sNode, true);
                rk.SetValue(sKey, sValue);
            }
            catch
            {
                // Consume any exceptions.
            }
        }

        /// <summary>
        /// Returns a value stating if the key exists.
        /// </summary>
        /// <param name="sKey">Key to verify.</param>
        /// <returns>true if exits, false otherwise.</returns>
        private static bool ExistsHKLMKey(string sKey)
        {
            try
            {
                // Any failure to open, including denied access, is reported as "does not exist".
                return (Registry.LocalMachine.OpenSubKey(sKey) != null);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Creates a subkey.
        /// </summary>
        /// <param name="sKey">Name of subkey.</param>
        private static void CreateHKLMKey(string sKey)
        {
            if (ExistsHKLMKey(sKey))
                return;

            try
            {
                // CreateSubKey also creates any missing parent keys along the path.
                Registry.LocalMachine.CreateSubKey(sKey);
            }
            catch
            {
                // Consume any exceptions.
            }
        }

        /// <summary>
        /// Gets a value from the registry.
        /// </summary>
        /// <param name="sNode">Location into the registry tree.</param>
        /// <param name="sKey">Registry key to retrieve.</param>
        /// <returns></returns>
        private static string GetHKCUValue(string sNode, string sKey)
        {
            try
            {
                // The key is opened writable even just to read, so read-only access fails and
                // yields an empty string.
                using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(sNode, true))
                {
                    if (regKey == null) return string.Empty;

                    object oValue = regKey.GetValue(sKey);
                    if (oValue == null) return string.Empty;

                    string sReturn = oValue.ToString();
                    regKey.Close();
                    return sReturn;
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Removes a value from the registry.
        /// </summary>
        /// <param name="sNode">Loction into the registry tree.</param>
        /// <param name="sKey">Item to modify.</param>
        private static bool RemoveHKCUValue(string sNode, string sKey)
        {
            try
            {
                using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(sNode, true))
                {
                    // A missing node counts as success, since there is nothing to remove. False
                    // only means an exception happened.
                    if (regKey == null) return true;

                    if (regKey.GetValue(sKey) != null)
                        regKey.DeleteValue(sKey);

                    regKey.Close();
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sets value for current user.
        /// </summary>
        /// <param name="sNode">Loction into the registry tree.</param>
        /// <param name="sKey">Item to modify.</param>
        /// <param name="sValue">Change to this value.</param>
        private static void SetHKCUValue(string sNode, string sKey, string sValue)
        {
            try
            {
                using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(sNode, true))
                {
                    // When the node is missing nothing is written. Callers must create the key
                    // first, for example with CreateCUKey.
                    if (regKey == null) return;
                    regKey.SetValue(sKey, sValue);
                    regKey.Close();
                }
            }
            catch
            {
                // Consume any exceptions.
            }
        }

        /// <summary>
        /// Returns a value stating if the key exists.
        /// </summary>
        /// <param name="sKey">Key to verify.</param>
        /// <returns>true if exits, false otherwise.</returns>
        private static bool ExistsHKCUKey(string sKey)
        {
            try
            {
                // When the key is missing, rk is null and Close throws. The catch then returns
                // false.
                using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(sKey, false))
                {
                    bool bResult = (rk != null);
                    rk.Close();
                    return bResult;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Creates a subkey.
        /// </summary>
        /// <param name="sKey">Name of subkey.</param>
        private static void CreateHKCUKey(string sKey)
        {
            if (ExistsHKCUKey(sKey))
                return;

            try
            {
                // Intermediate keys are created as needed. Failures, such as denied access, are
                // discarded.
                Registry.CurrentUser.CreateSubKey(sKey);
            }
            catch
            {
                // Consume any exceptions.
            }
        }

        #endregion

        #region Public Calls

        /// <summary>
        /// Gets a value from the current machine.
        /// </summary>
        /// <param name="sStrValue">Value to retrieve.</param>
        /// <returns>The retrieved value.</returns>
        public static string GetLMValue(string sStrValue)
        {
            return GetHKLMValue(registryHome, sStrValue);
        }

        /// <summary>
        /// Gets a value from the current machine.
        /// </summary>
        /// <param name="sKey">Key to where the value is located.</param>
        /// <param name="sStrValue">Value to retrieve.</param>
        /// <returns>The retrieved value.</returns>
        public static string GetLMValue(string sKey, string sStrValue)
        {
            return GetHKLMValue(registryHome + "\\" + sKey, sStrValue);
        }

        /// <summary>
        /// Sets value for current machine.
        /// </summary>
        /// <param name="sStrValue">Name of value to modify.</param>
        /// <param name="sValue">Change to this value.</param>
        public static void SetLMValue(string sStrValue, string sValue)
        {
            SetHKLMValue(registryHome, sStrValue, sValue);
        }

        /// <summary>
        /// Sets value for current machine.
        /// </summary>
        /// <param name="sKey">Key to where the value is located.</param>
        /// <param name="sStrValue">Name of value to modify.</param>
        /// <param name="sValue">Change to this value.</param>
        public static void SetLMValue(string sKey, string sStrValue, string sValue)
        {
            SetHKLMValue(registryHome + "\\" + sKey, sStrValue, sValue);
        }

        /// <summary>
        /// Returns a value stating if the home key exists.
        /// </summary>
        /// <returns>true if exits, false otherwise.</returns>
        public static bool ExistsLMKey()
        {
            return ExistsHKLMKey(registryHome);
        }

        /// <summary>
        /// Returns a value stating if the key exists.
        /// </summary>
        /// <param name="sKey">Key to verify.</param>
        /// <returns>true if exits, false otherwise.</returns>
        public static bool ExistsLMKey(string sKey)
        {
            return ExistsHKLMKey(registryHome + "\\" + sKey);
        }

        /// <summary>
        /// Creates the home key if it does not exist.
        /// </summary>
        public static void CreateLMKey()
        {
            // Creation happens only when the existence check fails. That check also treats denied
            // access as "missing".
            if (!ExistsHKLMKey(registryHome))
                CreateHKLMKey(registryHome);
        }

        /// <summary>
        /// Creates a subkey.
        /// </summary>
        /// <param name="sKey">Name of subkey.</param>
        public static void CreateLMKey(string sKey)
        {
            if (!ExistsHKLMKey(registryHome + "\\" + sKey))
                CreateHKLMKey(registryHome + "\\" + sKey);
        }

        /// <summary>
        /// Gets a value from the registry.
        /// </summary>
        /// <param name="sStrValue">Value to retrieve.</param>
        /// <returns></returns>
        public static string GetCUValue(string sStrValue)
        {
            return GetHKCUValue(registryHome, sStrValue);
        }

        /// <summary>
        /// Gets a value from the registry.
        /// </summary>
        /// <param name="sKey">SubKey to retrieve.</param>
        /// <param name="sStrValue">Value to retrieve.</param>
        /// <returns></returns>
        public static string GetCUValue(string sKey, string sStrValue)
        {
            return GetHKCUValue(registryHome + "\\" + sKey, sStrValue);
        }

        /// <summary>
        /// Sets value for current user.
        /// </summary>
        /// <param name="sStrValue">Name of value to modify.</param>
        /// <param name="sValue">Change to this value.</param>
        public static void SetCUValue(string sStrValue, string sValue)
        {
            SetHKCUValue(registryHome, sStrValue, sValue);
        }

        /// <summary>
        /// Sets value for current user.
        /// </summary>
        /// <param name="sKey">SubKey where value is found.</param>
        /// <param name="sStrValue">Name of value to modify.</param>
        /// <param name="sValue">Change to this value.</param>
        public static void SetCUValue(string sKey, string sStrValue, string sValue)
        {
            SetHKCUValue(registryHome + "\\" + sKey, sStrValue, sValue);
        }

        /// <summary>
        /// Removes a value from the registry.
        /// </summary>
        /// <param name="sStrValue">Name of value to remove.</param>
        public static bool RemoveCUValue(string sStrValue)
        {
            return RemoveHKCUValue(registryHome, sStrValue);
        }

        /// <summary>
        /// Removes a value from the registry.
        /// </summary>
        /// <param name="sKey">SubKey where value is found.</param>
        /// <param name="sStrValue">Name of value to modify.</param>
        public static bool RemoveCUValue(string sKey, string sStrValue)
        {
            return RemoveHKCUValue(registryHome + "\\" + sKey, sStrValue);
        }

        /// <summary>
        /// Returns a value stating if the home key exists.
        /// </summary>
        /// <returns>true if exits, false otherwise.</returns>
        public static bool ExistsCUKey()
        {
            return ExistsHKCUKey(registryHome);
        }

        /// <summary>
        /// Returns a value stating if the key exists.
        /// </summary>
        /// <param name="sKey">Key to verify.</param>
        /// <returns>true if exits, false otherwise.</returns>
        public static bool ExistsCUKey(string sKey)
        {
            return ExistsHKCUKey(registryHome + "\\" + sKey);
        }

        /// <summary>
        /// Creates the home key if it does not exist.
        /// </summary>
        public static void CreateCUKey()
        {
            // Creation happens only when the home key is not found under the current user.
            if (!ExistsHKCUKey(registryHome))
                CreateHKCUKey(registryHome);
        }

        /// <summary>
        /// Creates a subkey.
        /// </summary>
        /// <param name="sKey">Name of subkey.</param>
        public static void CreateCUKey(string sKey)
        {
            if (!ExistsHKCUKey(registryHome + "\\" + sKey))
                CreateHKCUKey(registryHome + "\\" + sKey);
        }

        /// <summary>
        /// Retrieves a list of values from the registry.
        /// </summary>
        /// <param name="sKey">Name of key that has the values.</param>
        /// <returns>Lit of values.</returns>
        public static Dictionary<string, string> GetCUValueList(string sKey)
        {
            try
            {
                var reg = Registry.CurrentUser.OpenSubKey(registryHome + "\\" + sKey);
                // Null means the key is missing or reading failed. A key with no values gives an
                // empty dictionary.
                if (reg == null) return null;

                Dictionary<string, string> list = new Dictionary<string, string>();
                foreach (var caption in reg.GetValueNames())
                    list.Add(caption, reg.GetValue(caption).ToString());

                return list;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Writes a list of values into the registry.
        /// </summary>
        /// <param name="sKey">Key to store list under.</param>
        /// <param name="list">List of values to store.</param>
        public static void SetCUValueList(string sKey, Dictionary<string, string> list)
        {
            try
            {
                var reg = Registry.CurrentUser.OpenSubKey(registryHome + "\\" + sKey);
                if (reg != null)
                    Registry.CurrentUser.DeleteSubKeyTree(registryHome + "\\" + sKey);

                // The key is recreated before the list is read. If the list is null the key stays,
                // but empty.
                reg = Registry.CurrentUser.CreateSubKey(registryHome + "\\" + sKey);
                foreach (var item in list)
                    reg.SetValue(item.Key, item.Value);
            }
            catch
            {
                // Consume any exceptions.
            }
        }



        #endregion
    }
}

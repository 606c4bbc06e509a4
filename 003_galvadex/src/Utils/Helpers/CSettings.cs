using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace galvadex.Utils.Helpers
{
    /// <summary>
    /// Typed settings kept in the registry under HKCU, in a sub key (the section) of the registry
    /// key, one string value per setting named after its ID. A setting that is not stored reads as
    /// its DefaultValue.
    /// </summary>
    public class CSettings<TEnum>
    {
        private readonly Dictionary<TEnum, CSetting<TEnum>> _settings;
        private readonly string _sKeyPath;
        private readonly Dictionary<TEnum, object> _values = new Dictionary<TEnum, object>();

        public CSettings(string sSection, ESettingRepository eRepository,
            Dictionary<TEnum, CSetting<TEnum>> settings, string sRegistryKey, bool bCurrentUser)
        {
            _settings = settings;
            _sKeyPath = sRegistryKey + "\\" + sSection;
        }

        public TValue Get<TValue>(TEnum id)
        {
            object value;
            lock (_values)
            {
                if (!_values.TryGetValue(id, out value))
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(_sKeyPath, false))
                        value = key?.GetValue(id.ToString());
                    _values[id] = value;
                }
            }
            return (TValue)Convert.ChangeType(value ?? _settings[id].DefaultValue, typeof(TValue));
        }

        /// <summary>
        /// Keeps the value; with bSave it is written to the registry too.
        /// </summary>
        public void Set(TEnum id, object value, bool bSave)
        {
            lock (_values)
                _values[id] = value;
            if (!bSave)
                return;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(_sKeyPath))
            {
                if (value == null)
                    key.DeleteValue(id.ToString(), false);
                else
                    key.SetValue(id.ToString(), Convert.ToString(value), RegistryValueKind.String);
            }
        }
    }
}

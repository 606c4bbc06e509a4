using System;
using System.Collections.Generic;
using Microsoft.Win32;

using galvadex.Security;

namespace galvadex.Utils.Helpers
{
    /// <summary>
    /// Typed settings kept in a section of the repository: in the registry, a sub key of the
    /// registry key (under HKCU, or HKLM when bCurrentUser is false), with one value per setting
    /// named after its ID. A setting that is not stored reads as its DefaultValue; an encrypted
    /// one is kept through CCryptoEngine.EncryptStr/DecryptStr, a list as a multi-string value.
    /// The client has no database, so the DB repository is not supported here.
    /// </summary>
    public class CSettings<TEnum>
    {
        private readonly string _sSection;
        private readonly ESettingRepository _eRepository;
        private readonly Dictionary<TEnum, CSetting<TEnum>> _settings;
        private readonly string _sRegistryKey;
        private readonly bool _bCurrentUser;
        private readonly Dictionary<TEnum, object> _values = new Dictionary<TEnum, object>();

        public CSettings(string sSection, ESettingRepository eRepository,
            Dictionary<TEnum, CSetting<TEnum>> settings, string sRegistryKey, bool bCurrentUser)
        {
            if (eRepository != ESettingRepository.Registry)
                throw new NotSupportedException("Settings repository not supported: " + eRepository);

            _sSection = sSection;
            _eRepository = eRepository;
            _settings = settings;
            _sRegistryKey = sRegistryKey;
            _bCurrentUser = bCurrentUser;
        }

        private RegistryKey Root
        {
            get { return _bCurrentUser ? Registry.CurrentUser : Registry.LocalMachine; }
        }

        private string KeyPath
        {
            get { return _sRegistryKey + "\\" + _sSection; }
        }

        public TValue Get<TValue>(TEnum id)
        {
            CSetting<TEnum> setting = _settings[id];
            object value;
            lock (_values)
            {
                if (!_values.TryGetValue(id, out value))
                {
                    value = Read(setting);
                    _values[id] = value;
                }
            }

            if (value == null)
                value = setting.DefaultValue;
            if (value == null || value is TValue)
                return (TValue)value;
            return (TValue)Convert.ChangeType(value, typeof(TValue));
        }

        /// <summary>
        /// Keeps the value; with bSave it is written to the repository too.
        /// </summary>
        public void Set(TEnum id, object value, bool bSave)
        {
            CSetting<TEnum> setting = _settings[id];
            lock (_values)
            {
                _values[id] = value;
            }

            if (bSave)
                Write(setting, value);
        }

        private object Read(CSetting<TEnum> setting)
        {
            using (RegistryKey key = Root.OpenSubKey(KeyPath, false))
            {
                if (key == null)
                    return null;

                object stored = key.GetValue(setting.ID.ToString());
                if (stored == null)
                    return null;

                if (setting.IsSingle)
                {
                    string s = stored.ToString();
                    return setting.IsEncrypted ? CCryptoEngine.DecryptStr(s) : s;
                }

                string[] list = stored as string[] ?? new[] { stored.ToString() };
                if (setting.IsEncrypted)
                    list = Array.ConvertAll(list, CCryptoEngine.DecryptStr);
                return list;
            }
        }

        private void Write(CSetting<TEnum> setting, object value)
        {
            using (RegistryKey key = Root.CreateSubKey(KeyPath))
            {
                string name = setting.ID.ToString();
                if (value == null)
                {
                    key.DeleteValue(name, false);
                    return;
                }

                if (setting.IsSingle)
                {
                    string s = Convert.ToString(value);
                    key.SetValue(name, setting.IsEncrypted ? CCryptoEngine.EncryptStr(s) : s, RegistryValueKind.String);
                    return;
                }

                List<string> list = new List<string>();
                foreach (object item in (System.Collections.IEnumerable)value)
                    list.Add(setting.IsEncrypted ? CCryptoEngine.EncryptStr(Convert.ToString(item)) : Convert.ToString(item));
                key.SetValue(name, list.ToArray(), RegistryValueKind.MultiString);
            }
        }
    }
}

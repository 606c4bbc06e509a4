/*
 * Holds the e2CAS service URL as a registry-backed setting. Url reads and writes through a lazily
 * built CSettings instance named "PENDirAPISettings", which receives the Settings table and the
 * RegistryKey path when first used.
 */
using System.Collections.Generic;
using galvadex.Utils.Helpers;

namespace galvadex.Client.e2CAS.API
{
    public class CE2CASServicesSettings
    {
        public static string Url
        {
            get { return Instance.Get<string>(EE2CASServicesSetting.Url); }
            set { Instance.Set(EE2CASServicesSetting.Url, value, true); }
        }

        enum EE2CASServicesSetting { Url }

        private static CSettings<EE2CASServicesSetting> _instance;
        /// <summary>
        /// Built on first access; RegistryKey and Settings are passed at that moment, so changing
        /// RegistryKey afterwards does not affect the instance already created.
        /// </summary>
        private static CSettings<EE2CASServicesSetting> Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CSettings<EE2CASServicesSetting>(
                        "PENDirAPISettings",
                        ESettingRepository.Registry,
                        Settings,
                        RegistryKey,
                        true);
                }

                return _instance;
            }
        }

        /// <summary>
        /// Single-entry table for Url: a fixed default address, one value, stored unencrypted.
        /// </summary>
        static Dictionary<EE2CASServicesSetting, CSetting<EE2CASServicesSetting>> Settings =
            new Dictionary<EE2CASServicesSetting, CSetting<EE2CASServicesSetting>>
            {
                {
                    EE2CASServicesSetting.Url,
                    new CSetting<EE2CASServicesSetting>
                    {
                        ID = EE2CASServicesSetting.Url,
                        DefaultValue = "https://secure.galvadex.example/e2cas/api/directory.aspx", 
                        IsSingle = true, 
                        IsEncrypted = false
                    }
                }
            };

        public static string RegistryKey = @"Software\galvadex";
    }
}

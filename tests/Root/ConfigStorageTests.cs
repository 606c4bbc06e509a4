/*
 * Saves CConfig data to the current-user registry under a product name unique to each test, then
 * reads it back by hand. Settings are decrypted from the "settings" value and parsed into a new
 * CClientSettings. Activations are loaded from the profile's accounts list with their PEN
 * resolved. The product name is set before the key is created, and Dispose deletes the key tree
 * and clears the name.
 */
using System;
using galvadex.Client;
using galvadex.Client.COMAddin.OL.Legacy.Security;
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using Microsoft.Win32;
using Xunit;

namespace Tests.Root
{
    /// <summary>
    /// CConfig's storage in Mono's registry, under a product key of its own that is removed afterwards.
    /// </summary>
    [Collection("CConfig")]
    public class ConfigStorageTests : IDisposable
    {
        public ConfigStorageTests()
        {
            // A new guid per test keeps each test's data in its own registry key.
            CRegistry.productName = "Tests.Root " + Guid.NewGuid().ToString("N");
            CRegistry.CreateCUKey();
            // set by the add-in at start-up; loaded activations get their cache folder under it
            MelraRia.ClientLib.ZendaVoClient.LocalCacheRootPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Tests.Root.cache");
        }

        public void Dispose()
        {
            // Passing false means an already-missing key is not treated as an error.
            Registry.CurrentUser.DeleteSubKeyTree(CRegistry.registryHome, false);
            CRegistry.productName = string.Empty;
        }

        [Fact]
        public void SavedSettingsAreLoadedBack()
        {
            var saved = new CClientSettings { LoggingLevel = "Warn", useSystemProxy = true, disableFirstTimeActions = true };

            CConfig.SaveSettings(saved);
            var loaded = new CClientSettings();
            // The stored value is encrypted, so it is decrypted with CCryptoEngine before
            // Initialize parses it.
            loaded.Initialize(CCryptoEngine.Decrypt(CRegistry.GetCUValue("settings")));

            Assert.Equal("Warn", loaded.LoggingLevel);
            Assert.True(loaded.useSystemProxy);
            Assert.True(loaded.disableFirstTimeActions);
        }

        [Fact]
        public void CommittedPreferencesKeepWhatTheFormDoesNotShow()
        {
            // A flag the preferences form does not edit, which CommitChanges must write back
            // unchanged.
            CConfig.settings.firstActionsFlags = EFirstActionTutorial.fatOpenSelretec;
            var preferences = new galvadex.Client.COMAddin.OL.ViewModels.Preferences();
            preferences.Load();

            preferences.CommitChanges();
            var loaded = new CClientSettings();
            loaded.Initialize(CCryptoEngine.Decrypt(CRegistry.GetCUValue("settings")));

            Assert.Equal(EFirstActionTutorial.fatOpenSelretec, loaded.firstActionsFlags);
        }

        [Fact]
        public void CommittedPreferencesKeepQueueMonitorOffAndBrowserPath()
        {
            // Queue monitor off and a specific browser path, both set in CConfig first. The commit
            // below must keep them.
            CConfig.settings.useQueueMonitor = false;
            CConfig.settings.useDefaultBrowser = false;
            CConfig.settings.specifiedBrowserEXELocation = "/opt/browser/run";
            var preferences = new galvadex.Client.COMAddin.OL.ViewModels.Preferences();
            preferences.Load();

            preferences.CommitChanges();
            var loaded = new CClientSettings();
            loaded.Initialize(CCryptoEngine.Decrypt(CRegistry.GetCUValue("settings")));

            Assert.False(loaded.useQueueMonitor);
            Assert.Equal("/opt/browser/run", loaded.specifiedBrowserEXELocation);
        }

        [Fact]
        public void RegisteredActivationIsLoadedBackWithItsPen()
        {
            string penGuid = Guid.NewGuid().ToString();
            var pen = new CPEN("Portal", penGuid);
            var pens = new CPENList();
            pens.Add(pen);
            // The second argument is the PEN guid, by which Load later finds this PEN in the list
            // passed to it.
            var act = new CActivation("user@mail.example", penGuid, "https://pen.mail.example/services/services.aspx");
            act.SetPEN(pen);

            CConfig.RegisterActivation(act);
            var loaded = new CActivationList();
            // Activations are stored under "accounts\" plus the current profile name. Load needs
            // the PEN list to restore each activation's PEN.
            loaded.Load(CRegistry.GetCUValueList("accounts\\" + CConfig.currentProfileName), pens);

            var back = loaded.GetActivationByGUID(act.guid);
            Assert.Equal("user@mail.example", back.email);
            Assert.Equal("Portal", back.pen.penName);
        }
    }
}

/*
 * Reads the API and settings version numbers from response headers and checks the reported API
 * version against a minimum. The settings versions let callers notice when cached settings are out
 * of date.
 */
using System;
using NLog;
using System.Collections.Generic;
using System.Linq;
using RestSharp;

namespace MelraRia.ClientLib
{
    public class ZendaVoClientStatus
    {
        static Logger logger = LogManager.GetCurrentClassLogger();

        public string MessageApiVersion { get; private set; }
        public int SettingsVersion { get; private set; }
        public int UserSettingsVersion { get; private set; }

        public ZendaVoClientStatus(string messageApiVersion, int settingsVersion, int userSettingsVersion)
        {
            MessageApiVersion = messageApiVersion;
            SettingsVersion = settingsVersion;
            UserSettingsVersion = userSettingsVersion;
        }

        public static ZendaVoClientStatus FromHeaders(IList<Parameter> headers)
        {
            // Any of the three headers may be missing. A missing version string becomes empty, and
            // missing settings versions become -1.
            var messageApiVersion = headers.FirstOrDefault(h => h.Name == "x-sm-msgapi-version");
            var settingsVersion = headers.FirstOrDefault(h => h.Name == "x-sm-service-settings-version");
            var userSettingsVersion = headers.FirstOrDefault(h => h.Name == "x-sm-user-settings-version");

            // This logs the header Parameter objects themselves, not the parsed values.
            logger.Trace($"Connected to message api service version: {messageApiVersion}, settings version: {settingsVersion}, user settings: {userSettingsVersion}.");
            return new ZendaVoClientStatus(
                messageApiVersion != null ? Convert.ToString(messageApiVersion.Value) : string.Empty,
                settingsVersion != null ? Convert.ToInt32(settingsVersion.Value) : -1,
                userSettingsVersion != null ? Convert.ToInt32(userSettingsVersion.Value) : -1);
        }

        /// <summary>
        /// Returns true when the server version is at least major.minor.patch.
        /// </summary>
        public bool TestApiVersion(int major, int minor, int patch)
        {
            logger.Trace($"Testing api version. Requested {major}.{minor}.{patch}. Current: {MessageApiVersion}.");
            var vers = MessageApiVersion?.Split('.');
            if (vers == null || vers.Length != 4)
                return false;

            int serverMajor, serverMinor, serverPatch;
            if (int.TryParse(vers[0], out serverMajor) &&
                int.TryParse(vers[1], out serverMinor) &&
                int.TryParse(vers[2], out serverPatch))
            {
                if (serverMajor > major)
                    return true;

                if (serverMajor == major && serverMinor > minor)
                    return true;

                if (serverMajor == major && serverMinor == minor && serverPatch >= patch)
                    return true;
            }

            return false;
        }
    }
}

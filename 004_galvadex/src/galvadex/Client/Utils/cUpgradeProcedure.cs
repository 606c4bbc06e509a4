/*
 * Applies a pending upgrade step to stored settings. When the current-user "cpguid" value does not
 * decrypt, it encrypts four current-user registry values in place and reports success. When it
 * already decrypts, no method is chosen and the call returns false with an unsupported-method
 * message. FlagUpgradeMethod writes an encrypted method name to upgrade.dat in the data folder.
 */
using System;
using galvadex.Utils;
using CfsHelper = galvadex.Client.COMAddin.OL.Legacy.Utils.CfsHelper;
using System.IO;
using galvadex.Services;
using galvadex.Security;
namespace galvadex.Client.Utils
{
    public class CUpgradeProcedure
    {
        public static bool ApplyPendingUpgradeMethod(string sDataFolder, out string sErr)
        {
            sErr = "";
            string sUM = "";
            string sUMFile = "";

            // A null or empty cpguid also counts as not encrypted, so it selects encryption as
            // well.
            if (!CheckIfStringIsEncrypted(CRegistry.GetCUValue("cpguid")))
            {
                sUM = "registry-encrypt";
            }

            if (sUM == "registry-encrypt")
            {
                if (!TryEncryptRegistry(out sErr))
                    return false;

                if (sUMFile.Length > 0 && File.Exists(sUMFile))
                    File.Delete(sUMFile);

                return true;
            }
            else
            {
                sErr = string.Format("The upgrade method '{0}' is not supported by this version of the Toolbar", sUM);
                return false;
            }
        }

        /// <summary>
        /// Any exception from encryption is logged and turned into error text, so the caller gets
        /// false instead of an exception.
        /// </summary>
        private static bool TryEncryptRegistry(out string sErr) 
        {
            sErr = "";
            try
            {
                EncryptRegistry();
                return true;
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                sErr = "Unexpected error applying upgrade method. Msg: " + ex.Message;
            }

            return false;
        }

        /// <summary>
        /// A value counts as encrypted only if Decrypt completes without throwing; null or empty is
        /// never treated as encrypted.
        /// </summary>
        private static bool CheckIfStringIsEncrypted(string sValue)
        {
            if (sValue == null || sValue == string.Empty)
                return false;

            try
            {
                CCryptoEngine.Decrypt(sValue);
                return true;
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Only "activations" is tested; if it already decrypts, none of the four values are
        /// rewritten, so the four are expected to change together.
        /// </summary>
        private static void EncryptRegistry()
        {
            string sa = CRegistry.GetCUValue("activations");
            string sb = CRegistry.GetCUValue("cpguid");
            string sc = CRegistry.GetCUValue("services");
            string sd = CRegistry.GetCUValue("settings");

            if (!CheckIfStringIsEncrypted(sa))
            {
                sa = CCryptoEngine.Encrypt(sa);
                sb = CCryptoEngine.Encrypt(sb);
                sc = CCryptoEngine.Encrypt(sc);
                sd = CCryptoEngine.Encrypt(sd);

                CRegistry.SetCUValue("activations", sa);
                CRegistry.SetCUValue("cpguid", sb);
                CRegistry.SetCUValue("services", sc);
                CRegistry.SetCUValue("settings", sd);
            }

        }

        /// <summary>
        /// The file content is the method name after encryption, not plain text.
        /// </summary>
        public static void FlagUpgradeMethod(string sDataFolder, string sMethod)
        {
            CfsHelper.SaveFileContent(Path.Combine(sDataFolder, "upgrade.dat"), CCryptoEngine.Encrypt(sMethod));
        }
    }
}

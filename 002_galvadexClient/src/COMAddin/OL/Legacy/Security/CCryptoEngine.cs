/*
 * Provides static symmetric encryption, salted password hashing and small string-token helpers
 * built on .NET cryptography. The algorithm is read from PortalContext.Settings on every call
 * through CryptoMethod and HashMethod, so encryption and decryption must run under the same
 * setting. Most public entry points come in pairs: the plain ones use the Key and Vector
 * properties, which are seeded into the settings from the static arrays, and the Base variants use
 * those static arrays directly. Both encryptors append a freshly generated IV after the
 * ciphertext, and both decryptors take the last Vector-length bytes back off as the IV.
 */
using galvadex.Client.COMAddin.OL.Legacy.Utils;
using System;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace galvadex.Client.COMAddin.OL.Legacy.Security
{
    public class CCryptoEngine
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger(); 

        /// <summary>
        /// Fallback IV array of 16 bytes. Decryption uses only its length, to decide how many
        /// trailing bytes are the IV; encryption always makes its own IV.
        /// </summary>
        protected static byte[] _Vector = new byte[16];
        /// <summary>
        /// Fallback 32-byte key, used directly by the Base methods and copied into the settings by
        /// Key when none is stored there.
        /// </summary>
        protected static byte[] _Key = new byte[32];
        /// <summary>
        /// Set by Method and exposed through isControlled; nothing shown here resets it.
        /// </summary>
        protected static bool _isControlled = false;

        /// <summary>
        /// Stored in the settings by Description text, which here equals the member name; Method1
        /// selects SHA-1 and Method2 SHA-256 in GetHashAlgorithm.
        /// </summary>
        public enum EHashMethod
        {
            [Description("Method1")] Method1 = 0,
            [Description("Method2")] Method2 = 1,
        }

        /// <summary>
        /// Method1 selects RijndaelManaged and Method2 AesCryptoServiceProvider; with their default
        /// block size both give a 16-byte IV.
        /// </summary>
        public enum ECryptoMethod
        {
            [Description("Method1")] Method1 = 0,
            [Description("Method2")] Method2 = 1,
        }

        protected CCryptoEngine() { }

        /// <summary>
        /// Persists the choice as its Description string. The protected getter falls back to
        /// Method1 when the stored string is null, empty or whitespace, and it is re-read on every
        /// encryption and decryption.
        /// </summary>
        public static ECryptoMethod CryptoMethod
        {
            set { PortalContext.Settings.CryptoMethodStr = CEnumHelper.GetEnumDescription(value); }
            protected get
            {
                if (!String.IsNullOrWhiteSpace(PortalContext.Settings.CryptoMethodStr))
                    return CEnumHelper.GetEnumValue<ECryptoMethod>(PortalContext.Settings.CryptoMethodStr);
                return ECryptoMethod.Method1;
            }
        }

        /// <summary>
        /// Same pattern as CryptoMethod for the hash choice; changing it changes every hash
        /// GeneratePasswordHash makes, so stored hashes only verify under the method they were made
        /// with.
        /// </summary>
        public static EHashMethod HashMethod
        {
            set { PortalContext.Settings.HashMethodStr = CEnumHelper.GetEnumDescription(value); }
            protected get
            {
                if (!String.IsNullOrWhiteSpace(PortalContext.Settings.HashMethodStr))
                    return CEnumHelper.GetEnumValue<EHashMethod>(PortalContext.Settings.HashMethodStr);
                return EHashMethod.Method1;
            }
        }

        /// <summary>
        /// On first read while the settings hold no IV, stores a copy of _Vector there; afterwards
        /// returns the settings value.
        /// </summary>
        protected static byte[] Vector
        {
            get
            {
                if (PortalContext.Settings.Vector != null)
                    return PortalContext.Settings.Vector;

                PortalContext.Settings.Vector = new byte[_Vector.Length];
                Array.Copy(_Vector, PortalContext.Settings.Vector, _Vector.Length);
                return PortalContext.Settings.Vector;
            }
        }

        /// <summary>
        /// On first read while the settings hold no key, stores a copy of _Key there; afterwards
        /// returns the settings value.
        /// </summary>
        protected static byte[] Key
        {
            get
            {
                if (PortalContext.Settings.Key != null)
                    return PortalContext.Settings.Key;

                PortalContext.Settings.Key = new byte[_Key.Length];
                Array.Copy(_Key, PortalContext.Settings.Key, _Key.Length);
                return PortalContext.Settings.Key;
            }
        }

        /// <summary>
        /// Builds an encryptor for the configured algorithm from the given key and a new random IV,
        /// handed back through _IV so the caller can store it; encrypting the same input twice
        /// gives different output. If CryptoMethod matches neither case, both results stay null.
        /// </summary>
        private static ICryptoTransform GetEncryptor(byte[] _key, out byte[] _IV)
        {
            _IV = null;
            ICryptoTransform oTransform = null;

            switch (CryptoMethod)
            {
                case ECryptoMethod.Method1:
                    {
                        RijndaelManaged tdes = new RijndaelManaged();
                        tdes.GenerateIV();
                        _IV = tdes.IV;
                        oTransform = tdes.CreateEncryptor(_key, _IV);
						break;
                   }

                case ECryptoMethod.Method2:
                    {
                        AesCryptoServiceProvider tdes = new AesCryptoServiceProvider();
                        tdes.GenerateIV();
                        _IV = tdes.IV;
                        oTransform = tdes.CreateEncryptor(_key, _IV);
                        break;
                    }
            }
            return oTransform;
        }

        /// <summary>
        /// Builds the matching decryptor from the key and the IV recovered from the end of the
        /// data; the algorithm must be the one that encrypted it.
        /// </summary>
        private static ICryptoTransform GetDecryptor(byte[] _key, byte[] _vector)
        {
            ICryptoTransform oTransform = null;

            switch (CryptoMethod)
            {
                case ECryptoMethod.Method1:
                    {
                        RijndaelManaged tdes = new RijndaelManaged();
                        tdes.KeySize = tdes.KeySize;
                        oTransform = tdes.CreateDecryptor(_key, _vector);
                        break;
                    }

                case ECryptoMethod.Method2:
                    {
                        AesCryptoServiceProvider tdes = new AesCryptoServiceProvider();
                        tdes.KeySize = tdes.KeySize;
                        oTransform = tdes.CreateDecryptor(_key, _vector);
                        break;
                    }
            }
            return oTransform;
        }

        /// <summary>
        /// Returns SHA-1 (20-byte digest) for Method1 or SHA-256 (32-byte digest) for Method2, and
        /// null for any other value.
        /// </summary>
        private static HashAlgorithm GetHashAlgorithm()
        {
            HashAlgorithm oHashAlgorithm = null;

            switch (HashMethod)
            {
                case EHashMethod.Method1:
                    oHashAlgorithm = new SHA1Managed();
                    break;

                case EHashMethod.Method2:
                    oHashAlgorithm = new SHA256CryptoServiceProvider();
                    break;
            }
            return oHashAlgorithm;
        }

        /// <summary>
        /// Pair Encrypt with Decrypt and EncryptBase with DecryptBase, because the two families use
        /// different key sources.
        /// </summary>
        public static string Encrypt(string src)
        {
            return Encrypt(src, Key, Vector);
        }

        public static string EncryptBase(string src)
        {
            return Encrypt(src, _Key, _Vector);
        }

        public static byte[] EncryptFile(byte[] srcbyte)
        {
            return EncryptFile(srcbyte, Key, Vector);
        }

        public static MemoryStream EncryptFileToStream(byte[] srcbyte)
        {
            return EncryptFileToStream(srcbyte, Key, Vector);
        }

        public static byte[] EncryptFileBase(byte[] srcbyte)
        {
            return EncryptFile(srcbyte, _Key, _Vector);
        }

        public static MemoryStream EncryptFileBaseToStream(byte[] srcbyte)
        {
            return EncryptFileToStream(srcbyte, _Key, _Vector);
        }

        /// <summary>
        /// Gives the same bytes as EncryptFileToStream: ciphertext followed by the 16-byte IV.
        /// </summary>
        protected static byte[] EncryptFile(byte[] srcbyte, byte[] _key, byte[] _vector)
        {
            return EncryptFileToStream(srcbyte, _key, _vector).ToArray();
        }

        /// <summary>
        /// Writes the plaintext through a CryptoStream into ms, which is left undisposed because
        /// disposing it would close ms. FlushFinalBlock adds the padding and last block, then the
        /// IV goes straight into ms and the stream is rewound for the caller. Example: 100 input
        /// bytes pad to 112 ciphertext bytes, plus 16 IV bytes, 128 in all.
        /// </summary>
        protected static MemoryStream EncryptFileToStream(byte[] srcbyte, byte[] _key, byte[] _vector)
        {
            byte[] _IV;
            ICryptoTransform oTransform = GetEncryptor(_key, out _IV);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, oTransform, CryptoStreamMode.Write);

            cs.Write(srcbyte, 0, srcbyte.Length);
            cs.FlushFinalBlock();

            // Must come after FlushFinalBlock so the IV sits behind the complete ciphertext, where
            // the decryptors look for it.
            ms.Write(_IV, 0, _IV.Length);

            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// Same layout as EncryptFileToStream on the UTF-8 bytes (code page 65001) of src, returned
        /// as Base64. Example: "hello" is 5 bytes, padded to one 16-byte block, plus a 16-byte IV
        /// makes 32 bytes, a 44-character Base64 string.
        /// </summary>
        protected static string Encrypt(string src, byte[] _key, byte[] _vector)
        {
            byte[] _IV;
            ICryptoTransform oTransform = GetEncryptor(_key, out _IV);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, oTransform, CryptoStreamMode.Write);

            byte[] byres = Encoding.GetEncoding(65001).GetBytes(src);

            cs.Write(byres, 0, byres.Length);
            cs.FlushFinalBlock();

            ms.Write(_IV, 0, _IV.Length);

            byres = ms.ToArray();
            return Convert.ToBase64String(byres, 0, byres.Length);
        }

        public static string Decrypt(string dest)
        {
            return Decrypt(dest, Key, Vector);
        }

        public static string DecryptBase(string dest)
        {
            return Decrypt(dest, _Key, _Vector);
        }

        /// <summary>
        /// size is the expected plaintext length; see the protected overload for how it is used.
        /// </summary>
        public static byte[] DecryptFile(byte[] destbyte, int size)
        {
            return DecryptFile(destbyte, size, Key, Vector);
        }

        public static CryptoStream DecryptFileToStream(byte[] destbyte, int size)
        {
            return DecryptFileToStream(destbyte, size, Key, Vector);
        }

        public static byte[] DecryptFileBase(byte[] destbyte, int size)
        {
            return DecryptFile(destbyte, size, _Key, _Vector);
        }

        public static CryptoStream DecryptFileBaseToStream(byte[] destbyte, int size)
        {
            return DecryptFileToStream(destbyte, size, _Key, _Vector);
        }

        /// <summary>
        /// Reads at most size plaintext bytes, looping because CryptoStream.Read may return fewer
        /// than asked. A shorter plaintext leaves the rest of the buffer zero and a longer one is
        /// cut off, so callers pass the original length.
        /// </summary>
        protected static byte[] DecryptFile(byte[] destbyte, int size, byte[] _key, byte[] _vector)
        {
            CryptoStream cs = DecryptFileToStream(destbyte, size, _key, _vector);
            byte[] byres = new byte[size];
            int read, total = 0;
            while (total < size && (read = cs.Read(byres, total, size - total)) > 0)
                total += read;
            return byres;
        }

        /// <summary>
        /// Copies the last _vector.Length bytes of destbyte as the IV and returns a read-mode
        /// CryptoStream over the bytes before them for the caller to read. Example: 128 input bytes
        /// with a 16-byte vector use bytes 112 to 127 as IV and decrypt bytes 0 to 111. Input
        /// shorter than the vector gives a negative index and throws.
        /// </summary>
        protected static CryptoStream DecryptFileToStream(byte[] destbyte, int size, byte[] _key, byte[] _vector)
        {
            int i, j;
            int ivSize = _vector.Length;
            byte[] _IVDec = new byte[ivSize];

            for (j = 0, i = destbyte.Length - ivSize; i < destbyte.Length; i++)
                _IVDec[j++] = destbyte[i];

            ICryptoTransform oTransform = GetDecryptor(_key, _IVDec);

            return new CryptoStream(new MemoryStream(destbyte, 0, destbyte.Length - ivSize), oTransform, CryptoStreamMode.Read);            
        }

        /// <summary>
        /// Removes line breaks and spaces, such as those PrettyPrint64 inserts, before Base64
        /// decoding, then splits IV and ciphertext the same way as DecryptFileToStream.
        /// </summary>
        protected static string Decrypt(string dest, byte[] _key, byte[] _vector)
        {
            int i, j;
            string strRes;
            byte[] _IVDec;
            byte[] dcBytes;
            int ivSize = _vector.Length;
            _IVDec = new byte[ivSize];
            dest = dest.Replace("\n", "");
            dest = dest.Replace("\r", "");
            dest = dest.Replace(" ", "");

            dcBytes = Convert.FromBase64String(dest);
            for (j = 0, i = dcBytes.Length - ivSize; i < dcBytes.Length; i++)
                _IVDec[j++] = dcBytes[i];

            ICryptoTransform oTransform = GetDecryptor(_key, _IVDec);
            CryptoStream cs = new CryptoStream(new MemoryStream(dcBytes, 0, dcBytes.Length - ivSize), oTransform, CryptoStreamMode.Read);
            // The buffer is the size of the whole decoded input, always longer than the plaintext,
            // so its zero tail is cut below. Example: the 32 decoded bytes for "hello" yield 5
            // plaintext bytes and 27 zeros.
            byte[] byres = new byte[dcBytes.Length];
            int read, total = 0;
            while (total < byres.Length && (read = cs.Read(byres, total, byres.Length - total)) > 0)
                total += read;
            strRes = Encoding.GetEncoding(65001).GetString(byres);
            // Cutting at the first NUL also shortens any plaintext that itself contains a NUL
            // character.
            i = strRes.IndexOf('\0');
            if (i >= 0)
                strRes = strRes.Remove(i, strRes.Length - i);

            return strRes;
        }

        /// <summary>
        /// Ignores src, sets the controlled flag, then returns a new random key. If key generation
        /// throws, the flag stays set and null is returned.
        /// </summary>
        public static String Method(object src)
        {
            try
            {
                _isControlled = true;
                return GetRandomKey();
            }
            catch { }

            return null;
        }

        public static bool isControlled
        {
            get { return _isControlled; }
        }

        /// <summary>
        /// RijndaelManaged defaults to a 256-bit key, so the result is 32 random bytes as a
        /// 44-character Base64 string.
        /// </summary>
        public static string GetRandomKey()
        {
            RijndaelManaged rm = new RijndaelManaged();
            rm.GenerateKey();
            return Convert.ToBase64String(rm.Key);
        }

        /// <summary>
        /// Inserts CRLF every 64 characters, working from the end so earlier insert positions do
        /// not shift. Example: 130 characters become lines of 64, 64 and 2; a length that is an
        /// exact multiple of 64 also gets a trailing CRLF.
        /// </summary>
        public static string PrettyPrint64(string src)
        {
            for (int i = src.Length / 64; i > 0; i--)
                src = src.Insert(i * 64, "\r\n");

            return src;
        }

        /// <summary>
        /// Keeps the first 10 characters, or the whole string when it is shorter; a null input
        /// throws.
        /// </summary>
        public static string ConvertToSalt(string sFullSalt)
        {
            return sFullSalt.Substring(0, sFullSalt.Length < 10 ? sFullSalt.Length : 10);
        }

        /// <summary>
        /// Hashes the UTF-8 password bytes followed by the salt bytes with the configured
        /// algorithm, then appends the salt again after the digest and Base64-encodes the result.
        /// Example: salt "ab12" becomes "AB12" (4 bytes); with SHA-256 the 32-byte digest plus 4
        /// salt bytes give 36 bytes, 48 Base64 characters.
        /// </summary>
        public static string GeneratePasswordHash(string sPassword, string sSalt)
        {
            //Convert to Upper Case to ensure Desktop and Mobile Identical
            sSalt = sSalt.ToUpper();

            byte[] salt = Encoding.UTF8.GetBytes(sSalt);

            byte[] passPhrase = Encoding.UTF8.GetBytes(sPassword);
            byte[] saltedPassPhrase = new byte[passPhrase.Length + salt.Length];

            for (int i = 0; i < passPhrase.Length; i++)
                saltedPassPhrase[i] = passPhrase[i];

            for (int i = 0; i < salt.Length; i++)
                saltedPassPhrase[passPhrase.Length + i] = salt[i];

            HashAlgorithm hash = GetHashAlgorithm();
            byte[] hashResultSalted = hash.ComputeHash(saltedPassPhrase);

            byte[] hashResultSaltedCombined = new byte[hashResultSalted.Length + salt.Length];
            for (int i = 0; i < hashResultSalted.Length; i++)
                hashResultSaltedCombined[i] = hashResultSalted[i];

            for (int i = 0; i < salt.Length; i++)
                hashResultSaltedCombined[hashResultSalted.Length + i] = salt[i];

            return Convert.ToBase64String(hashResultSaltedCombined);
        }

        // Compare a password and a hashstring using a precalculated hash
        public static bool VerifyHash(String sPassword, String sSalt, String sHash)
        {
            // Recomputes with the current HashMethod and compares the Base64 strings exactly, so
            // the salt must be the one used originally; its letter case does not matter because it
            // is upper-cased.
            string sHashBase64Full = GeneratePasswordHash(sPassword, sSalt);

            if (sHash == sHashBase64Full)
                return true;

            return false;
        }

        /// <summary>
        /// Places sItem between a random key field and two time fields, then encrypts with the
        /// static key, so equal items encrypt differently each time. Any failure is logged and
        /// gives an empty string.
        /// </summary>
        public static string EncryptStr(string sItem)
        {
            try
            {
                // rKey#sItem#Ticks
                return EncryptBase(String.Format("{0}#{1}#{2}#{3}", GetRandomKey().Replace("#", "-"), sItem, DateTime.Now.Ticks, DateTime.Now.Millisecond));
            }
            catch (Exception ex)
            {
                logger.Info(ex);
                return String.Empty;
            }
        }

        /// <summary>
        /// Decrypts with the static key and rejoins the fields between the first and the last two,
        /// so items containing '#' survive. Example: item "a#b" splits into key, a, b, ticks and
        /// millisecond, and fields 1 to 2 give "a#b". Fewer than four fields or any exception gives
        /// an empty string.
        /// </summary>
        public static string DecryptStr(string sData)
        {
            try
            {
                sData = DecryptBase(sData);
                string[] oData = sData.Split('#');
                if (oData == null || oData.Length < 4)
                    return String.Empty;

                return String.Join("#", oData, 1, oData.Length - 3);
            }
            catch (Exception ex)
            {
                logger.Info(ex);
                return String.Empty;
            }
        }
    }
}

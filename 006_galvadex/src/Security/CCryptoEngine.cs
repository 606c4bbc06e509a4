/*
 * Provides static helpers for symmetric encryption of strings and byte arrays, salted password
 * hashing, and encrypted identifier strings. The cipher choice, hash choice, key and vector live
 * in PortalContext.Settings, which the properties read lazily and fill from the built-in defaults,
 * while the Base variants use the built-in key directly. Every encryption generates a fresh IV and
 * appends it after the ciphertext. Every decryption takes the trailing vector-length bytes as that
 * IV, so both sides must agree on key, cipher and vector length. EncryptStr and DecryptStr wrap
 * identifiers in random and time fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.ComponentModel;
using galvadex.Utils;
using galvadex.Server.Context;

namespace galvadex.Security
{
    /// <summary>
    /// The constructor is protected and every member is static, so callers use the class only
    /// through its static methods.
    /// </summary>
    public class CCryptoEngine
    {
        /// <summary>
        /// CryptoMethod stores these Description strings in settings and parses them back, so
        /// renaming a description changes how stored values are read.
        /// </summary>
        public enum ECryptoMethod
        {
            [Description("Method1")]
            Method1 = 0,
            [Description("Method2")]
            Method2 = 1
        }

        /// <summary>
        /// In GetHashAlgorithm, Method1 selects SHA-1 and Method2 selects SHA-256, and HashMethod
        /// stores the descriptions in settings.
        /// </summary>
        public enum EHashMethod
        {
            [Description("Method1")]
            Method1 = 0,
            [Description("Method2")]
            Method2 = 1
        }

        /// <summary>
        /// Decryption uses this array's length, 16 bytes, to know how many trailing bytes hold the
        /// IV; that matches the 16-byte IV both ciphers generate with their default 128-bit block.
        /// </summary>
        protected static byte[] _Vector =
        {
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        };

        /// <summary>
        /// This built-in 32-byte key selects AES-256. Key copies it into settings on first use, and
        /// the Base methods pass it directly.
        /// </summary>
        protected static byte[] _Key =
        {
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
			0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
			0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
			0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        };

        /// <summary>
        /// Method sets this flag and isControlled reads it; nothing in this class clears it.
        /// </summary>
        protected static bool _isControlled = false;

        /// <summary>
        /// The enum is stored as its Description text in settings, and the getter parses it back,
        /// falling back to Method1 when the setting is blank.
        /// </summary>
        public static ECryptoMethod CryptoMethod
        {
            set { PortalContext.Settings.CryptoMethodStr = CEnumHelper.GetEnumDescription(value); }
            protected get
            {
                if (!string.IsNullOrWhiteSpace(PortalContext.Settings.CryptoMethodStr))
                    return CEnumHelper.GetEnumValue<ECryptoMethod>(PortalContext.Settings.CryptoMethodStr);

                return ECryptoMethod.Method1;
            }
        }

        /// <summary>
        /// HashMethod uses the same storage scheme as CryptoMethod and defaults to Method1 (SHA-1)
        /// when unset.
        /// </summary>
        public static EHashMethod HashMethod
        {
            set { PortalContext.Settings.HashMethodStr = CEnumHelper.GetEnumDescription(value); }
            protected get
            {
                if (!string.IsNullOrWhiteSpace(PortalContext.Settings.HashMethodStr))
                    return CEnumHelper.GetEnumValue<EHashMethod>(PortalContext.Settings.HashMethodStr);

                return EHashMethod.Method1;
            }
        }

        protected static byte[] Vector
        {
            get
            {
                // The first read copies the built-in vector into settings when none is set, so
                // from then on the settings value is used instead of _Vector.
                if (PortalContext.Settings.Vector == null)
                {
                    PortalContext.Settings.Vector = new byte[_Vector.Length];
                    Array.Copy(_Vector, PortalContext.Settings.Vector, _Vector.Length);
                }

                return PortalContext.Settings.Vector;
            }
        }

        protected static byte[] Key
        {
            get
            {
                // This is the same lazy copy as Vector: settings hold a separate copy of _Key, so
                // changing the settings key leaves the built-in one intact.
                if (PortalContext.Settings.Key == null)
                {
                    PortalContext.Settings.Key = new byte[_Key.Length];
                    Array.Copy(_Key, PortalContext.Settings.Key, _Key.Length);
                }

                return PortalContext.Settings.Key;
            }
        }

        protected CCryptoEngine()
        {
        }

        #region Encryption
        /// <summary>
        /// Builds an encryptor for the configured cipher with a freshly generated IV, returned
        /// through _IV so the caller can append it to the output.
        /// </summary>
        private static ICryptoTransform GetEncryptor(byte[] _key, out byte[] _IV)
        {
            _IV = null;
            ICryptoTransform encryptor = null;

            if (CryptoMethod == ECryptoMethod.Method1)
            {
                RijndaelManaged rm = new RijndaelManaged();
                rm.GenerateIV();

                _IV = rm.IV;
                encryptor = rm.CreateEncryptor(_key, _IV);
            }
            else if (CryptoMethod == ECryptoMethod.Method2)
            {
                AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
                aes.GenerateIV();

                _IV = aes.IV;
                encryptor = aes.CreateEncryptor(_key, _IV);
            }

            return encryptor;
        }

        /// <summary>
        /// This uses the settings key, so its output must go back through Decrypt, not DecryptBase,
        /// whenever the settings key differs from the built-in one.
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

        protected static byte[] EncryptFile(byte[] srcbyte, byte[] _key, byte[] _vector)
        {
            return EncryptFileToStream(srcbyte, _key, _vector).ToArray();
        }

        /// <summary>
        /// The returned stream holds the ciphertext followed by the IV and is rewound to 0. For 20
        /// input bytes, PKCS7 pads to 32 cipher bytes, and the 16-byte IV makes 48 in all.
        /// </summary>
        protected static MemoryStream EncryptFileToStream(byte[] srcbyte, byte[] _key, byte[] _vector)
        {
            byte[] _IV;
            ICryptoTransform encryptor = GetEncryptor(_key, out _IV);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);

            cs.Write(srcbyte, 0, srcbyte.Length);
            cs.FlushFinalBlock();

            // The IV is written to ms rather than cs, so it follows the ciphertext unencrypted and
            // decryption can read it from the tail.
            ms.Write(_IV, 0, _IV.Length);
            ms.Position = 0;
            return ms;
        }

        protected static string Encrypt(string src, byte[] _key, byte[] _vector)
        {
            byte[] _IV;
            ICryptoTransform encryptor = GetEncryptor(_key, out _IV);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);

            // Code page 65001 is UTF-8, matching Decrypt. For "abc", 3 bytes pad to one 16-byte
            // block, and the IV brings the total to 32 bytes, which is 44 Base64 characters.
            byte[] inputbyte = System.Text.Encoding.GetEncoding(65001).GetBytes(src);
            cs.Write(inputbyte, 0, inputbyte.Length);
            cs.FlushFinalBlock();

            ms.Write(_IV, 0, _IV.Length);

            inputbyte = ms.ToArray();

            return Convert.ToBase64String(inputbyte, 0, inputbyte.Length);
        }
        #endregion

        #region Decryption

        /// <summary>
        /// Builds a decryptor for the configured cipher with the IV taken from the data, so
        /// CryptoMethod must match the setting used when encrypting.
        /// </summary>
        private static ICryptoTransform GetDecryptor(byte[] _key, byte[] _vector)
        {
            ICryptoTransform decryptor = null;

            if (CryptoMethod == ECryptoMethod.Method1)
            {
                RijndaelManaged rm = new RijndaelManaged();
                rm.KeySize = rm.KeySize;

                decryptor = rm.CreateDecryptor(_key, _vector);
            }
            else if (CryptoMethod == ECryptoMethod.Method2)
            {
                AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
                aes.KeySize = aes.KeySize;

                decryptor = aes.CreateDecryptor(_key, _vector);
            }

            return decryptor;
        }

        public static string Decrypt(string dest)
        {
            return Decrypt(dest, Key, Vector);
        }

        public static string DecryptBase(string dest)
        {
            return Decrypt(dest, _Key, _Vector);
        }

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
        /// Fills a buffer of exactly size bytes: a shorter plaintext leaves trailing zeros and a
        /// longer one is cut at size, so callers need the original plaintext length.
        /// </summary>
        protected static byte[] DecryptFile(byte[] destbyte, int size, byte[] _key, byte[] _vector)
        {
            CryptoStream cs = DecryptFileToStream(destbyte, size, _key, _vector);

            byte[] temp = new byte[size];
            int read, total = 0;
            // Read may return fewer bytes than requested, so the loop continues until size bytes
            // are in or the stream ends.
            while (total < size && (read = cs.Read(temp, total, size - total)) > 0)
                total += read;

            return temp;
        }

        /// <summary>
        /// Splits the input into the ciphertext and a trailing IV as long as _vector, and the
        /// returned stream decrypts only as the caller reads. Input shorter than the vector makes
        /// the index negative and throws.
        /// </summary>
        protected static CryptoStream DecryptFileToStream(byte[] destbyte, int size, byte[] _key, byte[] _vector)
        {
            int _vlen = _vector.Length;
            byte[] _IV = new byte[_vlen];
            int i, j = 0;

            for (i = destbyte.Length - _vlen; i < destbyte.Length; i++)
                _IV[j++] = destbyte[i];

            ICryptoTransform decryptor = GetDecryptor(_key, _IV);

            CryptoStream cs = new CryptoStream(
                   new MemoryStream(destbyte, 0, destbyte.Length - _vlen),
                   decryptor, CryptoStreamMode.Read);

            return cs;
        }

        /// <summary>
        /// Reverses Encrypt: it strips the line breaks and spaces that PrettyPrint64 or transport
        /// may add, decodes Base64, takes the trailing IV and decrypts the rest.
        /// </summary>
        protected static string Decrypt(string dest, byte[] _key, byte[] _vector)
        {
            byte[] _IV;
            byte[] destbyte;
            int _vlen = _vector.Length;
            int pos, i = 0, j;

            _IV = new byte[_vlen];
            dest = dest.Replace("\n", "");
            dest = dest.Replace("\r", "");
            dest = dest.Replace(" ", "");

            // Invalid Base64 throws FormatException here; only DecryptStr catches it.
            destbyte = Convert.FromBase64String(dest);

            j = 0;
            pos = destbyte.Length - _vlen;

            for (; pos < destbyte.Length; pos++)
                _IV[j++] = destbyte[pos];

            ICryptoTransform decryptor = GetDecryptor(_key, _IV);

            CryptoStream cs = new CryptoStream(
                     new MemoryStream(destbyte, 0, destbyte.Length - _vlen),
                     decryptor, CryptoStreamMode.Read);

            // The buffer is as long as the whole input, which always exceeds the plaintext because
            // of padding and the IV, so its unused tail stays zero.
            destbyte = new byte[destbyte.Length];
            int read, total = 0;
            while (total < destbyte.Length && (read = cs.Read(destbyte, total, destbyte.Length - total)) > 0)
                total += read;
            string str = Encoding.GetEncoding(65001).GetString(destbyte);
            // 截取
            i = str.IndexOf('\0');
            // Cuts the string at the first NUL to drop the zero tail: for "abc", the 32-byte
            // buffer holds 3 text bytes and 29 zeros, leaving "abc". A plaintext that contains a
            // NUL is also cut at that point.
            if (i >= 0)
                str = str.Remove(i, str.Length - i);
            return str;
        }

        #endregion

        /// <summary>
        /// The digest length depends on the current HashMethod (20 bytes for SHA-1, 32 for
        /// SHA-256), so changing the setting changes every hash GeneratePasswordHash produces.
        /// </summary>
        private static HashAlgorithm GetHashAlgorithm()
        {
            HashAlgorithm hash = null;

            if (HashMethod == EHashMethod.Method1)
                hash = new SHA1Managed();
            else if (HashMethod == EHashMethod.Method2)
                hash = new SHA256CryptoServiceProvider();

            return hash;
        }

        /// <summary>
        /// 标记加密器受控并生成随机密钥
        /// </summary>
        public static string Method(object src)
        {
            try
            {
                // The flag is set before the key is generated, so it stays set even when key
                // generation throws and null is returned.
                _isControlled = true;
                return GetRandomKey();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 加密器是否受控
        /// </summary>
        public static bool isControlled
        {
            get
            {
                return _isControlled;
            }
        }

        /// <summary>
        /// 生成随机密钥
        /// </summary>
        public static string GetRandomKey()
        {
            // RijndaelManaged defaults to a 256-bit key, so the result is 32 random bytes encoded
            // as 44 Base64 characters.
            RijndaelManaged rm = new RijndaelManaged();
            rm.GenerateKey();

            return Convert.ToBase64String(rm.Key);
        }

        /// <summary>
        /// 加密后的换行
        /// </summary>
        public static string PrettyPrint64(string src)
        {
            // Works from the end so that earlier insert positions stay valid: a 130-character
            // string gets breaks at 128 and then 64. A length that is a multiple of 64 also gets a
            // trailing CRLF.
            for (int i = src.Length / 64; i > 0; i--)
            {
                src = src.Insert(i * 64, "\r\n");
            }

            return src;
        }

        /// <summary>
        /// 从secret中截取salt
        /// </summary>
        public static string ConvertToSalt(string sFullSalt)
        {
            // Returns the first 10 characters, or the whole string when it is shorter; null
            // throws.
            return sFullSalt.Substring(0, sFullSalt.Length < 10 ? sFullSalt.Length : 10);
        }

        /// <summary>
        /// 根据用户密码和验证字符来得到验证密码
        /// </summary>
        /// <param name="sPassword">用户密码</param>
        /// <param name="sSalt">验证字符</param>
        public static string GeneratePasswordHash(string sPassword, string sSalt)
        {
            // Upper-casing makes the salt case-insensitive, and the uppercase form is what gets
            // appended after the hash.
            sSalt = sSalt.ToUpper();

            // Secret = Hash(password + salt) + salt
            byte[] sSaltBytes = System.Text.Encoding.UTF8.GetBytes(sSalt);

            // Create array with password and salt
            byte[] tPasswordBytes = System.Text.Encoding.UTF8.GetBytes(sPassword);
            // The hashed bytes are the password followed by the salt. The result is Base64 of the
            // hash followed by the salt, so SHA-256 with a 10-character ASCII salt gives 42 bytes,
            // or 56 Base64 characters.
            byte[] tHashingValue = new byte[tPasswordBytes.Length + sSaltBytes.Length];

            for (int i = 0; i < tPasswordBytes.Length; i++)
            {
                tHashingValue[i] = tPasswordBytes[i];
            }

            for (int i = 0; i < sSaltBytes.Length; i++)
            {
                tHashingValue[tPasswordBytes.Length + i] = sSaltBytes[i];
            }

            // Hash password and salt
            byte[] tHashBytes = GetHashAlgorithm().ComputeHash(tHashingValue);
            byte[] sHashBytes = new byte[tHashBytes.Length + sSaltBytes.Length];

            // Create array with password hash and salt
            for (int i = 0; i < tHashBytes.Length; i++)
            {
                sHashBytes[i] = tHashBytes[i];
            }

            for (int i = 0; i < sSaltBytes.Length; i++)
            {
                sHashBytes[tHashBytes.Length + i] = sSaltBytes[i];
            }

            // Convert the resulting array into base64 text
            return Convert.ToBase64String(sHashBytes);
        }

        /// <summary>
        /// 密码或Email账号有效性验证
        /// </summary>
        /// <param name="sPassword">前台用户输入的密码</param>
        /// <param name="sSalt">验证字符串</param>
        /// <param name="sHash">在数据库里取得的哈希值</param>
        public static bool VerifyHash(string sPassword, string sSalt, string sHash)
        {
            // Regenerates the hash with the given salt and compares the Base64 strings exactly, so
            // it only matches while HashMethod is the same as when sHash was made.
            string sGenHash = GeneratePasswordHash(sPassword, sSalt);
            return (sHash == sGenHash);
        }

        /// <summary>
        /// 用于加密标识类信息，如管理员或短消息的用户信息。
        /// 与加密一段话语时有所不同，加密内容添加了随机密钥和当前时间，
        /// 即使发送的数据相同，但外观不一样。
        /// </summary>
        public static string EncryptStr(string sItem)
        {
            try
            {
                // The plain text is randomKey#item#ticks#millisecond under the built-in key, so
                // equal items encrypt differently; any failure is logged and returns an empty
                // string.
                return EncryptBase(string.Format("{0}#{1}#{2}#{3}", GetRandomKey().Replace("#", "-"), sItem, DateTime.Now.Ticks, DateTime.Now.Millisecond));
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// 解密标识类信息
        /// </summary>
        public static string DecryptStr(string sData)
        {
            try
            {
                sData = DecryptBase(sData);
                string[] arr = sData.Split('#');
                if (arr == null || arr.Length < 4)
                    return string.Empty;
                // Drops the random first field and the two time fields and rejoins the rest, so an
                // item containing '#' survives: parts [k, a, b, t, m] give "a#b". Fewer than four
                // parts, or any exception, yields an empty string.
                return string.Join("#", arr, 1, arr.Length - 3);
            }
            catch (Exception ex)
            {
                CLog.Log(ex);
                return string.Empty;
            }
        }

    }//class
}

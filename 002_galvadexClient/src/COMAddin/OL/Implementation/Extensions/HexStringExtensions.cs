using System;
using System.Collections.Generic;

namespace MelraRia.ClientLib.Extensions
{
    public static class HexStringExtensions
    {
        /// <summary>
        /// Bytes of a hexadecimal string, two digits a byte ("0aFF" gives 0x0A, 0xFF). A digit
        /// that is not hexadecimal throws <see cref="FormatException"/>.
        /// </summary>
        public static IEnumerable<byte> HexToBytes(this string hex)
        {
            for (var i = 0; i + 1 < hex.Length; i += 2)
            {
                yield return Convert.ToByte(hex.Substring(i, 2), 16);
            }
        }
    }
}

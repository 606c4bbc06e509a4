/*
 * Counts how many leading characters two strings share, e.g. "abcd" and "abxy" give 2; a null
 * string on either side gives 0.
 */
using System;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
    public static class EntryIdTool
    {
        public static int CountMatchingCharactersFromStart(string s1, string s2)
        {
            if (s1 == null || s2 == null) return 0;

            var length = Math.Min(s1.Length, s2.Length);

            for (var i = 0; i < length; i++)
            {
                if (s1[i] != s2[i]) return i;
            }

            return length;
        }
    }
}

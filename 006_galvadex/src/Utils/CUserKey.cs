/*
 * GetE2UK returns a new random GUID string on each call.
 */
using System;

namespace galvadex.Utils {
    public class CUserKey {
        public CUserKey() { }

        public static string GetE2UK() { return Guid.NewGuid().ToString(); }
    }
}

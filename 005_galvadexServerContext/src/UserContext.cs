/*
 * Keeps string settings about the calling user in a per-thread dictionary. StartThreadWithContext
 * passes the same dictionary reference to a child thread, and Data can replace it as a whole.
 */
using System;
using System.Collections.Generic;

namespace galvadex.Server.Context {
    public static class UserContext
	{
		public static class Settings
		{
			[ThreadStatic]
			private static Dictionary<string, string> _data;
            public static Dictionary<string, string> Data { get { return _data; } set { _data = value; } }

            /// <summary>
            /// Creates the dictionary the first time a value is written. Reads give null when the
            /// dictionary is null or the key is missing.
            /// </summary>
            private static void SetValue(string key, string value) { if (_data == null) { _data = new Dictionary<string, string>(); } _data[key] = value;}
            private static string GetValue(string key) { string value; return _data != null && _data.TryGetValue(key, out value) ? value : null; }
            public static string Ip { get { return GetValue("ip"); } set { SetValue("ip", value); } }
			public static string ClientName { get { return GetValue("clientName"); } set { SetValue("clientName", value); } }
            public static string ClientVersion { get { return GetValue("clientVersion"); } set { SetValue("clientVersion", value); } }
		}
	}
}

/*
 * Keeps a process-wide store of named settings, grouped under a context key, with typed getters
 * and setters over it. CurrentContextKey always returns DefaultContextKey, so every caller reads
 * and writes the same inner dictionary. SetValue reads CurrentValues, changes it and assigns it
 * back, and only that assignment is locked; reads take no lock. Settings maps fixed names to
 * service identity, crypto method names, key material and the bin folder.
 */
using System;
using System.Web;
using System.Collections.Generic;
//------------------------------------------------------------------
namespace galvadex.Client.COMAddin.OL.Legacy.Security {
	/// <summary>
	/// Application context values, stored per context key,
	/// for use in Web and non-Web environments.
	/// </summary>
	public static class PortalContext
	{
		[ThreadStatic]
		public static string ThreadServiceKey;

		public static string HttpContextKey = "__SM_HttpContextKey_Portal__";
		public static string HttpContextTypeKey = "__SM_HttpContextTypeKey_Portal__";
		public static string DefaultContextKey = "__SM_DefaultContextKey_Portal__";

		private static readonly object TypeLock = new object();
		private static readonly object ServiceValuesLock = new object();

		[ThreadStatic]
		private static bool _threadContextType = false;

		/// <summary>
		/// The outer key is the context key and the inner dictionary maps setting names to values;
		/// it is created on the first CurrentValues assignment.
		/// </summary>
		private static Dictionary<string, Dictionary<string, object>> _serviceValues;

		private static bool _httpContextType
		{
			get
			{
				// True only when an HTTP context exists and its item holds a boolean true; any
				// other value or a missing item reads as false.
				return (
					// Check assumption.
					(HttpContext.Current != null)
				// Check for existing value.
					&& HttpContext.Current.Items.Contains(HttpContextTypeKey)
				// Legality tests.
					&& (HttpContext.Current.Items[HttpContextTypeKey] is bool)
					&& ((bool)HttpContext.Current.Items[HttpContextTypeKey])
				);
			}
			// Requires HttpContext.Current to be set; with no HTTP context this assignment throws.
			set
			{
				// Set value.
				HttpContext.Current.Items[HttpContextTypeKey] = value;
			}
		}

		public static string CurrentContextKey
		{
			get
			{
				return DefaultContextKey;
			}
			set
			{
				lock (TypeLock)
				{

				}
			}
		}

		public static Dictionary<string, object> CurrentValues
		{
			get
			{
				string sCurrentContextKey = CurrentContextKey;
				// DefaultContextKey is a public mutable field, so it can be null; the getter then
				// hands back an empty dictionary.
				if (sCurrentContextKey == null)
					return new Dictionary<string, object>();
				
				// A new, unstored dictionary is returned when nothing is saved yet, so changes to
				// it are lost unless it is assigned back, as SetValue does.
				if ((_serviceValues == null) || (!_serviceValues.ContainsKey(sCurrentContextKey)))
					return new Dictionary<string, object>();

				return _serviceValues[sCurrentContextKey];
			}
			set
			{
				lock (ServiceValuesLock)
				{

					string sCurrentContextKey = CurrentContextKey;
					if (sCurrentContextKey == null)
					{
						throw new Exception("Could not save current values. ThreadContext enabled and CurrentContextKey not set.");
					}

					// Check for uninitialized dictionaries.
					if (_serviceValues == null)
						_serviceValues = new Dictionary<string, Dictionary<string, object>>();

					// Store the current settings for the server.
					if (!(_serviceValues.ContainsKey(sCurrentContextKey)))
					{
						// Add server object.
						_serviceValues.Add(sCurrentContextKey, value);
					}
					else
					{
						// Update value.
						_serviceValues[sCurrentContextKey] = value;
					}
				}
			}
		}

		public static object GetValue(string key)
		{
			if (CurrentValues.ContainsKey(key))
			{
				return CurrentValues[key];
			}
			else
			{
				return null;
			}
		}

		public static string GetValueStr(string key)
		{
			object tmp = GetValue(key);
			return (tmp ==  null ? (string) null : tmp.ToString());
		}

		public static bool GetValueBool(string key)
		{
			// Compares with "True" ignoring case, so a stored true or "true" reads as true and a
			// missing key reads as false.
			return string.Equals(GetValueStr(key), true.ToString(), StringComparison.CurrentCultureIgnoreCase);
		}

		public static int? GetValueInt(string key)
		{
			int parsed;
			// A missing key and text that does not parse as an int both give null; "42" gives 42.
			if (!int.TryParse(GetValueStr(key), out parsed))
			{
				return null;
			} 
			else
			{
				return parsed;
			}
		}

		public static byte[] GetValueBytes(string key)
		{
			// Casts directly, so a stored value that is not a byte array throws
			// InvalidCastException; a missing key gives null.
			return (byte[]) GetValue(key);
		}

		public static void SetValue(string key, object value)
		{
			// Read-modify-write: the dictionary is assigned back so that the first value for a new
			// context gets stored.
			Dictionary<string, object> tmp = CurrentValues;
			if (!tmp.ContainsKey(key))
			{
				tmp.Add(key, value);
			}
			else
			{
				tmp[key] = value;
			}
			CurrentValues = tmp;
		}

        /// <summary>
        /// belongs to application configuration
        /// maintains context for the currently running application
		/// </summary>
		public static class Settings
		{
            public static bool PortalContextInitialized
            {
                get { return GetValueBool("ContextInitialized"); }
                set { SetValue("ContextInitialized", value); }
            }

			public static string ServiceGuid
			{
				get { return GetValueStr("ServiceGuid"); }
				set { SetValue("ServiceGuid", value); }
			}

			public static string ServiceCode
			{
				get { return GetValueStr("ServiceCode"); }
				set { SetValue("ServiceCode", value); }
			}

            public static string CryptoMethodStr
            {
                get { return GetValueStr("CryptoMethodStr"); }
                set { SetValue("CryptoMethodStr", value); }
            }

			public static string HashMethodStr
			{
				get { return GetValueStr("HashMethodStr"); }
				set { SetValue("HashMethodStr", value); }
			}

			public static byte[] Vector
			{
				get { return GetValueBytes("Vector"); }
				set { SetValue("Vector", value); }
			}

			public static byte[] Key
			{
				get { return GetValueBytes("Key"); }
				set { SetValue("Key", value); }
			}
			
			public static string BinFolder
			{
				get { return GetValueStr("BinFolder"); }
				set { SetValue("BinFolder", value); }
			}
		}
	}
}

/*
 * Holds run-time settings for Portal services, kept in a static map with one dictionary per
 * context key. The scope set by Init decides which key is current: a per-thread key in Thread
 * mode, an HttpContext.Current.Items entry in Http mode, or the fixed DefaultContextKey in
 * Application mode. CurrentValues looks up or stores the dictionary for that key. The GetValue and
 * SetValue helpers, and the typed Settings properties built on them, read and write entries in it.
 * Init has to run before keyed reads on a thread or request, or CurrentContextKey may be null.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace galvadex.Server.Context
{
    /// <summary>
    ///     Provides a dynamic run-time configuration system for each service at Portal based on
    ///     the parameters passed into public implementations of access methods.
    /// </summary>
    public static class PortalContext
    {
        #region HttpContext Config

        /// <summary>
        /// HttpContextKey and HttpContextTypeKey name the per-request Items entries that hold the
        /// key and the Http flag. DefaultContextKey is the bucket used in Application mode and when
        /// Init gets a null key.
        /// </summary>
        public static string HttpContextKey = "__SM_HttpContextKey_Portal__";
        public static string HttpContextTypeKey = "__SM_HttpContextTypeKey_Portal__";
        public static string DefaultContextKey = "__SM_DefaultContextKey_Portal__";

        /// <summary>
        /// TypeLock only serializes writes to CurrentContextKey. ServiceValuesLock guards every
        /// read and write of _serviceValues.
        /// </summary>
        private static readonly object TypeLock = new object();
        private static readonly object ServiceValuesLock = new object();

        /// <summary>
        /// Per-thread key, read only in Thread mode. ClearThreadData sets it to null when a thread
        /// started by StartThreadWithContext ends.
        /// </summary>
        [ThreadStatic]
        public static string ThreadServiceKey;

        /// <summary>
        /// Per-thread flag. When true, it overrides any Http flag, so code on that thread reads
        /// ThreadServiceKey.
        /// </summary>
        [ThreadStatic]
        private static bool _threadContextType = false;

        /// <summary>
        ///     Sets the context type and the context key for the current scope.
        /// </summary>
        /// <param name="contextType">Scope in which the context is stored.</param>
        /// <param name="serviceKey">Key of the service; the default key is used when null.</param>
        public static void Init(ContextType contextType, string serviceKey)
        {
            // Http scope keeps its state in HttpContext.Current.Items, so it fails here rather
            // than with a null reference further on.
            if (contextType == ContextType.Http && HttpContext.Current == null)
            {
                throw new Exception("Failed to set PortalContext. HttpContext.Current is not available.");
            }

            // The type must be set before the key, because the CurrentContextKey setter writes to
            // the store picked by the current type. For example, Init(Thread, null) sets the
            // thread flag and then sets ThreadServiceKey to DefaultContextKey.
            CurrentContextType = contextType;
            CurrentContextKey = serviceKey ?? DefaultContextKey;
        }

        #endregion

        #region Context Config

        /// <summary>
        /// False when there is no current request, when the flag was never set, or when the flag
        /// holds a non-bool value. The setter needs HttpContext.Current to be non-null.
        /// </summary>
        private static bool _httpContextType
        {
            get
            {
                return HttpContext.Current != null && HttpContext.Current.Items.Contains(HttpContextTypeKey)
                    && HttpContext.Current.Items[HttpContextTypeKey] is bool
                    && (bool)HttpContext.Current.Items[HttpContextTypeKey];
            }
            set { HttpContext.Current.Items[HttpContextTypeKey] = value; }
        }

        /// <summary>
        /// The precedence is Thread, then Http, then Application. Setting Application changes
        /// nothing, and setting Http also clears the thread flag.
        /// </summary>
        public static ContextType CurrentContextType
        {
            get
            {
                if (_threadContextType)
                {
                    return ContextType.Thread;
                }

                if (_httpContextType)
                {
                    return ContextType.Http;
                }

                return ContextType.Application;
            }
            set
            {
                if (value == ContextType.Thread)
                {
                    _threadContextType = true;
                }
                else if (value == ContextType.Http)
                {
                    _threadContextType = false;
                    _httpContextType = true;
                }
            }
        }

        public static string CurrentContextKey
        {
            get
            {
                switch (CurrentContextType)
                {
                    case ContextType.Http:
                        // Gives null when Init has not stored a key for this request yet.
                        return HttpContext.Current.Items.Contains(HttpContextKey) ? HttpContext.Current.Items[HttpContextKey].ToString() : null;
                    case ContextType.Thread:
                        return ThreadServiceKey;
                    case ContextType.Application:
                        return DefaultContextKey;
                    default:
                        throw new Exception(string.Format("Could not find CurrentContextKey. Mode: {0}", CurrentContextType));
                }
            }
            set
            {
                // Writes to the Http or Thread store of whichever type is current when the setter
                // runs.
                lock (TypeLock)
                {
                    switch (CurrentContextType)
                    {
                        case ContextType.Http:
                            HttpContext.Current.Items[HttpContextKey] = value;
                            break;
                        case ContextType.Thread:
                            ThreadServiceKey = value;
                            break;
                        // In Application mode the key is fixed to DefaultContextKey, so the write
                        // is dropped.
                        case ContextType.Application:
                            break;
                        default:
                            throw new Exception(string.Format("Could not set CurrentContextKey. Mode: {0}", CurrentContextType));
                    }
                }
            }
        }

        /// <summary>
        /// Maps each context key to its own settings dictionary. The CurrentValues setter creates
        /// the map on first use.
        /// </summary>
        private static Dictionary<string, Dictionary<string, object>> _serviceValues;

        public static Dictionary<string, object> CurrentValues
        {
            get
            {
                string contextKey = CurrentContextKey;
                // With no key, the getter returns a new empty dictionary that is not stored, so
                // changes made to it are lost.
                if (contextKey == null)
                {
                    return new Dictionary<string, object>();
                }

                lock (ServiceValuesLock)
                {
                    // Returns the stored instance itself, not a copy, so changes made through it
                    // are seen by every caller that uses the same key.
                    return (_serviceValues != null && _serviceValues.ContainsKey(contextKey))
                        ? _serviceValues[contextKey]
                        : new Dictionary<string, object>();
                }
            }
            set
            {
                lock (ServiceValuesLock)
                {
                    // The key is read inside the lock, so the check and the store use the same
                    // key.
                    string thisKey = CurrentContextKey;
                    if (thisKey == null)
                    {
                        throw new Exception("Could not save current values. ThreadContext enabled and CurrentContextKey not set.");
                    }

                    if (_serviceValues == null)
                    {
                        _serviceValues = new Dictionary<string, Dictionary<string, object>>();
                    }

                    if (!_serviceValues.ContainsKey(thisKey))
                    {
                        _serviceValues.Add(thisKey, value);
                    }
                    else _serviceValues[thisKey] = value;
                }
            }
        }

        public static object GetValue(string key)
        {
            lock (ServiceValuesLock)
            {
                // Monitor locks are re-entrant, so the lock that CurrentValues takes again on this
                // thread does not deadlock.
                return CurrentValues.ContainsKey(key) ? CurrentValues[key] : null;
            }
        }

        public static string GetValueStr(string key)
        {
            return GetValue(key)?.ToString();
        }

        public static bool GetValueBool(string key)
        {
            // Compares against "True" case-insensitively. A stored bool true or the string "TRUE"
            // gives true, while "1" or a missing key gives false.
            return string.Equals(GetValueStr(key), true.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        public static int? GetValueInt(string key)
        {
            // Parses the text form, so a stored 30 or "30" gives 30, and "abc" or a missing key
            // gives null.
            return int.TryParse(GetValueStr(key), out var val) ? val : (int?)null;
        }

        public static byte[] GetValueBytes(string key)
        {
            // A direct cast. A missing key gives null, and a stored value of another type throws
            // InvalidCastException.
            return (byte[])GetValue(key);
        }

        /// <summary>
        /// Gets the current dictionary, adds or replaces the entry, and then stores the dictionary
        /// back under the current key.
        /// </summary>
        public static void SetValue(string key, object value)
        {
            lock (ServiceValuesLock)
            {
                Dictionary<string, object> values = CurrentValues;

                if (!values.ContainsKey(key))
                {
                    values.Add(key, value);
                }
                else values[key] = value;

                // Storing it back is needed when CurrentValues handed out a new, unstored
                // dictionary because this key had no entry yet. The setter throws if there is no
                // current key.
                CurrentValues = values;
            }
        }

        #endregion

        /// <summary>
        /// Each property reads and writes a fixed entry name in the current bucket. The
        /// "ContextInitialized" entry lives in this class's own map, so it does not clash with the
        /// entry of the same name in VPSContext.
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
            /// <summary>
            /// The setter stores the array reference itself, and the getter gives back that same
            /// array.
            /// </summary>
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

/*
 * Holds run-time settings for VPS services. Each context key has its own dictionary in a static,
 * locked map. The scope set by Init picks the current key: ThreadServiceKey in Thread mode, an
 * HttpContext.Current.Items entry in Http mode, and DefaultContextKey otherwise. CurrentValues
 * fetches or stores that key's dictionary. GetValue, SetValue and the typed Settings properties
 * sit on top of it, and many Settings getters fall back to fixed defaults when an entry is unset.
 * StartThreadWithContext calls Init in Thread mode with the parent thread's key, so a child thread
 * reads the same bucket.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Web;

namespace galvadex.Server.Context
{
    /// <summary>
    ///     Provides a dynamic run-time configuration system for each service at VPS based on
    ///     the parameters passed into public implementations of access methods.
    /// </summary>
    public static class VPSContext
    {
        #region HttpContext Config

        /// <summary>
        /// The first two name per-request HttpContext.Current.Items entries. DefaultContextKey is
        /// the Application-mode bucket and the key Init uses when it is given null.
        /// </summary>
        public static string HttpContextKey = "__SM_HttpContextKey_VPS__";
        public static string HttpContextTypeKey = "__SM_HttpContextTypeKey_VPS__";
        public static string DefaultContextKey = "__SM_DefaultContextKey_VPS__";

        /// <summary>
        /// TypeLock guards writes to CurrentContextKey. ServiceValuesLock guards _serviceValues and
        /// the read-modify-write in SetValue.
        /// </summary>
        private static readonly object TypeLock = new object();
        private static readonly object ServiceValuesLock = new object();

        /// <summary>
        /// Holds this thread's key in Thread mode. ThreadStatic gives each thread its own copy, so
        /// threads do not see one another's keys.
        /// </summary>
        [ThreadStatic]
        public static string ThreadServiceKey;

        /// <summary>
        /// Set by Init(Thread, ...) and cleared only when Http is set. While it is true,
        /// CurrentContextType reports Thread even inside a request.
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
            // Http scope cannot work without a current request, because both the Http flag and the
            // key live in its Items collection.
            if (contextType == ContextType.Http && HttpContext.Current == null)
            {
                throw new Exception("Failed to set VPSContext. HttpContext.Current is not available.");
            }

            // Order matters: setting the type first makes the key assignment go to the matching
            // store. Init(Http, "svcA") sets the request flag and then writes "svcA" to
            // Items[HttpContextKey].
            CurrentContextType = contextType;
            CurrentContextKey = serviceKey ?? DefaultContextKey;
        }

        #endregion

        #region VPSContext Config

        /// <summary>
        /// Reads as true only when a current request exists and its Items hold the bool true under
        /// HttpContextTypeKey. The setter dereferences HttpContext.Current, so Init checks for it
        /// first.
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
                        // The entry is turned into a string. It is null when Init has not yet run
                        // for this request.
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
                // The switch looks up CurrentContextType again, so the key goes to whichever store
                // is current at the moment of writing.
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
                        // Application mode ignores the write, and the getter keeps returning
                        // DefaultContextKey.
                        case ContextType.Application:
                            break;
                        default:
                            throw new Exception(string.Format("Could not set CurrentContextKey. Mode: {0}", CurrentContextType));
                    }
                }
            }
        }

        /// <summary>
        /// Holds one dictionary per context key, shared by all threads and requests that resolve to
        /// the same key.
        /// </summary>
        private static Dictionary<string, Dictionary<string, object>> _serviceValues;

        public static Dictionary<string, object> CurrentValues
        {
            get
            {
                string contextKey = CurrentContextKey;
                // A null key, such as Thread or Http mode without Init, gives a new empty
                // dictionary that is not stored.
                if (contextKey == null)
                {
                    return new Dictionary<string, object>();
                }

                lock (ServiceValuesLock)
                {
                    // Returns the live stored dictionary. Callers that change it change the shared
                    // settings for that key.
                    return (_serviceValues != null && _serviceValues.ContainsKey(contextKey))
                        ? _serviceValues[contextKey]
                        : new Dictionary<string, object>();
                }
            }
            set
            {
                lock (ServiceValuesLock)
                {
                    // The key is looked up under the lock so the null check and the store agree.
                    string thisKey = CurrentContextKey;
                    if (thisKey == null)
                    {
                        // Storing needs a key, so writes fail in any mode where CurrentContextKey
                        // resolved to null.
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
                // CurrentValues locks ServiceValuesLock again. This is allowed because Monitor
                // locks are re-entrant on the same thread.
                return CurrentValues.ContainsKey(key) ? CurrentValues[key] : null;
            }
        }

        public static string GetValueStr(string key)
        {
            return GetValue(key)?.ToString();
        }

        public static bool GetValueBool(string key)
        {
            // Matches the text "True" with case ignored. A stored true or "true" gives true, while
            // any other value, or no value, gives false.
            return string.Equals(GetValueStr(key), true.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        public static int? GetValueInt(string key)
        {
            // A stored int is turned into text and parsed back, so 45 gives 45. Unparsable text or
            // a missing key gives null, which callers use to choose a default.
            return int.TryParse(GetValueStr(key), out var val) ? val : (int?)null;
        }

        public static byte[] GetValueBytes(string key)
        {
            // Null stays null. Any value that is not a byte array makes the cast throw.
            return (byte[])GetValue(key);
        }

        /// <summary>
        /// Adds or replaces the entry in the current key's dictionary under one lock.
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

                // Needed when the key had no entry yet, because CurrentValues then returned a new
                // dictionary that only this assignment stores.
                CurrentValues = values;
            }
        }

        #endregion

        /// <summary>
        /// Typed views over fixed entry names in the current bucket. Getters with a fallback return
        /// it when the entry is missing or its text is empty or unparsable.
        /// </summary>
        public static class Settings
        {
            public static bool VPSContextInitialized
            {
                get { return GetValueBool("ContextInitialized"); }
                set { SetValue("ContextInitialized", value); }
            }

            public static string VpsName
            {
                get { return GetValueStr("VpsName"); }
                set { SetValue("VpsName", value); }
            }
            public static int UserTrackingThrottleSeconds
            {
                // For example, an unset entry or a stored "x" gives 60, and a stored 120 gives
                // 120.
                get { return GetValueInt("UserTrackingThrottleSeconds") ?? 60; }
                set { SetValue("UserTrackingThrottleSeconds", value); }
            }
            public static int FyeoTimeout
            {
                get { return GetValueInt("FyeoTimeout") ?? 5; }
                set { SetValue("FyeoTimeout", value); }
            }
            public static HTMLParseMethod HtmlParseMethod
            {
                // The setter stores the boxed enum, and this getter unboxes it directly without
                // parsing text.
                get { return (HTMLParseMethod)GetValue("HtmlParseMethod"); }
                set { SetValue("HtmlParseMethod", value); }
            }
            public static string CcRegEx
            {
                get { return GetValueStr("CcRegEx"); }
                set { SetValue("CcRegEx", value); }
            }
            public static string SsnRegEx
            {
                get { return GetValueStr("SsnRegEx"); }
                set { SetValue("SsnRegEx", value); }
            }
            public static string PenSeedRoot
            {
                // Appends a backslash when needed and then the penSeeds folder. Both "D:\seeds"
                // and "D:\seeds\" give "D:\seeds\penSeeds\". An empty or unset value gives an
                // empty string.
                get { string val = GetValueStr("PenSeedRoot"); return !string.IsNullOrEmpty(val) ? val + (val.EndsWith(@"\") ? "" : @"\") + "penSeeds\\" : string.Empty; }
                set { SetValue("PenSeedRoot", value); }
            }
            public static string QuarantinedFileFolder
            {
                // An empty or unset value falls back to the fixed folder path in the code.
                get { string val = GetValueStr("QuarantinedFileFolder"); return !string.IsNullOrEmpty(val) ? val : "C:\\galvadex\\qFolder\\"; }
                set { SetValue("QuarantinedFileFolder", value); }
            }
            public static int ApiDebugLevel
            {
                get { return GetValueInt("ApiDebugLevel") ?? 3; }
                set { SetValue("ApiDebugLevel", value); }
            }
            public static string BannerCode
            {
                // The fallback is a fixed HTML snippet whose bracketed tokens are left as they are
                // here.
                get { string val = GetValueStr("BannerCode"); return !string.IsNullOrEmpty(val) ? val : "<img src='[%dsurl%]/_assets/banner_[%pencode%].jpg' style='width:714px;height:45px;' />"; }
                set { SetValue("BannerCode", value); }
            }
            public static string BannerCodeVersion
            {
                get { string val = GetValueStr("BannerCodeVersion"); return !string.IsNullOrEmpty(val) ? val : "OL12"; }
                set { SetValue("BannerCodeVersion", value); }
            }
            public static string RawSqlConnectionString
            {
                // Whitespace-only text is turned into an empty string, so callers never get null.
                get { string val = GetValueStr("RawSqlConnectionString"); return !string.IsNullOrWhiteSpace(val) ? val : string.Empty; }
                set { SetValue("RawSqlConnectionString", value); }
            }
            public static int AppTimeoutMinutes
            {
                get { return GetValueInt("AppTimeoutMinutes") ?? 60; }
                set { SetValue("AppTimeoutMinutes", value); }
            }
            public static IPAddress CacheIP
            {
                // Stored as text by the setter and parsed on each read. Text that is not an
                // address makes IPAddress.Parse throw, and empty text gives the loopback address.
                get { string val = GetValueStr("CacheIP"); return (!string.IsNullOrWhiteSpace(val) ? IPAddress.Parse(val) : IPAddress.Loopback); }
                set { SetValue("CacheIP", value.ToString()); }
            }
            public static int CachePort
            {
                // The fallback port applies when the entry is unset or not an integer.
                get { return GetValueInt("CachePort") ?? 20002; }
                set { SetValue("CachePort", value); }
            }
            public static IPAddress MsgCacheIP
            {
                // Works like CacheIP, but reads its own entry, so the two addresses can differ.
                get { string val = GetValueStr("MsgCacheIP"); return (!string.IsNullOrWhiteSpace(val) ? IPAddress.Parse(val) : IPAddress.Loopback); }
                set { SetValue("MsgCacheIP", value.ToString()); }
            }
            public static int MsgCachePort
            {
                get { return GetValueInt("MsgCachePort") ?? 20002; }
                set { SetValue("MsgCachePort", value); }
            }
            public static object CLogSingletonObj
            {
                // Returned as a raw object, with no conversion.
                get { return GetValue("CLogSingletonObj"); }
                set { SetValue("CLogSingletonObj", value); }
            }
            public static string QueueMachineName
            {
                get { return GetValueStr("QueueMachineName"); }
                set { SetValue("QueueMachineName", value); }
            }
        }
    }
}

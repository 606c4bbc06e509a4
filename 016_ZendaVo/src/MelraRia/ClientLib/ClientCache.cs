using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using Newtonsoft.Json;
using Fasterflect;
using NLog;
using ServiceStack;

namespace MelraRia.ClientLib
{
    /// <summary>
    /// A client-side cache that maintains a (write-thru) copy in memory and on disk
    /// This class is not thread-safe
    /// </summary>
    public class ClientCache 
    {
        /// <summary>
        /// Primary, in-memory cache.  This will provide super-fast cache response times but no cross-sesssion
        /// capabilities and running the risk of corrupted data (via thread inconsistancies).
        /// </summary>
        private ObjectCache primary;
        /// <summary>
        /// Secondary, disk-based cache.  This provides cross-session and data stability but at the expense of speed.
        /// If this is null, then only in-memory cache will be used (not recommended)
        /// </summary>
        private ObjectCache secondary;
        /// <summary>
        /// Shared by all instances and guarded by locking on the dictionary itself.
        /// </summary>
        private static Dictionary<Type, CacheSettingsAttribute> cacheSettings = new Dictionary<Type, CacheSettingsAttribute>();
        /// <summary>
        /// Used for GET-routed requests that have no CacheSettings attribute: a one-hour sliding
        /// expiration.
        /// </summary>
        private static CacheSettingsAttribute DefaultGetSettings = new CacheSettingsAttribute() { ExpirationInHours = 1 };
        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();

        public static Func<string, string> EncryptionMethod { get; set; }
        public static Func<string, string> DecryptionMethod { get; set; }

        /// <summary>
        /// Registers a class that does not have the [CacheSettings] attribute
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="settings"></param>
        public static void RegisterCachableRequest<T>(CacheSettingsAttribute settings = null)
        {
            Type type = typeof(T);
            lock(cacheSettings)
            {
                // A null setting registers a zero expiration attribute.
                cacheSettings[type] = settings ?? new CacheSettingsAttribute();
            }
        }

        /// <summary>
        /// True when the object's route accepts the GET verb
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private static bool IsGetRequest(Object o)
        {
            var route = o.GetType().Attributes<RouteAttribute>().FirstOrDefault();
            // Only the first Route attribute is checked, and the match is a substring test on the
            // Verbs string.
            return route != null && route.Verbs != null && route.Verbs.Contains("GET");
        }

        /// <summary>
        /// True when the request explicity says it's cachable
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static bool IsCachable(Object request)
        {
            lock (cacheSettings)
            {
                // Cachable when registered, attributed, or routed for GET; any one suffices.
                if (cacheSettings.ContainsKey(request.GetType()) || request.GetType().HasAttribute<CacheSettingsAttribute>() || IsGetRequest(request))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Create a disk cache when the cache root directory is not null
        /// </summary>
        /// <param name="cacheFileRoot"></param>
        public ClientCache(String cacheFileRoot)
        {
            // Name defaults when no root is given, since MemoryCache needs a name.
            primary = new MemoryCache(cacheFileRoot ?? "ZendaVo");

            if (cacheFileRoot != null)
            {
                // Disk cache capped at 128 MB (1024 * 1024 * 128 bytes) with a 30 second clean
                // interval.
                secondary = new FileCache(cacheFileRoot, true, TimeSpan.FromSeconds(30)) { MaxCacheSize = 1024 * 1024 * 128 };
            }
        }

        public void Insert(String key, String value)
        {
            primary.Remove(key);
            // Memory copy holds plain text and slides out after 5 minutes idle; only the disk copy
            // is encrypted.
            primary.Add(key, value, new CacheItemPolicy() { SlidingExpiration = TimeSpan.FromMinutes(5) });
            if (secondary != null)
            {
                secondary.Remove(key);
                if (EncryptionMethod != null)
                {
                    value = EncryptionMethod(value);
                }
                secondary.Add(key, value, new CacheItemPolicy());
            }
        }

        public bool TryGet(String key, out String value)
        {
            value = null;
            value = primary.Get(key) as String;
            // Disk values are decrypted only on this path; memory values are already plain text.
            if (value == null && secondary != null)
            {
                try
                {
                    value = secondary.Get(key) as String;
                }
                catch (Exception e)
                {
                    // A disk read failure is treated as a miss rather than an error.
                    logger.Warn(e, "Can't open cache file. Continue without it..");
                }

                if (DecryptionMethod != null && value != null)
                {                    
                    value = DecryptionMethod(value);
                }
            }

            return value != null;
        }

        /// <summary>
        /// Attempt to pull a cache entry into target result.  First check the primary and then the secondary
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool TryGet<T>(IReturn<T> request, out T result)
        {
            if (!IsCachable(request))
            {
                result = default(T);
                return false;
            }

            // The key comes from the request's type name and JSON, so equal requests share an
            // entry.
            var key = ClientCacheHash.HashObject(request);
            Object val = primary.Get(key);
            if (val == null && secondary != null)
            {                
                try
                {                    
                    val = secondary.Get(key);
                }
                catch (Exception e)
                {
                    logger.Warn(e, "Can't open cache file. Continue without it..");
                } 
            }
            // Memory hits hold the response object itself and return here; disk hits are strings
            // and go to the branch below.
            if (val != null && val is T)
            {
                result = (T)val;
                return true;
            }
            else if (val != null && val is string)
            {
                if (DecryptionMethod != null)
                {
                    val = DecryptionMethod((string)val);
                }
                try
                {
                    // A failed deserialization reports a miss so the caller fetches fresh data.
                    result = JsonConvert.DeserializeObject<T>((string)val);
                }
                catch (Exception e)
                {
                    //most likely reason for failure is API change
                    logger.Error(e, "Cannot deserialize value from cache. May be due to an API change. Will retrieve fresh data.");
                    result = default(T);
                    return false;
                }
                return true;
            }
            else
            {
                result = default(T);
                return false;
            }
        }

        /// <summary>
        /// Determines if there is a cache entry for the specified request
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool Contains<T>(T request)
        {
            lock(cacheSettings)
            {
                // Unlike IsCachable, GET-routed requests without registration or attribute report
                // false here even when an entry exists.
                if (!cacheSettings.ContainsKey(typeof(T)) && !request.GetType().HasAttribute<CacheSettingsAttribute>())
                {
                    return false;
                }
            }

            var key = ClientCacheHash.HashObject(request);
            if (primary.Contains(key))
            {
                return true;
            }
            else if (secondary != null && secondary.Contains(key))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Inserts a response for the corresponding request into the cache
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <param name="response"></param>
        public void Insert<T>(IReturn<T> request, T response)
        {
            if (!IsCachable(request))
            {
                return;
            }

            // Determine expiration
            var settings = request.GetType().Attributes<CacheSettingsAttribute>().FirstOrDefault();
            // Registered-only types use the settings given at registration.
            if (settings == null)
            {
                lock (cacheSettings)
                {
                    cacheSettings.TryGetValue(request.GetType(), out settings);
                }
            }
            if (settings == null && IsGetRequest(request))
            {
                settings = DefaultGetSettings;
            }            
            var key = ClientCacheHash.HashObject(request);

            // Insert into Primary (of course)
            primary.Remove(key);
            primary.Add(
                key,
                response,
                new CacheItemPolicy() { SlidingExpiration = settings == null ? TimeSpan.FromMinutes(5) : settings.GetExpiration() }
                );

            // Insert into Secondary (need to serialize first)
            var serializedResponse = JsonConvert.SerializeObject(response);
            if (EncryptionMethod != null)
            {
                serializedResponse = EncryptionMethod(serializedResponse);
            }
            if (secondary != null)
            {
                secondary.Remove(key);
                // Disk entries get no expiration policy, so they can outlive the memory copy until
                // removed or cleaned.
                secondary.Add(key, serializedResponse, new CacheItemPolicy());
            }
        }

        public void Remove<T>(IReturn<T> request)
        {
            // Removal does not check cachability; it only clears the hashed key in both caches.
            var key = ClientCacheHash.HashObject(request);
            primary.Remove(key);
            if (secondary != null)
            {
                secondary.Remove(key);
            }
        }
    }

    public static class ClientCacheHash
    {
        /// <summary>
        /// Generate a cachable hash code from any object (by deferring to the JSON serializer)
        /// This serializes the object to JSON before hashing so that underlying modifications to the
        /// target object will result in a different cache entry.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static String HashObject(Object o)
        {            
            var json = JsonConvert.SerializeObject(o);
            var strToHash = String.Format("{0}||{1}", o.GetType().FullName, json);
            // The key is the decimal text of a 32-bit hash, so different requests can collide and
            // share an entry.
            return strToHash.GetHashCode().ToString();
        }
    }
}

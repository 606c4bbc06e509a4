using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;

namespace MelraRia.ClientLib
{
    /// <summary>
    /// This is a cache that remains available throughout the application execution cycle
    /// but bridges the gap between executions by persisting itself to the disk.
    /// Sort of a mix between client cache (or session cache) and ClientCredCache.
    /// This class is NOT thread safe!
    /// </summary>
    public class ApplicationPersistantCache
    {
        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// Applied to every value before it is written; when null, values are stored as plain JSON.
        /// </summary>
        public static Func<string, string> EncryptionMethod { get; set; }
        /// <summary>
        /// Must undo EncryptionMethod; swapping either one leaves earlier entries undeserializable.
        /// </summary>
        public static Func<string, string> DecryptionMethod { get; set; }

        private string cacheRoot;
        private ObjectCache cache;

        private Dictionary<string, string> aliases = new Dictionary<string, string>();

        /// <summary>
        /// A default TimeSpan means a zero clean interval is passed to FileCache.
        /// </summary>
        public ApplicationPersistantCache(string cacheFileRoot, TimeSpan cleanInterval = new TimeSpan())
        {
            cache = new FileCache(cacheFileRoot, true, cleanInterval);
            cacheRoot = cacheFileRoot;
        }

        /// <summary>
        /// Generate a cachable hash code from any object (by deferring to the JSON serializer)
        /// This serializes the object to JSON before hashing so that underlying modifications to the
        /// target object will result in a different cache entry.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private String HashObject(Object o)
        {
            // string.GetHashCode is not stable across processes or runtimes, so these keys should
            // not be relied on to match between runs.
            var json = JsonConvert.SerializeObject(o);
            var strToHash = String.Format("{0}||{1}", o.GetType().FullName, json);
            return strToHash.GetHashCode().ToString();
        }

        /// <summary>
        /// Tries to retrieve an item from the cache.  If the type does not match, returns false
        /// </summary>
        /// <typeparam name="T">The type to be retreieved</typeparam>
        /// <param name="key">they key</param>
        /// <param name="value">Target to put the retrieved object</param>
        /// <returns>returns true when the target type matches the retrieved type</returns>
        public bool TryGet<T>(String key, out T value)
        {
            // Null keys act as a miss instead of reaching the cache.
            if (key == null)
            {
                value = default(T);
                return false;
            }

            // An alias is resolved first so reads through either key reach the same entry.
            key = GetPrimaryIfAlias(key);

            var result = cache.Get(key);
            if (result == null)
            {
                value = default(T);
                return false;
            }

            // Values are always stored as serialized strings, so stored strings skip this branch
            // and are decrypted and deserialized below.
            if (result != null && result is T && !(result is string))
            {
                value = (T)result;
                return true;
            }
            else if (result != null && result is string)
            {
                if (DecryptionMethod != null)
                {
                    result = DecryptionMethod((string)result);
                }
                // Deserialization errors are not caught here and reach the caller.
                value = JsonConvert.DeserializeObject<T>((string)result);
                return true;
            }
            else
            {
                value = default(T);
                return false;
            }
        }

        public bool Contains(String key)
        {
            if (key == null)
            {
                return false;
            }
            return cache.Contains(GetPrimaryIfAlias(key));
        }
        /// <summary>
        /// There are some anomalies (such as login) where the cache is accessed using one identifier, but
        /// accessed using a different identifier.  This basically resolves the Alias key to a primary one.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private String GetPrimaryIfAlias(String key)
        {
            if (key == null)
            {
                return null;
            }
            // Only one level is resolved; an alias pointing to another alias is not followed.
            if (aliases.ContainsKey(key))
            {
                return aliases[key];
            }
            return key;
        }

        /// <summary>
        /// The key is used as given, not resolved through aliases, so inserting under an alias
        /// creates a separate entry.
        /// </summary>
        public void Insert<T>(String key, T value)
        {
            if (key == null)
            {
                return;
            }
            // Removed first so Add, which does not overwrite an existing key, stores the new
            // value.
            cache.Remove(key);
            var serialized = JsonConvert.SerializeObject(value);
            if (EncryptionMethod != null)
            {
                serialized = EncryptionMethod(serialized);
            }
            cache.Add(key, serialized, new CacheItemPolicy());
        }

        public void Remove(String key)
        {
            if (key == null)
            {
                return;
            }

            var primaryKey = GetPrimaryIfAlias(key);
            cache.Remove(primaryKey);
            // Removing by alias drops the alias too; removing by primary key leaves any aliases
            // pointing at a now-missing entry.
            if (primaryKey != key)
            {
                aliases.Remove(key);
            }
        }

        public void RemoveAll()
        {
            // The cache is cleared by re-building it:
            cache = null;
            // Replaces the instance with a new one over the same root directory.
            cache = new FileCache(cacheRoot, true, new TimeSpan());
            aliases.Clear();
        }

        /// <summary>
        /// Allows a special case where a request uses two different keys (with an Alias allowing the lookup from
        /// another key to the primary key within the cache).
        /// </summary>
        /// <param name="newKey"></param>
        /// <param name="sentKey"></param>
        public void AddAlias(String newKey, String sentKey)
        {            
            // Overwrites an existing alias for newKey; a null newKey throws from the dictionary.
            aliases[newKey] = sentKey;
        }
    }
}

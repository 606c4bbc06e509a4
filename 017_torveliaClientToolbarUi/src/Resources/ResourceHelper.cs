/*
 * Pulls typed values out of XAML resource dictionaries and opens manifest resource streams from
 * the assembly that defines a given type. Each dictionary is loaded once per URI string and kept
 * in a static cache for later lookups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace torvelia.Client.ToolbarUi.Resources
{
    public static class ResourceHelper
    {
        // Cache loaded Resource Dictionaries
        static Dictionary<string, ResourceDictionary> resources = new Dictionary<string, ResourceDictionary>();

        public static T Load<T>(string uri, string key)
        {
            ResourceDictionary dictionary = null;
            // The cache key is the exact uri text, so two spellings of the same location load two
            // separate dictionaries.
            if (!resources.TryGetValue(uri, out dictionary))
            {
                dictionary = new ResourceDictionary() { Source = new Uri(uri, UriKind.RelativeOrAbsolute) };
                resources[uri] = dictionary;
            }

            if (dictionary.Contains(key))
            {
                // The cast throws InvalidCastException if the stored resource is not a T.
                return (T)dictionary[key];
            }
            // A missing key gives default(T), which is null for brushes and other reference types.
            return default(T);
        }

        public static Stream LoadEmbeddedResource(Type fromAssemblyContaining, string path)
        {
            Assembly asm = Assembly.GetAssembly(fromAssemblyContaining);
            return asm.GetManifestResourceStream(path);
        }
    }
}

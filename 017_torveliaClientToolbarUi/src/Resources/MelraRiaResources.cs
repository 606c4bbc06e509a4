/*
 * Loads localized strings from embedded JSON resources into one flat dictionary and serves them by
 * key, with an adapter that plugs the lookup into the WPF localization markup extension. The
 * lazily built singleton loads the English "locale" and "toolbar" files first and then the current
 * culture's files, so entries missing in the current language keep their English text. Nested JSON
 * objects become dotted lowercase keys, and lookups lowercase the requested key. Changing Culture
 * to a different language reloads the current-culture files over the existing entries; the
 * dictionary is never cleared.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using NLog;
using torvelia.Client.ToolbarUi.Extensions;
using Infralution.Localization.Wpf;
using System.IO;
using System.CodeDom.Compiler;
using System.Globalization;

namespace torvelia.Client.ToolbarUi.Resources
{
    public class MelraRiaResources
    {
        
        public static MelraRiaResources Instance { get { return _instance.Value; } }
        /// <summary>
        /// A null culture means nothing has loaded yet, so storing the value is enough:
        /// LoadResources reads it when the singleton is first built. After that, only a change of
        /// two-letter language reloads; going from en-US to en-GB does nothing.
        /// </summary>
        public static System.Globalization.CultureInfo Culture {
            get {
                return culture;
            }
            set {
                if (culture == null)
                {
                    culture = value;
                    return;
                }
                if (value.TwoLetterISOLanguageName != culture.TwoLetterISOLanguageName)
                {
                    culture = value;
                    Instance.LoadDictionary(null);
                    Instance.LoadDictionary(null, "toolbar");
                }
            }
        }
        static CultureInfo culture = null;
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode builds the instance once, even when first accessed
        /// from several threads.
        /// </summary>
        static readonly Lazy<MelraRiaResources> _instance = new Lazy<MelraRiaResources>(() => new MelraRiaResources());
        /// <summary>
        /// Flat map of lowercase dotted keys to text. Entries are only added or overwritten, never
        /// removed.
        /// </summary>
        Dictionary<string, string> values = new Dictionary<string, string>();

        public MelraRiaResources() {
            //Load English dictionary if we don't have the appropriate language returned by OL
            LoadDictionary(null, major_lang: "en");
            LoadDictionary(null, "toolbar", null, "en");
            //Load current culture dictionary
            LoadDictionary(null);
            LoadDictionary(null, "toolbar");
        }

        /// <summary>
        /// Recursion passes the nested JObject and the dotted key as prefix, so nested levels never
        /// reload from the assembly. For example, {"Sending":{"Errors":{"UnresolvedError":"x"}}}
        /// stores "sending.errors.unresolvederror" = "x". Later loads overwrite existing keys,
        /// which is how the current culture replaces English.
        /// </summary>
        void LoadDictionary(JObject jo, string resource_name = "locale", string prefix = null, string major_lang = null)
        {
            if (jo == null)
                jo = LoadResources(resource_name, major_lang);
            foreach (var o in jo)
            {
                var key = (prefix == null ? "" : prefix + ".") + o.Key.ToLower();
                if (o.Value.Type == JTokenType.Object)
                {
                    LoadDictionary((JObject)o.Value, resource_name, key);
                }
                else
                {
                    values[key] = FilterValue(o.Value.ToString());
                }
            }
        }

        public IEnumerable<string> Keys
        {
            get { return values.Keys; }
        }

        /// <summary>
        /// Turns the &amp;trade; entity into the trademark character, so the symbol appears in
        /// plain-text use too.
        /// </summary>
        string FilterValue(string v)
        {
            return v.Replace("&trade;", "™");
        }

        /// <summary>
        /// Picks the manifest resource whose name ends in
        /// "&lt;resource_name&gt;_&lt;lang&gt;.json", for example "toolbar_de.json" for German, and
        /// otherwise "&lt;resource_name&gt;_en.json". On first use it also fixes culture to the
        /// thread's UI culture. If neither name exists, GetManifestResourceStream receives null and
        /// throws.
        /// </summary>
        JObject LoadResources(string resource_name = "locale", string major_lang = null)
        {
            var assembly = Assembly.GetCallingAssembly();
            var ns = assembly.GetManifestResourceNames();
            culture = culture ?? Thread.CurrentThread.CurrentUICulture;
            string major = major_lang ?? culture.TwoLetterISOLanguageName;
            string culture_name = ns.FirstOrDefault(n => n.EndsWith(string.Format("{1}_{0}.json", major, resource_name)));
            //Fallback to default language
            if (culture_name == null)
                culture_name = ns.FirstOrDefault(n => n.EndsWith(string.Format("{0}_{1}.json", resource_name, "en")));
            using (var stream = assembly.GetManifestResourceStream(culture_name))
            using (var reader = new StreamReader(stream))
                return JObject.Parse(reader.ReadToEnd());
        }

        public string this[string index] { get { return GetString(index); } }

        /// <summary>
        /// A leading "*" requests HTML: text without angle brackets is wrapped in &lt;p&gt;, and
        /// anything lacking "&lt;body" is then wrapped in html and body tags. For example, "Hi"
        /// becomes "&lt;html&gt;&lt;body&gt;&lt;p&gt;Hi&lt;/p&gt;&lt;/body&gt;&lt;/html&gt;". A
        /// missing key returns null, even with "*".
        /// </summary>
        public string GetString(string keyFmt, params object[] args)
        {
            bool isHtml = false;
            if(keyFmt.StartsWith("*"))
            {
                keyFmt = keyFmt.Substring(1);
                isHtml = true;
            }
            var key = String.Format(keyFmt, args);
                string val = null;
                values.TryGetValue(key.ToLower(), out val);
            if (isHtml && val != null && !val.Contains("<body"))
            {
                if(!(val.Contains("<") && val.Contains(">")))
                    val = "<p>" + val + "</p>";
                val = string.Format("<html><body>{0}</body></html>", val);
            }
                return val;
        }

         
    }

    public class ResXCustomProvider : ICustomResourceProvider
    {
        static NLog.Logger logger = LogManager.GetCurrentClassLogger();
        public string Prefix { get { return "!"; } }

        /// <summary>
        /// For "*", the key reaches the indexer without the star, so GetString does no wrapping and
        /// this method wraps instead. Text not already starting with &lt;p&gt; has each
        /// "&lt;br/&gt;" split into paragraphs: "a&lt;br/&gt;b" becomes
        /// "&lt;html&gt;&lt;body&gt;&lt;p&gt;a&lt;/p&gt;&lt;p&gt;b&lt;/p&gt;&lt;/body&gt;&lt;/html&gt;".
        /// A missing HTML key yields a visible placeholder and a log entry rather than null. "^^"
        /// must be tested before "^", since both start with "^". Any exception is logged and
        /// rethrown, wrapped with the key.
        /// </summary>
        public string Get(string key)
        {
            try
            {
                if (key.StartsWith("*"))
                {
                    string html = MelraRiaResources.Instance[key.Substring(1)];
                    if (string.IsNullOrEmpty(html))
                    {
                        html = "<h1 style=\"color: #FF69B4\">!Removed!</h1>";
                        logger.Error("Can't find {0} in json files.", key);
                        return html;
                    }
                    if (!html.Contains("<body"))
                    {
                        if(!html.Trim().StartsWith("<p>", StringComparison.InvariantCultureIgnoreCase))
                            html = "<p>" + html.Replace("<br/>", "</p><p>").Replace("<BR/>", "<p></p>") + "</p>";
                        return string.Format("<html><body>{0}</body></html>", html);
                    }
                    else
                        return html;
                }
                else if (key.StartsWith("^^")) // capitalize
                    return MelraRiaResources.Instance[key.Substring(2)]?.ToUpper();
                else if (key.StartsWith("^")) // capitalize
                    return MelraRiaResources.Instance[key.Substring(1)].Capitalize();
                else return MelraRiaResources.Instance.GetString(key);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Key: {0}", key);
                throw new Exception(String.Format("Resource key issue. Key: {0}", key), ex);
            }
        }

        /// <summary>
        /// Registers only when no provider is set, so repeated calls, or a provider installed
        /// elsewhere first, leave the existing one in place.
        /// </summary>
        static public void Load()
        {
            if (ResxExtension.CustomProvider == null)
                ResxExtension.CustomProvider = new ResXCustomProvider();
        }
    }
}

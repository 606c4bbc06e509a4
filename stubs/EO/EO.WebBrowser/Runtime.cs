// Stand-in for EO.WebBrowser (browser control library, not obtainable): the licence entry point. It makes
// nothing licensed: the key is only kept, never checked or accepted.
namespace EO.WebBrowser
{
    public static class Runtime
    {
        internal static string LastKey { get; private set; }

        public static void AddLicense(string key)
        {
            LastKey = key;
        }
    }
}

// Stand-in for EO.WebBrowser (browser control library, not obtainable): the licence entry point. It makes
// nothing licensed: the key is neither kept, checked nor accepted.
namespace EO.WebBrowser
{
    public static class Runtime
    {
        public static void AddLicense(string key) { }
    }
}

/*
 * Supplies static names and version strings for client kinds; the webmail, lite and gadget
 * versions each copy this assembly's version once, when the type initializes.
 */
using System;

namespace quariTia
{
	public class CClients
	{
        private static string _serverVersion;
        private static string serverVersion
        {
            get
            {
                // Reads the version on first access only and caches it, giving a dotted string
                // such as 1.0.0.0.
                if (string.IsNullOrEmpty(_serverVersion))
                {
                    _serverVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                }
                return _serverVersion;
            }
        }
        public static string defaultClient = "API";
        public static string defaultClientVersion = "";

		public static string wciName = "Secure Webmail";
        public static string wciVersion = serverVersion;

        public static string olName = "Microsoft Outlook";

        public static string mobileLiteName = "Secure Webmail Lite";
        public static string mobileLiteVersion = serverVersion;
        
        public static string gadgetName = "Google Gadget";
        public static string gadgetVersion = serverVersion;
        
        public CClients()
		{
		}
	}
}

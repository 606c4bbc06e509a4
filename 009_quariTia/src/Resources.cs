using System.Resources;
using System.Globalization;

namespace quariTia
{
	public static class Resources
    {
        static ResourceManager GetResourceManager(ResourceType resourceType)
        {
            switch (resourceType)
            {
                case ResourceType.Common:
                    return Properties.Common.ResourceManager;
                case ResourceType.Mobile:
                    return Properties.Mobile.ResourceManager;
                case ResourceType.ErrorCommon:
                    return Properties.ErrorCommon.ResourceManager;
            }
            // Any ResourceType not listed above ends here, so GetLabel returns an empty string
            // instead of throwing.
            return null;
        }

        /// <summary>
        /// Returns the specified string localized for the specified culture.
        /// </summary>
        /// <param name="culture">Culture</param>
        /// <param name="key">The string resource to be localized</param>
        /// <param name="args">Optional. A list of arguments.</param>
        public static string GetLabel(ResourceType resourceType, CultureInfo culture, string key, params object[] args)
        {
            ResourceManager resourceManager = GetResourceManager(resourceType);
            if (resourceManager == null)
            {
                return string.Empty;
            }
            // A null culture falls back to the current UI culture, and a key missing from the
            // table yields null.
            string label = resourceManager.GetString(key, culture);
            // Without arguments the text is returned unformatted, so a brace in the resource stays
            // literal.
            if (args != null && args.Length > 0)
            {
                // With arguments, a key missing from the table throws here. For example, "Since
                // {0}" with "May" gives "Since May".
                label = string.Format(label, args);
            }
            return label;
        }

        // This is used to avoid the removal of the ResX resources by the compiler optimization.
        // Change the method body only if converting a new string used by GetLabel to a ResX-based one
        static void ResXStringsUsedByGetLabel() {
            object obj;
            obj = Properties.Common.C3613;
            obj = Properties.Common.C3614;
            obj = Properties.Common.C3623;
            obj = Properties.Common.C3624;
            obj = Properties.Common.C3625;
            obj = Properties.Common.C3626;
            obj = Properties.Common.C4065;
            obj = Properties.ErrorCommon.E3840;
            obj = Properties.ErrorCommon.E3841;
        }
    }
}

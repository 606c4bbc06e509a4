using System.Globalization;
using System.Resources;

namespace torvelia.Client.ToolbarUi.Properties
{
    /// <summary>
    /// The strings of Properties/Resources.resx. EOLicense is the browser library's licence key;
    /// no key ships with this build, so it is empty.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager =>
            resourceManager ?? (resourceManager = new ResourceManager("torvelia.Client.ToolbarUi.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        internal static string EOLicense => ResourceManager.GetString("EOLicense", Culture);
    }
}

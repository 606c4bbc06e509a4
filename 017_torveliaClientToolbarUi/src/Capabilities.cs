/*
 * Describes the client's version, its deployment and its single-mode settings, with a shortcut for
 * the hide flag.
 */
using Newtonsoft.Json;

namespace torvelia.Client.ToolbarUi
{
    public class Capabilities
    {
        public string Version { get; set; }

        public string Deployed { get; set; }
        public SingleModeInfo SingleMode { get; set; }

        public class SingleModeInfo
        {
            public bool Enabled { get; set; }
            public bool DSOnly { get; set; }
            public bool HideDS { get; set; }
        }

        public bool IsSingleModeHideDS
        {
            // A missing SingleMode section reads as false.
            get { return SingleMode?.HideDS??false; }
        }

    }
}

using System;

namespace galvadex.Client.API
{
    /*
     * ClientApp is a placeholder that contains client identification information.
     */
    public class ClientApp
    {
        /// <summary>
        /// Request headers take the client name and version from CPENServices.ConfigClient, not
        /// from this type.
        /// </summary>
        public string guid { get; set; }
        public string name { get; set; }
        public Version version { get; set; }
    }
}

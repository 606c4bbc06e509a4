using Newtonsoft.Json;

namespace galvadex.API
{
    /// <summary>
    ///  Class to hold service/app-specific data for the Galvadex API Service
    /// </summary>
    public class svcPenDirData
    {
        // PenDirApi service data objects

        public class PenInfo
        {
            // status
            public string guid { get; set; }
            public string code { get; set; }
            public string name { get; set; }
            public int certificationLevel { get; set; }
            // links
            public string homeUrl { get; set; }
            public string servicesUrl { get; set; }
        }
    }
}

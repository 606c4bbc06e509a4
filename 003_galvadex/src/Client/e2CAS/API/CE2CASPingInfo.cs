/*
 * Reply to PingInfo: new and compatible flags, plus version and method strings.
 */
namespace galvadex.Client.e2CAS.API
{
    public class CE2CASPingInfo
    {
        public bool isNew{ get; set; }
        public bool isCompatible { get; set; }
        public string version { get; set; }
        public string method { get; set; }
    }
}

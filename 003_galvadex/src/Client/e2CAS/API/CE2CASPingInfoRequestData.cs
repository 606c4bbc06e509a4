/*
 * Empty request payload for PingInfo; the constructor ignores its arguments.
 */
namespace galvadex.Client.e2CAS.API
{
    class CE2CASPingInfoRequestData : IE2CASRequestData
    {
        public CE2CASPingInfoRequestData(params object[] args) { }
    }
}

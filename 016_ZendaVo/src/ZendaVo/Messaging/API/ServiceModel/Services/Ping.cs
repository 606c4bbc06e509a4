/*
 * Contract for a public GET ping that returns the service build string and two integer version
 * numbers.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.ClientLib;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/public/ping", "GET")]
    [DataContract]
    [ComVisible(false)]
    public class Ping : IReturn<PingResponse>
    {        
    }

    [DataContract]
    [ComVisible(false)]
    public class PingResponse : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual string Build { get; set; }
        
        /// <summary>
        /// Version and MinSupportedVersion are plain ints, so a value that is never set serializes
        /// as 0.
        /// </summary>
        [DataMember]
        public virtual int Version { get; set; }
        
        [DataMember]
        public virtual int MinSupportedVersion { get; set; }
    }
}

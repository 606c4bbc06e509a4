/*
 * Contract for a profiler GET, with or without a {Key} route segment. When the segment is absent,
 * Key is taken from the query string if given, or stays null.
 */
using System.Runtime.Serialization;
using NLog;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/profiler", "GET")]
    [Route("/profiler/{Key}", "GET")]
    [DataContract]
    public class Profiler : IReturn<ProfilerResponse>
    {
        [DataMember]
        public virtual string Key { get; set; }
    }

    [DataContract]
    public class ProfilerResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}

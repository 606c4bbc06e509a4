/*
 * Fetches usage for one service by the GUID in the path, unpaged, typed to return
 * ServiceUsageResponse.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/serviceusage", "GET")]
    [DataContract]
    public class GetServiceUsage : IReturn<ServiceUsageResponse>
    {
        [DataMember(Order=1)]
        public virtual Guid ServiceGuid { get; set; }
    }
}

/*
 * Fetches one service by the GUID in the route path, typed to return ServiceResponse.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}", "GET")]
    [DataContract]
    public class GetService : IReturn<ServiceResponse>
    {
        [DataMember(Order=1)]
        public virtual Guid ServiceGuid { get; set; }
    }
}

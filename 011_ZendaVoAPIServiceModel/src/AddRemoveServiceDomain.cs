/*
 * Describes one request that attaches a domain to a service or detaches it; POST and DELETE share
 * the same route and DTO, so the HTTP verb alone decides which happens.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/domains/{Domain}", "POST")]
    [Route("/services/{ServiceGuid}/domains/{Domain}", "DELETE")]
    [ApiResponse(Description = "The domain does not exists for the specified service.", StatusCode = 404)]
    [ApiResponse(Description = "The domain already exists for this or another service.", StatusCode = 400)]
    [DataContract]
    public class AddRemoveServiceDomain : IReturn<AddRemoveServiceDomainResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual string Domain { get; set; }
    }

    /// <summary>
    /// Carries no data of its own, so success or failure comes back only through the inherited
    /// ResponseStatus.
    /// </summary>
    [DataContract]
    public class AddRemoveServiceDomainResponse : BaseResponse
    {
    }
}

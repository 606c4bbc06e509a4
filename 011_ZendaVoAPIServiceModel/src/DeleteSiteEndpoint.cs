/*
 * Deletes one site endpoint: ServiceStack binds {EndpointGuid} from
 * /sites/endpoints/{EndpointGuid}, and the reply is a bare BaseResponse subclass.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/sites/endpoints/{EndpointGuid}", "DELETE")]
    public class DeleteSiteEndpoint : IReturn<DeleteSiteEndpointResponse>
    {
        [DataMember]
        public virtual Guid EndpointGuid { get; set; }
    }

    [DataContract]
    public class DeleteSiteEndpointResponse : BaseResponse
    {

    }
}

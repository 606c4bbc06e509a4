/*
 * PUT request that renames the service named by the route GUID to Name. A missing service is
 * documented as a 404 response.
 */
using System;
using System.Net;
using System.Runtime.Serialization;

using ServiceStack;
using ZendaVo.API.ServiceModel.Enumerations;


namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/name", "PUT")]
    [ApiResponse(HttpStatusCode.NotFound, "Service could not be found.")]
    [DataContract]
    public class UpdateServiceName : IReturn<UpdateServiceNameResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual String Name { get; set; }
    }
}

using System;
using System.Net;
using System.Runtime.Serialization;

using ServiceStack;


namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/domains/{Domain}", "PUT")]
    [ApiResponse(HttpStatusCode.NotFound, "The domain does not exists for the specified service.")]
    [ApiResponse(HttpStatusCode.BadRequest, "The new domain already exists for this or another service.")]
    [ApiResponse(HttpStatusCode.BadRequest, "The domain does not exist for this service.")]
    [DataContract]
    public class UpdateServiceDomain : IReturn<UpdateServiceDomainResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        /// <summary>
        /// The domain to update.
        /// </summary>
        [DataMember]
        public virtual string Domain { get; set; }

        /// <summary>
        /// The new domain to update.
        /// </summary>
        [DataMember]
        public virtual String NewDomain { get; set; }

        /// <summary>
        /// If true, the domain will become the primary domain.
        /// </summary>
        [DataMember]
        public virtual bool SetAsPrimaryDomain { get; set; }
    }
}

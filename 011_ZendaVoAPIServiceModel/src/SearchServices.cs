/*
 * Declares the GET request that pages through services, optionally filtered by domain, name, code
 * and a creation-time window, and returns a ServicesPagedResponse.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services", "GET")]
    [DataContract]
    public class SearchServices : IReturn<ServicesPagedResponse>, IPagingRequest
    {
        [DataMember]
        public virtual string Domain { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Code { get; set; }

        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }

        /// <summary>
        /// With CreatedBeforeDateTime this forms a creation-time window; either bound may be null.
        /// </summary>
        [DataMember]
        public virtual DateTime? CreatedAfterDateTime { get; set; }

        [DataMember]
        public virtual DateTime? CreatedBeforeDateTime { get; set; }
    }
}

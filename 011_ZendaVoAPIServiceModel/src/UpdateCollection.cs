/*
 * PUT request that edits the collection named by the route GUID. It covers the site and site
 * endpoint links, name, status, services API base URL, current version and default trial period.
 */
using System;
using System.Runtime.Serialization;

using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/collections/{CollectionGuid}", "PUT")]
    [DataContract]
    public class UpdateCollection : IReturn<UpdateCollectionResponse>
    {
        [DataMember]
        public virtual Guid CollectionGuid { get; set; }

        /// <summary>
        /// The site links are nullable, so a request can leave them out, and null is never confused
        /// with Guid.Empty.
        /// </summary>
        [DataMember]
        public virtual Guid? SiteGuid { get; set; }

        [DataMember]
        public virtual Guid? SiteEndpointGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Status { get; set; }

        [DataMember]
        public virtual string ServicesApiBaseUrl { get; set; }

        [DataMember]
        public virtual string CurrentVersion { get; set; }

        /// <summary>
        /// Applicable for SaaS collections only. Is used as the default trial period.
        /// </summary>
        [DataMember]
        public virtual int? DefaultTrialPeriod { get; set; }  // <- From 1 to 365 (days)
    }
}

/*
 * Data shape for a collection: id, name, code, free-text status, creation time, its services API
 * base URL and the site it belongs to, both as SiteGuid and as a nested SiteEndpoint.
 */
using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class Collection
    {
        [DataMember]
        public virtual Guid CollectionGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string CollectionCode { get; set; }

        [DataMember]
        public virtual string Status { get; set; }

        [DataMember]
        public virtual DateTime CreatedOn { get; set; }

        [DataMember]
        public virtual string ServicesApiBaseUrl { get; set; }

        [DataMember]
        public virtual Guid SiteGuid { get; set; }

        [DataMember]
        public virtual SiteEndpoint SiteEndpoint { get; set; }
    }
}

/*
 * Ties a service, identified by ServiceGuid, to an IdProvider, identified by IdProviderGuid, under
 * its own IdPxGuid.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class IdPx
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual Guid IdPxGuid { get; set; }

        [DataMember]
        public virtual Guid IdProviderGuid { get; set; }
        
        /// <summary>
        /// Pattern and Parameters are opaque strings here, and nothing in this class parses or
        /// checks them.
        /// </summary>
        [DataMember]
        public virtual string Pattern { get; set; }
        
        [DataMember]
        public virtual string Parameters { get; set; }
        
        [DataMember]
        public virtual string IdPxUrl { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        /// <summary>
        /// A nested object rather than a Guid, so the IdPxType's Name, Description and Workflow
        /// travel with each IdPx.
        /// </summary>
        [DataMember]
        public virtual IdPxType Type { get; set; }
    }
}

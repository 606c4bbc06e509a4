/*
 * Describes an IdProvider type by its Guid, Name and Description and, like IdProvider, carries its
 * own Parameters and IdPxUrl strings.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class IdProviderType
    {
        [DataMember]
        public virtual Guid IdProviderTypeGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual string Parameters { get; set; }

        [DataMember]
        public virtual string IdPxUrl { get; set; }
    }
}

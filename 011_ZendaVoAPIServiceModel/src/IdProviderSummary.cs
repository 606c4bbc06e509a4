/*
 * A lighter IdProvider shape with the same URLs, Name, Description, Parameters and TypeGuid but
 * without ClientId, SecretId, CertificateId or Certificate2Id, so those four values are never
 * serialized wherever this type is returned.
 */
using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class IdProviderSummary
    {
        [DataMember]
        public virtual Guid IdProviderGuid { get; set; }

        [DataMember]
        public virtual string LoginUrl { get; set; }

        [DataMember]
        public virtual string TokenUrl { get; set; }

        [DataMember]
        public virtual string LogoutUrl { get; set; }

        [DataMember]
        public virtual string IdPxUrl { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual string Parameters { get; set; }

        [DataMember]
        public virtual Guid TypeGuid { get; set; }
    }
}

/*
 * Data contract for an IdProvider record, holding its login, token and logout URLs, client and
 * certificate identifiers, free-form Parameters, name, description and a TypeGuid.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class IdProvider
    {
        [DataMember]
        public virtual Guid IdProviderGuid { get; set; }

        [DataMember]
        public virtual string LoginUrl { get; set; }

        [DataMember]
        public virtual string TokenUrl { get; set; }

        [DataMember]
        public virtual string LogoutUrl { get; set; }

        /// <summary>
        /// ClientId, SecretId, CertificateId and Certificate2Id are the four members that
        /// IdProviderSummary leaves out.
        /// </summary>
        [DataMember]
        public virtual string ClientId { get; set; }

        [DataMember]
        public virtual string SecretId { get; set; }

        [DataMember]
        public virtual string CertificateId { get; set; }

        [DataMember]
        public virtual string Certificate2Id { get; set; }

        [DataMember]
        public virtual string Parameters { get; set; }

        [DataMember]
        public virtual string IdPxUrl { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        /// <summary>
        /// A bare Guid rather than a nested IdProviderType object, so the type's name and
        /// description are not carried in this record.
        /// </summary>
        [DataMember]
        public virtual Guid TypeGuid { get; set; }
    }
}

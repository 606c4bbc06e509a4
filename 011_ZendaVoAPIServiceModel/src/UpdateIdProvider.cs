using System;
using System.Runtime.Serialization;

using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    /// <summary>
    /// Only the GUID is bound from the path; the remaining fields describe the provider.
    /// </summary>
    [Route("/idp/{IdProviderGuid}", "PUT")]
    [DataContract]
    public class UpdateIdProvider : IReturn<UpdateIdProviderResponse>
    {
        [DataMember]
        public virtual Guid IdProviderGuid { get; set; }

        /// <summary>
        /// OAuth URL to authorize user at idp
        /// </summary>
        [DataMember]
        public virtual string LoginUrl { get; set; }

        /// <summary>
        /// URL for retrieving OAuth tokens
        /// </summary>
        [DataMember]
        public virtual string TokenUrl { get; set; }

        /// <summary>
        /// URL for logging the user out of the IdP.
        /// </summary>
        [DataMember]
        public virtual string LogoutUrl { get; set; }

        /// <summary>
        /// OAuth client id for SSO
        /// </summary>
        [DataMember]
        public virtual string ClientId { get; set; }

        /// <summary>
        /// OAuth client secret for SSO
        /// </summary>
        [DataMember]
        public virtual string SecretId { get; set; }

        [DataMember]
        public virtual string CertificateId { get; set; }

        [DataMember]
        public virtual string Certificate2Id { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        /// <summary>
        /// Null falls back to the Federated type, per the note on this line.
        /// </summary>
        [DataMember]
        public virtual Guid? TypeGuid { get; set; } // <- Defaults to Federated if not specified
    }
}

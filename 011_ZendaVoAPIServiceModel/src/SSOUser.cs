/*
 * Carries a service's single sign-on profile as a serializable data contract: service identity and
 * status, SSO proxy details, branding pairs, URLs keyed by ServiceUrlType, the authenticators
 * list, and the user's email and authentication flag. Every property is marked DataMember, so all
 * of them are part of the contract.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using ZendaVo.API.ServiceModel.Enumerations;


namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class SSOUser
    {
        /// <summary>
        /// Starts the two dictionaries and the list empty, so a newly built object can be filled
        /// without a null check. The setters stay public, so a caller can still replace them with
        /// null.
        /// </summary>
        public SSOUser()
        {
            Branding = new Dictionary<string, string>();
            Urls = new Dictionary<ServiceUrlType, string>();
            Authenticators = new List<Authenticator>();
        }


        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual ServiceStatus ServiceStatus { get; set; }

        [DataMember]
        public virtual string ServiceName { get; set; }

        [DataMember]
        public virtual string ServiceCode { get; set; }

        [DataMember]
        public virtual bool SsoEnabled { get; set; }

        [DataMember]
        public virtual string SsoProxyName { get; set; }

        [DataMember]
        public virtual string SsoProxyUrl { get; set; }

        [DataMember]
        public virtual Guid? SsoProxyGuid { get; set; }

        [DataMember]
        public virtual Guid? CollectionGuid { get; set; }

        [DataMember]
        public virtual string PrimaryDomain { get; set; }

        /// <summary>
        /// Service branding.
        /// </summary>
        [DataMember]
        public virtual Dictionary<string, string> Branding { get; set; }

        [DataMember]
        public virtual Dictionary<ServiceUrlType, string> Urls { get; set; }

        [DataMember]
        public virtual List<Authenticator> Authenticators { get; set; }

        [DataMember]
        public virtual string EmailAddress { get; set; }

        [DataMember]
        public virtual bool IsAuthenticated { get; set; }

    }
}

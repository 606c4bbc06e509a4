/*
 * Describes a service as a gateway sees it: its identifiers, its messaging API and settings URLs,
 * a code, and a primary domain with any secondary domains. GatewayServiceSettings and
 * GetGatewayServiceResponse build on it.
 */
using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class GatewayService
    {
        /// <summary>
        /// SecondaryDomains starts as an empty array, so a service with no extra domains can be
        /// enumerated without a null check.
        /// </summary>
        public GatewayService()
        {
            SecondaryDomains = new string[] {};
        }

        [DataMember]
        public virtual Guid ServiceGuid{get;set;}
        
        [DataMember]
        public virtual string ServiceName{get;set;}
        
        [DataMember]
        public virtual string MessagingApiUrl{get;set;}
        
        [DataMember]
        public virtual string GatewaySettingsUrl{get;set;}
        
        [DataMember]
        public virtual string ServiceCode{get;set;}

        [DataMember]
        public virtual string PrimaryDomain{get;set;}

        [DataMember]
        public virtual string[] SecondaryDomains{get;set;}
    }
}

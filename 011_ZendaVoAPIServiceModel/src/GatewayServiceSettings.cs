/*
 * Extends GatewayService with per-service settings: a system user address, a default package,
 * custom SMTP sender details, two notification flags and the message rules.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class GatewayServiceSettings : GatewayService
    {
        /// <summary>
        /// The base constructor runs first and sets SecondaryDomains; this one then adds an empty
        /// MessageRules list, so neither collection starts null.
        /// </summary>
        public GatewayServiceSettings()
        {
            MessageRules = new List<GatewayServiceMessageRule>();
        }

        [DataMember]
        public virtual string SystemUserEmailAddress { get; set; }

        [DataMember]
        public virtual string DefaultProPackage { get; set; }

        [DataMember]
        public virtual string CustomSMTPSenderEmail { get; set; }

        [DataMember]
        public virtual string CustomSMTPSenderName { get; set; }

        [DataMember]
        public virtual string CustomSMTPDNREmail { get; set; }

        [DataMember]
        public virtual bool DiscardSameDomainNotifications { get; set; }

        [DataMember]
        public virtual bool SendNotificationViaServer { get; set; }

        [DataMember]
        public virtual List<GatewayServiceMessageRule> MessageRules { get; set; }
    }
}

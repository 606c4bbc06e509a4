/*
 * Data contract for a message rule tied to a gateway. It holds a match expression, a numeric cost,
 * an enabled flag, a description and an integer CheckNextRuleIf. GatewayServiceMessageRule extends
 * it with a service Guid.
 */
using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class GatewayMessageRule
    {
        [DataMember]
        public virtual Guid MessageRuleGuid { get; set; }

        [DataMember]
        public virtual Guid GatewayGuid { get; set; }

        [DataMember]
        public virtual long Cost { get; set; }

        [DataMember]
        public virtual bool Enabled { get; set; }

        [DataMember]
        public virtual int CheckNextRuleIf { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual string MatchExpression { get; set; }
    }
}

/*
 * A GatewayMessageRule that also names, by Guid, the service it applies to.
 */
using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class GatewayServiceMessageRule : GatewayMessageRule
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }
    }
}

/*
 * Data contract for a registered gateway: its Guid, who registered it and when, a name, an IP
 * address and an integer status. GatewayResponse and GetGatewayResponse extend it with a
 * ResponseStatus.
 */
using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class Gateway
    {
        [DataMember]
        public virtual Guid GatewayGuid { get; set; }

        [DataMember]
        public virtual string RegisteredByUser { get; set; }

        [DataMember]
        public virtual DateTime RegisteredOn { get; set; }

        [DataMember]
        public virtual int GatewayStatus { get; set; }

        [DataMember]
        public virtual string GatewayName { get; set; }

        [DataMember]
        public virtual string IPAddress { get; set; }
    }
}

/*
 * Gateway plus a ResponseStatus, so one reply carries both the gateway and any error status.
 */
using ServiceStack;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    public class GatewayResponse : Gateway
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}

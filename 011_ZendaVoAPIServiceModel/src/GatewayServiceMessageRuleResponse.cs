/*
 * Single-rule reply: a GatewayServiceMessageRule plus a ResponseStatus for error details.
 */
using ServiceStack;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    public class GatewayServiceMessageRuleResponse : GatewayServiceMessageRule
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}

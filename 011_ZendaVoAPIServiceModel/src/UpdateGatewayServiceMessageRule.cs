/*
 * PUT request that reuses every GatewayServiceMessageRule member unchanged and only adds the route
 * and the GatewayServiceMessageRuleResponse reply type.
 */
using System.Runtime.Serialization;

using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/gateways/{GatewayGuid}/services/{ServiceGuid}/settings/messagerules/{MessageRuleGuid}", "PUT")]
    [DataContract]
    public class UpdateGatewayServiceMessageRule : GatewayServiceMessageRule, IReturn<GatewayServiceMessageRuleResponse>
    {
    }
}

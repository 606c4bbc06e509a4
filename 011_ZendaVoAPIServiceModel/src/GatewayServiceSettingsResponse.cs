/*
 * GatewayServiceSettings plus a ResponseStatus for error details, returned by
 * GetGatewayServiceSettings.
 */
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class GatewayServiceSettingsResponse : GatewayServiceSettings
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}

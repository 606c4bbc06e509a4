/*
 * GatewayService data with a ResponseStatus, the typed reply to GetGatewayService.
 */
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class GetGatewayServiceResponse : GatewayService
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }    
    }
}

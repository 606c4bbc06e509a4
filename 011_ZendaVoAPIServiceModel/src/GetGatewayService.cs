/*
 * GET on /gateways/services with no path parameters, so Domain is read from the query string.
 */
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/gateways/services", "GET")]
    public class GetGatewayService : IReturn<GetGatewayServiceResponse>
    {
        [DataMember]
        public virtual string Domain { get; set; }
    }
}

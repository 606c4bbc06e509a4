/*
 * Parameterless GET on /partners, answered with PartnersResponse.
 */
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/partners", "GET")]
    public class GetPartners : IReturn<PartnersResponse>
    {

    }
}

/*
 * Parameterless GET on /idp/types, answered with GetIdProviderTypesResponse.
 */
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/idp/types", "GET")]
    public class GetIdProviderTypes : IReturn<GetIdProviderTypesResponse>
    {

    }
}

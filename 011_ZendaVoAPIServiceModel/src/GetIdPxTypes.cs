/*
 * GET on /idpx/types; the optional TypeName comes from the query string and is null when omitted.
 */
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/idpx/types", "GET")]
    public class GetIdPxTypes : IReturn<GetIdPxTypesResponse>
    {
        [DataMember]
        public virtual string TypeName { get; set; }
    }
}

/*
 * GET of one IdPx, its Guid bound from the /idpx/{IdPxGuid} path segment.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/idpx/{IdPxGuid}", "GET")]
    public class GetIdPx : IReturn<GetIdPxResponse>
    {
        [DataMember]
        public virtual Guid IdPxGuid { get; set; }
    }
}

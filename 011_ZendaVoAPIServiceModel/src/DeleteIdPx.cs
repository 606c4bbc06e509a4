/*
 * DELETE on /idpx/{IdPxGuid}: the path segment binds to IdPxGuid, and the reply carries only what
 * BaseResponse defines.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/idpx/{IdPxGuid}", "DELETE")]
    public class DeleteIdPx : IReturn<DeleteIdPxResponse>
    {
        [DataMember]
        public virtual Guid IdPxGuid { get; set; }
    }

    [DataContract]
    public class DeleteIdPxResponse : BaseResponse
    {

    }
}

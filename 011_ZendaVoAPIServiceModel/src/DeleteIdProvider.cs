/*
 * Request and response for deleting one IdProvider, whose Guid comes from the
 * /idp/{IdProviderGuid} path. The response adds nothing to BaseResponse.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/idp/{IdProviderGuid}", "DELETE")]
    public class DeleteIdProvider : IReturn<DeleteIdProviderResponse>
    {
        [DataMember]
        public virtual Guid IdProviderGuid { get; set; }
    }

    [DataContract]
    public class DeleteIdProviderResponse : BaseResponse
    {
    }
}

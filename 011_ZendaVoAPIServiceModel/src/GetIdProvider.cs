/*
 * GET of one IdProvider, its Guid bound from the /idp/{IdProviderGuid} path segment.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/idp/{IdProviderGuid}", "GET")]
    public class GetIdProvider : IReturn<GetIdProviderResponse>
    {
        [DataMember]
        public virtual Guid IdProviderGuid { get; set; }
    }
}

/*
 * Request for GET /skus/{SkuGuid}, whose path segment fills SkuGuid, with SkuResponse as the reply
 * type.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Runtime.Serialization;
    using ServiceStack;

    [DataContract]
    [Route("/skus/{SkuGuid}", "GET")]
    public class GetSku : IReturn<SkuResponse>
    {
        [DataMember]
        public virtual Guid SkuGuid { get; set; }
    }
}

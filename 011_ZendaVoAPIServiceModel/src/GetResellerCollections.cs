/*
 * Fetches the collections of the reseller named in the route path, typed to return
 * CollectionsResponse, with no paging fields.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/resellers/{ResellerGuid}/collections", "GET")]
    [DataContract]
    public class GetResellerCollections : IReturn<CollectionsResponse>
    {
        [DataMember(Order=1)]
        public virtual Guid ResellerGuid { get; set; }
    }
}

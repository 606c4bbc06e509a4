/*
 * Fetches a single reseller by the GUID in the route path, typed to return
 * ResellerListItemResponse.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/resellers/{ResellerGuid}", "GET")]
    [DataContract]
    public class GetReseller : IReturn<ResellerListItemResponse>
    {
        [DataMember(Order=1)]
        public virtual Guid ResellerGuid { get; set; }
    }
}

/*
 * GET of one partner by the Guid in its path, answered with PartnerResponse.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/partners/{PartnerGuid}", "GET")]
    public class GetPartner : IReturn<PartnerResponse>
    {
        [DataMember]
        public virtual Guid PartnerGuid { get; set; }
    }
}

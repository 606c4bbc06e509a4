/*
 * GET of a partner's resellers: PartnerGuid comes from the path and ResellerStatuses is a list of
 * status strings from the query.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/partners/{PartnerGuid}/resellers", "GET")]
    public class GetPartnerResellers : IReturn<ResellerListItemsResponse>
    {
        /// <summary>
        /// ResellerStatuses starts as an empty list rather than null.
        /// </summary>
        public GetPartnerResellers()
        {
            ResellerStatuses = new List<string>();
        }

        [DataMember]
        public virtual Guid PartnerGuid { get; set; }

        [DataMember]
        public virtual List<string> ResellerStatuses { get; set; }
    }
}

/*
 * PUT request that edits the partner named by the route GUID. It covers partner name, company
 * name, contact name and status, all sent as strings.
 */
using System;
using System.Runtime.Serialization;

using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/partners/{PartnerGuid}", "PUT")]
    [DataContract]
    public class UpdatePartner : IReturn<UpdatePartnerResponse>
    {
        [DataMember]
        public virtual Guid PartnerGuid { get; set; }

        [DataMember]
        public virtual String PartnerName { get; set; }

        [DataMember]
        public virtual String CompanyName { get; set; }

        [DataMember]
        public virtual String ContactName { get; set; }

        [DataMember]
        public virtual string Status { get; set; }
    }
}

/*
 * Fetches one named setting of a partner; PartnerGuid and Name both come from the route path, so
 * Name has to fit in a single URL segment.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/partners/{PartnerGuid}/settings/{Name}", "GET")]
    [DataContract]
    public class GetPartnerSetting : IReturn<PartnerSettingResponse>
    {
        [DataMember(Order=1)]
        public virtual Guid PartnerGuid { get; set; }
        [DataMember(Order=2)]
        public virtual string Name { get; set; }
    }
}

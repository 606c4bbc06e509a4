/*
 * Fetches one named reseller setting; ResellerGuid and Name both bind from the path, in the same
 * shape as GetPartnerSetting and GetServiceSetting.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/resellers/{ResellerGuid}/settings/{Name}", "GET")]
    [DataContract]
    public class GetResellerSetting : IReturn<ResellerSettingResponse>
    {
        [DataMember(Order=1)]
        public virtual Guid ResellerGuid { get; set; }
        [DataMember(Order=2)]
        public virtual string Name { get; set; }
    }
}

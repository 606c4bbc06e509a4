/*
 * Fetches a single named setting of a service; ServiceGuid and Name both bind from the route path,
 * as in the partner and reseller forms.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/settings/{Name}", "GET")]
    [DataContract]
    public class GetServiceSetting : IReturn<ServiceSettingResponse>
    {
        [DataMember(Order=1)]
        public virtual Guid ServiceGuid { get; set; }
        [DataMember(Order=2)]
        public virtual String Name { get; set; }
    }
}

/*
 * Request posted to a service's settings route, listing setting names in Names; the reply carries
 * only status.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    [Route("/services/{ServiceGuid}/settings", "POST")]
    public class ApplyEffectiveServiceSettingsDefaults : IReturn<ApplyEffectiveServiceSettingsDefaultsResponse>
    {
        /// <summary>
        /// Names starts as an empty list, so a new request sent unchanged carries an empty list,
        /// not null.
        /// </summary>
        public ApplyEffectiveServiceSettingsDefaults()
        {
            Names = new List<string>();
        }

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual List<string> Names { get; set; }
    }

    [DataContract]
    public class ApplyEffectiveServiceSettingsDefaultsResponse : BaseResponse
    {
    }
}

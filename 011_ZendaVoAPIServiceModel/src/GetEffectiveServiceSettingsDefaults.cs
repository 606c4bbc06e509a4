/*
 * GET of a service's default settings. ServiceGuid comes from the path and Names from the query or
 * body. The reply is the same GetSettingsResponse type that the collection defaults request uses.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/settings/defaults", "GET")]
    public class GetEffectiveServiceSettingsDefaults : IReturn<GetSettingsResponse>
    {
        /// <summary>
        /// Names starts as an empty list.
        /// </summary>
        public GetEffectiveServiceSettingsDefaults()
        {
            this.Names = new List<string>();
        }

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual List<string> Names { get; set; }
    }
}

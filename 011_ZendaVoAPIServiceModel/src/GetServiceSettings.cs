/*
 * Fetches several settings of one service, chosen by the Names list, with ServiceGuid taken from
 * the route path.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using System.Collections.Generic;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/settings/", "GET")]
    [DataContract]
    public class GetServiceSettings : IReturn<ServiceSettingsResponse>
    {
        /// <summary>
        /// Names starts empty, so callers can add to it without checking for null first.
        /// </summary>
        public GetServiceSettings()
        {
            this.Names = new List<String>();
        }

        [DataMember(Order=1)]
        public virtual Guid ServiceGuid { get; set; }
        
        [DataMember(Order = 2)]
        public virtual List<String> Names { get; set; }
    }
}

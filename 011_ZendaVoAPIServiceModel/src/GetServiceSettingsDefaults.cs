/*
 * Reads default setting values for the listed names, scoped to an EntityGuid when one is given,
 * with two flags passed along for the service to apply.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using System.Collections.Generic;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/settings/defaults", "GET")]
    [DataContract]
    public class GetServiceSettingsDefaults : IReturn<GetSettingsResponse>
    {
        public GetServiceSettingsDefaults()
        {
            this.Names = new List<String>();
        }

        /// <summary>
        /// Nullable and absent from the route, so it binds only from the query and stays null when
        /// omitted.
        /// </summary>
        [DataMember(Order = 1)]
        public virtual Guid? EntityGuid { get; set; }

        [DataMember(Order = 2)]
        public virtual List<String> Names { get; set; }

        [DataMember(Order = 3)]
        public virtual Boolean IgnoreHierarchy { get; set; }

        [DataMember(Order = 4)]
        public virtual Boolean IgnoreUndefinedValues { get; set; }
    }
}

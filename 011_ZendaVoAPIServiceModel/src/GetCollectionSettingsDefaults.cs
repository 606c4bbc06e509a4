/*
 * GET of default collection settings with no path parameters, so EntityGuid, Names and both flags
 * arrive through the query string or body. Omitted flags stay false and an omitted EntityGuid
 * stays null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/collections/settings/defaults", "GET")]
    public class GetCollectionSettingsDefaults : IReturn<GetSettingsResponse>
    {
        /// <summary>
        /// Names starts empty rather than null.
        /// </summary>
        public GetCollectionSettingsDefaults()
        {
            this.Names = new List<string>();
        }

        [DataMember]
        public virtual Guid? EntityGuid { get; set; }

        [DataMember]
        public virtual List<string> Names { get; set; }

        [DataMember]
        public virtual bool IgnoreHierarchy { get; set; }

        [DataMember]
        public virtual bool IgnoreUndefinedValues { get; set; }
    }
}

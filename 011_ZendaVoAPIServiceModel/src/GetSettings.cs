/*
 * Request for GET /settings that filters by Names and AccessType and can be scoped to an entity or
 * a reseller.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using ServiceStack;

    [DataContract]
    [Route("/settings", "GET")]
    public class GetSettings : IReturn<GetSettingsResponse>
    {
        public GetSettings()
        {
            Names = new List<string>();
        }

        [DataMember]
        public virtual List<string> Names { get; set; }

        [DataMember]
        public virtual string AccessType { get; set; }

        /// <summary>
        /// Nullable, so a scope the client leaves out stays null instead of becoming Guid.Empty.
        /// </summary>
        [DataMember]
        public virtual Guid? EntityGuid { get; set; }

        [DataMember]
        public virtual Guid? ResellerGuid { get; set; }

        /// <summary>
        /// Both flags default to false when the client leaves them out.
        /// </summary>
        [DataMember]
        public virtual bool IgnoreHierarchy { get; set; }

        [DataMember]
        public virtual bool IgnoreUndefinedValues { get; set; }
    }
}

/*
 * Request posted to a collection's settings/defaults route, naming the settings it concerns in
 * Names and optionally a reseller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    [Route("/collections/{CollectionGuid}/settings/defaults", "POST")]
    public class ApplyCollectionSettingsDefaults : IReturn<ApplyCollectionSettingsDefaultsResponse>
    {
        /// <summary>
        /// Names starts empty so callers can add setting names one by one without a null check.
        /// </summary>
        public ApplyCollectionSettingsDefaults()
        {
            Names = new List<string>();
        }

        [DataMember]
        public virtual Guid CollectionGuid { get; set; }

        [DataMember]
        public virtual Guid? ResellerGuid { get; set; }

        [DataMember]
        public virtual List<string> Names { get; set; }
    }

    [DataContract]
    public class ApplyCollectionSettingsDefaultsResponse : BaseResponse
    {
    }
}

/*
 * PUT request that edits one registration filter of a service, with both GUIDs bound from the
 * route. It carries the filter value and type, whether access is granted, and an optional default
 * group.
 */
using System;
using System.Runtime.Serialization;

using ServiceStack;


namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/registrationfilters/{RegistrationFilterGuid}", "PUT")]
    [DataContract]
    public class UpdateRegistrationFilter : IReturn<UpdateRegistrationFilterResponse>
    {
        [DataMember]
        public virtual string Value { get; set; } // Could be an entire email address or a domain

        [DataMember]
        public virtual string Type { get; set; }

        /// <summary>
        /// Nullable, so leaving it out is distinct from an explicit false.
        /// </summary>
        [DataMember]
        public virtual bool? AccessGranted { get; set; }

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual Guid RegistrationFilterGuid { get; set; }

        [DataMember]
        public virtual Guid? DefaultGroupGuid { get; set; }
    }
}

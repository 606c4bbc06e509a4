/*
 * Describes one sign-in option offered to a user: name, description, identity provider id and its
 * login URL, with UsedLast optional.
 */
using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class Authenticator
    {
        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual Guid IdProviderGuid { get; set; }

        [DataMember]
        public virtual string IdPxLoginUrl { get; set; }

        [DataMember]
        public virtual bool? UsedLast { get; set; }
    }
}

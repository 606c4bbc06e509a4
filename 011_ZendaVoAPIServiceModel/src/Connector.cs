/*
 * One identity provider link: its name, id and login URL, with MatchesAuth as a plain true or
 * false flag.
 */
using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class Connector
    {
        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual Guid IdPxGuid { get; set; }

        [DataMember]
        public virtual string IdPxLoginUrl { get; set; }

        [DataMember]
        public virtual bool MatchesAuth { get; set; }
    }
}

/*
 * One named setting value of a collection, with a description and group label; Value is a string
 * whatever the setting's kind.
 */
using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class CollectionSetting
    {
        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual string Group { get; set; }

        [DataMember]
        public virtual string Value { get; set; }

        [DataMember]
        public virtual Guid CollectionGuid { get; set; }
    }
}

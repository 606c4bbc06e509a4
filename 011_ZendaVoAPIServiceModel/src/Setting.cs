/*
 * Data contract for one setting value. It holds name, description, group and access type as
 * strings, the value itself, and the entity it applies to, given by EntityAccessType and
 * EntityGuid.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.API.ServiceModel;


namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public partial class Setting
    {
        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual string Group { get; set; }

        [DataMember]
        public virtual string AccessType { get; set; }

        /// <summary>
        /// The value is always carried as a string, whatever kind of setting it is.
        /// </summary>
        [DataMember]
        public virtual string Value { get; set; }

        [DataMember]
        public virtual string EntityAccessType { get; set; }

        [DataMember]
        public virtual Guid EntityGuid { get; set; }

    }
}

/*
 * Names an IdPx type by Guid, Name and Description, plus a Workflow string that this class stores
 * without interpreting.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class IdPxType
    {
        [DataMember]
        public virtual Guid IdPxTypeGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual string Workflow { get; set; }
    }
}

/*
 * A named setting value for one partner, with Group and Description kept as plain strings.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class PartnerSetting
    {
        [DataMember]
        public virtual String Name { get; set; }

        [DataMember]
        public virtual String Description { get; set; }

        [DataMember]
        public virtual String Group { get; set; }

        [DataMember]
        public virtual String Value { get; set; }

        [DataMember]
        public virtual Guid PartnerGuid { get; set; }
    }

    /// <summary>
    /// Extends PartnerSetting with ServiceStack's ResponseStatus, which is fully qualified because
    /// this file has no using ServiceStack.
    /// </summary>
    public class PartnerSettingResponse : PartnerSetting
    {
        [DataMember]
        public virtual ServiceStack.ResponseStatus ResponseStatus { get; set; }
    }
}

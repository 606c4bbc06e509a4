/*
 * Defines a named, grouped setting value belonging to one service, plus ServiceSettingResponse,
 * which adds a ResponseStatus so one setting can be returned directly.
 */
using System.Runtime.Serialization;
using ServiceStack;
using System;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class ServiceSetting
    {
        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual string Group { get; set; }

        /// <summary>
        /// Value is stored as a string whatever kind of setting it holds.
        /// </summary>
        [DataMember]
        public virtual string Value { get; set; }

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }
    }

    /// <summary>
    /// Inherits all ServiceSetting members and adds only ResponseStatus.
    /// </summary>
    [DataContract]
    public class ServiceSettingResponse : ServiceSetting
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}

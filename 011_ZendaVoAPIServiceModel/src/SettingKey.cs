/*
 * Data contract describing a setting key: its identity, access type, visibility and descriptions.
 * The SettingGroup it belongs to is nested as a whole object, unlike the plain string Group on
 * Setting.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.API.ServiceModel;


namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public partial class SettingKey
    {
        [DataMember]
        public virtual Guid Guid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string AccessType { get; set; }

        [DataMember]
        public virtual SettingGroup Group { get; set; }

        [DataMember]
        public virtual string Visibility { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        /// <summary>
        /// Text describing the allowed values; nothing in this class checks values against it.
        /// </summary>
        [DataMember]
        public virtual string ValidationDescription { get; set; }

    }
}

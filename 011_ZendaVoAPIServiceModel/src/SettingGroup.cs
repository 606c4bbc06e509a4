/*
 * Data contract that names a setting group by Guid and Name; SettingKey embeds it as its Group.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.API.ServiceModel;


namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public partial class SettingGroup
    {
        [DataMember]
        public virtual Guid Guid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

    }
}

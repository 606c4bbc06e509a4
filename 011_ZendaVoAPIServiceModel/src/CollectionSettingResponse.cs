/*
 * Single CollectionSetting reply, its fields at top level, plus a ResponseStatus.
 */
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    public class CollectionSettingResponse : CollectionSetting
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}

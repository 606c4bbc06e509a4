/*
 * Pair of free-form strings naming a sort key and a direction; neither is limited to fixed values
 * by the type.
 */
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class ArchiveLogItemSort
    {
        [DataMember]
        public virtual string Type { get; set; }

        [DataMember]
        public virtual string Direction { get; set; }
    }
}

/*
 * Single Collection reply with its fields at top level plus a ResponseStatus.
 */
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    public class CollectionResponse : Collection
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}

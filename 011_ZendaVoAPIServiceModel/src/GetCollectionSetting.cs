/*
 * GET for one named setting of a collection. Both the collection Guid and the setting Name come
 * from path segments.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/collections/{CollectionGuid}/settings/{Name}", "GET")]
    public class GetCollectionSetting : IReturn<CollectionSettingResponse>
    {
        [DataMember]
        public virtual Guid CollectionGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }
    }
}

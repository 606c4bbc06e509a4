/*
 * GET request that fetches one collection by the Guid in its path; typed clients receive a
 * CollectionResponse.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/collections/{CollectionGuid}", "GET")]
    public class GetCollection : IReturn<CollectionResponse>
    {
        [DataMember]
        public virtual Guid CollectionGuid { get; set; }
    }
}

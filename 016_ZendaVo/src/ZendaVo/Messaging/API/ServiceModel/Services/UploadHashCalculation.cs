/*
 * POSTs one numbered chunk for a hash calculation, named by HashToken, with both values taken from
 * the route. The reply holds only a ResponseStatus.
 */
using ServiceStack;
using System;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/hash/{HashToken}/chunk/{ChunkNumber}", "POST")]
    [DataContract]
    public class UploadHashCalculationChunk : IReturn<UploadHashCalculationChunkResponse>
    {
        [DataMember]
        public virtual Guid HashToken { get; set; }

        [DataMember]
        public virtual int ChunkNumber { get; set; }
    }

    public class UploadHashCalculationChunkResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}

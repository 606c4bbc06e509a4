/*
 * Contracts for a POST to /v1/hash that takes a total byte length and answers with a token and a
 * list of chunks. Each chunk has a number, a size, a start and end index, and an upload URI.
 * HashCalculationResult pairs an algorithm name with a hash value, and no route in this file
 * refers to it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/hash", "POST")]
    [DataContract]
    public class PreCreateHashCalculation : IReturn<PreCreateHashCalculationResponse>
    {
        [DataMember]
        public virtual long TotalBytesLength { get; set; }
    }

    [DataContract]
    public class PreCreateHashCalculationResponse
    {
        public PreCreateHashCalculationResponse()
        {
            // Empty by default, so a response with no chunks still serializes an empty list rather
            // than null.
            Chunks = new List<HashCalculationChunk>();
        }

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        /// <summary>
        /// A non-nullable Guid, so a token that is never set serializes as Guid.Empty.
        /// </summary>
        [DataMember]
        public virtual Guid HashToken { get; set; }

        [DataMember]
        public virtual long TotalBytesLength { get; set; }

        [DataMember]
        public virtual List<HashCalculationChunk> Chunks { get; set; }
    }

    [DataContract]
    public class HashCalculationChunk
    {
        [DataMember]
        public virtual int ChunkNumber { get; set; }
        
        [DataMember]
        public virtual long BytesSize { get; set; }
        
        [DataMember]
        public virtual long ByteStartIndex { get; set; }
        
        [DataMember]
        public virtual long ByteEndIndex { get; set; }
        
        [DataMember]
        public virtual string UploadUri { get; set; }
    }

    public class HashCalculationResult
    {
        [DataMember]
        public virtual string HashAlgorithm { get; set; }
        
        [DataMember]
        public virtual string HashValue { get; set; }
    }
}

/*
 * Request posted to an archive provider's logs route within a collection; both ids come from the
 * URL path.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/collections/{CollectionGuid}/messagearchiving/{ArchiveProviderGuid}/logs", "POST")]
    [DataContract]
    public class ArchivePreviousMessages : IReturn<ArchivePreviousMessagesResponse>
    {
        [DataMember]
        public virtual Guid CollectionGuid { get; set; }

        [DataMember]
        public virtual Guid ArchiveProviderGuid { get; set; }
    }

    /// <summary>
    /// Does not derive from BaseResponse but declares the same ResponseStatus itself.
    /// </summary>
    [DataContract]
    public class ArchivePreviousMessagesResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}

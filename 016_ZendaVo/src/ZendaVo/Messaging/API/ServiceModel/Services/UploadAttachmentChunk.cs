/*
 * POSTs one numbered chunk of an attachment's upload, with the guid and chunk number bound from
 * the route. AttachmentSummary.ChunkCount records how many chunks an attachment has. The reply
 * implements IZendaVoResponse.
 */
using ServiceStack;
using System;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/attachments/{AttachmentGuid}/chunk/{ChunkNumber}", "POST")]
    [Route("/attachments/{AttachmentGuid}/chunk/{ChunkNumber}", "POST")]
    [DataContract]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class UploadAttachmentChunk : IReturn<UploadAttachmentChunkResponse>
    {
        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }

        [DataMember]
        public virtual int ChunkNumber { get; set; }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class UploadAttachmentChunkResponse : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}

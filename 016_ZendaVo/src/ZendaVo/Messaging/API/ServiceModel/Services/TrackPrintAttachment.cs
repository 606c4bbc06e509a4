/*
 * Records a print of one attachment through a POST on its tracking path. The guid binds from the
 * route, and the reply implements IZendaVoResponse with a ResponseStatus.
 */
using ServiceStack;
using System.Runtime.Serialization;
using System;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/attachments/{AttachmentGuid}/tracking/print", "POST")]
    [DataContract]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class TrackPrintAttachment : IReturn<TrackPrintAttachmentResponse>
    {
        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class TrackPrintAttachmentResponse : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}

/*
 * Changes an attachment's type, QR code position and group through PUT, on routes with and without
 * /v1. Every field besides the guid may be null.
 */
using ServiceStack;
using System;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/attachments/{AttachmentGuid}", "PUT")]
    [Route("/attachments/{AttachmentGuid}", "PUT")]
    [DataContract]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class UpdateAttachment : IReturn<UpdateAttachmentResponse>
    {
        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }

        [DataMember]
        public virtual string Type { get; set; }

        [DataMember]
        public virtual int? QrCodeXPosition { get; set; }

        [DataMember]
        public virtual int? QrCodeYPosition { get; set; }

        /// <summary>
        /// UseQrCodeCoordinates and UseAttachmentGroupGuid are separate nullable flags beside the
        /// values they name. This lets a request carry a null coordinate or group guid together
        /// with an explicit flag. How the flags combine with the values is left to the request's
        /// handler.
        /// </summary>
        [DataMember]
        public virtual bool? UseQrCodeCoordinates { get; set; }

        [DataMember]
        public virtual Guid? AttachmentGroupGuid { get; set; }

        [DataMember]
        public virtual bool? UseAttachmentGroupGuid { get; set; }

    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public class UpdateAttachmentResponse : IZendaVoResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}

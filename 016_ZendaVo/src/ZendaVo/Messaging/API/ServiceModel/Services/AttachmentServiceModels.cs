using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    #region Attachment Services

    /// <summary>
    /// Download Attachment Qrcode Response
    /// </summary>
    [DataContract]
    public class DownloadAttachmentQrCodeResponse
    {
    }

    /// <summary>
    /// Downloads an attachment QRCode
    /// </summary>
    [DataContract, Route("/v1/attachments/{AttachmentGuid}/qrcode", "GET")]
    public class DownloadAttachmentQrCode : IReturn<DownloadAttachmentQrCodeResponse>
    {
        /// <summary>
        /// Gets or sets the attachment guid.
        /// </summary>
        /// <value>
        /// The attachment guid.
        /// </value>
        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }

        /// <summary>
        /// Gets or sets the format.
        /// </summary>
        /// <value>
        /// The format.
        /// </value>
        [DataMember]
        public virtual string Format { get; set; }

        /// <summary>
        /// Gets or sets the layout.
        /// </summary>
        /// <value>
        /// The layout.
        /// </value>
        [DataMember]
        public virtual string Layout { get; set; }
    }

    #endregion
        
}

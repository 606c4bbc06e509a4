/*
 * Contracts for a POST to attachments/precreate. The request names a message by Guid and lists
 * placeholders, each a file name with its total byte length. The response returns a list of
 * AttachmentPlaceholder entities, and both the request and the response lists start empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using NLog;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel;
using MelraRia.ClientLib;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/attachments/precreate", "POST")]
    [Route("/v1/attachments/precreate", "POST")]
    [DataContract]
    [ComVisible(false)]
    public class PreCreateAttachments : IReturn<PreCreateAttachmentsResponse>
    {
        public PreCreateAttachments()
        {
            // Initialized so a request built in code can add placeholders at once, and one with
            // none still has an empty list.
            AttachmentPlaceholders = new List<PreCreateAttachmentPlaceholder>();
        }

        [DataMember]
        public virtual Guid MessageGuid { get; set; }

        [DataMember]
        public virtual List<PreCreateAttachmentPlaceholder> AttachmentPlaceholders { get; set; }
    }

    [DataContract]
    [ComVisible(false)]
    public class PreCreateAttachmentPlaceholder
    {
        [DataMember]
        public virtual string FileName { get; set; }

        /// <summary>
        /// A long, so file sizes beyond the roughly 2 GB limit of an int (2,147,483,647 bytes)
        /// still fit.
        /// </summary>
        [DataMember]
        public virtual long TotalBytesLength { get; set; }
    }

    [DataContract]
    [ComVisible(false)]
    public class PreCreateAttachmentsResponse : IZendaVoResponse
    {
        public PreCreateAttachmentsResponse()
        {
            AttachmentPlaceholders = new List<AttachmentPlaceholder>();
        }

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual List<AttachmentPlaceholder> AttachmentPlaceholders { get; set; }
    }
}

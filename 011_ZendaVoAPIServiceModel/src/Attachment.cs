/*
 * Metadata for one uploaded file: who uploaded it, its name, size and upload date, with status and
 * type as free text.
 */
using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class Attachment
    {
        [DataMember]
        public virtual Guid AttachmentGuid { get; set; }

        [DataMember]
        public virtual string Uploader { get; set; }

        [DataMember]
        public virtual string Filename { get; set; }

        /// <summary>
        /// A long, so values beyond int's 2,147,483,647 limit still fit.
        /// </summary>
        [DataMember]
        public virtual long Filesize { get; set; }

        [DataMember]
        public virtual string Status { get; set; }

        [DataMember]
        public virtual string Type { get; set; }

        [DataMember]
        public virtual DateTime UploadDate { get; set; }
    }
}

/*
 * Request posted to a collection's messagearchiving route to create an archive provider; its
 * fields mirror ArchiveProvider, and the reply carries an ArchiveProviderGuid.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/collections/{CollectionGuid}/messagearchiving", "POST")]
    [DataContract]
    public class CreateArchiveProvider : IReturn<CreateArchiveProviderResponse>
    {
        /// <summary>
        /// Domains starts empty so a client can add domains one by one without a null check.
        /// </summary>
        public CreateArchiveProvider()
        {
            Domains = new List<string>();
        }

        [DataMember]
        public virtual Guid CollectionGuid { get; set; }

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Type { get; set; }

        [DataMember]
        public virtual string Status { get; set; }

        [DataMember]
        public virtual List<string> Domains { get; set; }

        /// <summary>
        /// Unlike ArchiveProvider, MaxAttachmentSize and AddEnvelopeHeaders are nullable here, so a
        /// request can leave them out and they arrive as null rather than zero or false.
        /// </summary>
        [DataMember]
        public virtual int? MaxAttachmentSize { get; set; }

        [DataMember]
        public virtual string Destination { get; set; }

        [DataMember]
        public virtual string DeliveryAddress { get; set; }

        [DataMember]
        public virtual string DeliveryMode { get; set; }

        [DataMember]
        public virtual DeliveryModeOptions DeliveryModeOptions { get; set; }

        [DataMember]
        public virtual string MessageType { get; set; }

        [DataMember]
        public virtual bool? AddEnvelopeHeaders { get; set; }
    }

    [DataContract]
    public class CreateArchiveProviderResponse : BaseResponse
    {
        [DataMember]
        public virtual Guid ArchiveProviderGuid { get; set; }
    }
}

/*
 * PUT request that edits one message-archiving provider inside a collection. The collection and
 * provider GUIDs bind from the route. The body carries name, type, status, a domain filter, an
 * attachment size limit, destination and delivery settings, message type and an envelope-header
 * flag. The size limit and header flag are nullable, so leaving them out is distinct from sending
 * zero or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using ServiceStack;
using ZendaVo.API.ServiceModel.Enumerations;


namespace ZendaVo.API.ServiceModel
{
    [Route("/collections/{CollectionGuid}/messagearchiving/{ArchiveProviderGuid}", "PUT")]
    [DataContract]
    public class UpdateArchiveProvider : IReturn<UpdateArchiveProviderResponse>
    {
        /// <summary>
        /// Domains starts as an empty list, so a request without a domain filter sends an empty
        /// list rather than null.
        /// </summary>
        public UpdateArchiveProvider()
        {
            Domains = new List<String>();
        }


        [DataMember]
        public virtual Guid CollectionGuid { get; set; }

        [DataMember]
        public virtual Guid ArchiveProviderGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Type { get; set; }

        [DataMember]
        public virtual string Status { get; set; }

        /// <summary>
        /// Only used for messageRemoval archive type. If defined, it restricts archiving to only messages
        /// from the listed domains.
        /// </summary>
        [DataMember]
        public virtual List<String> Domains { get; set; }

        /// <summary>
        /// Null leaves the size limit unset, which differs from an explicit zero.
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
}

/*
 * Declares the GET request that searches attachments in one collection and the paged response
 * carrying Attachment results. Apart from the path-bound CollectionGuid, filtering is by optional
 * attachment id and by free-text uploader, recipient, status and type strings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    [Route("/collections/{CollectionGuid}/attachments", "GET")]
    [DataContract]
    public class SearchAttachments : IReturn<SearchAttachmentsResponse>, IPagingRequest
    {
        [DataMember]
        public virtual Guid CollectionGuid { get; set; }

        [DataMember]
        public virtual Guid? AttachmentGuid { get; set; }

        [DataMember]
        public virtual string Uploader { get; set; }

        [DataMember]
        public virtual string Recipient { get; set; }

        /// <summary>
        /// Status and Type are plain strings here, not enum values, so any text is accepted by the
        /// request model itself.
        /// </summary>
        [DataMember]
        public virtual string Status { get; set; }

        [DataMember]
        public virtual string Type { get; set; }

        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }
    }

    [DataContract]
    public class SearchAttachmentsResponse
    {
        public SearchAttachmentsResponse()
        {
            // Results starts as an empty list so a freshly built response never carries a null
            // list until something assigns one.
            this.Results = new List<Attachment>();
        }

        [DataMember]
        public virtual int PageSize { get; set; }
        [DataMember]
        public virtual int TotalPages { get; set; }
        [DataMember]
        public virtual int TotalItems { get; set; }
        [DataMember]
        public virtual int CurrentPage { get; set; }
        [DataMember]
        public virtual List<Attachment> Results { get; set; }
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

}

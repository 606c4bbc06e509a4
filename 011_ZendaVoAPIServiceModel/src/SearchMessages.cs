/*
 * Declares the GET request that searches messages in one collection and the paged response of
 * Message results. A message or its parent can be identified by either a Guid or an integer id,
 * and the rest of the filters cover action, status, service, token, attachment and the From, To,
 * Cc and Bcc address fields. All filters except the path-bound collection are optional.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    [Route("/collections/{CollectionGuid}/messages", "GET")]
    [DataContract]
    public class SearchMessages : IReturn<SearchMessagesResponse>, IPagingRequest
    {
        [DataMember]
        public virtual Guid CollectionGuid { get; set; }

        /// <summary>
        /// ParentGuid and ParentId are separate nullable members, so a request may identify the
        /// parent by either form or by both.
        /// </summary>
        [DataMember]
        public virtual Guid? ParentGuid { get; set; }
        [DataMember]
        public virtual int? ParentId { get; set; }

        /// <summary>
        /// MessageGuid and MessageId work like the parent pair: two independent ways to name one
        /// message.
        /// </summary>
        [DataMember]
        public virtual Guid? MessageGuid { get; set; }
        [DataMember]
        public virtual int? MessageId { get; set; }

        [DataMember]
        public virtual string MessageAction { get; set; }

        [DataMember]
        public virtual string MessageStatus { get; set; }

        [DataMember]
        public virtual Guid? ServiceGuid { get; set; }

        [DataMember]
        public virtual string Token { get; set; }

        [DataMember]
        public virtual Guid? AttachmentGuid { get; set; }

        /// <summary>
        /// The four address filters are plain strings with no structure imposed by the model, so
        /// lists or patterns are whatever the handler accepts.
        /// </summary>
        [DataMember]
        public virtual string From { get; set; }

        [DataMember]
        public virtual string To { get; set; }

        [DataMember]
        public virtual string Cc { get; set; }

        [DataMember]
        public virtual string Bcc { get; set; }

        [DataMember]
        public virtual int? Page { get; set; }

        [DataMember]
        public virtual int? PageSize { get; set; }
    }

    [DataContract]
    public class SearchMessagesResponse
    {
        public SearchMessagesResponse()
        {
            // Results starts as an empty list for a newly built response.
            this.Results = new List<Message>();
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
        public virtual List<Message> Results { get; set; }
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

}

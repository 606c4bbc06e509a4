/*
 * Paged reply listing Gateway records, with page size, page count, total items and current page.
 * Its paging fields match those of the message rule list reply.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class GatewaysPagedResponse : BaseResponse
    {
        /// <summary>
        /// Results starts as an empty list, so it is never null on construction.
        /// </summary>
        public GatewaysPagedResponse()
        {
            this.Results = new List<Gateway>();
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
        public virtual List<Gateway> Results { get; set; }
    }
}

/*
 * Paged reply of service message rules. It gives page size, page count, total items and the
 * current page alongside Results.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class GatewayServiceMessageRulesResponse : BaseResponse
    {
        /// <summary>
        /// Results begins empty, so a reply that finds no rules still carries an empty list unless
        /// code replaces it.
        /// </summary>
        public GatewayServiceMessageRulesResponse()
        {
            this.Results = new List<GatewayServiceMessageRule>();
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
        public virtual List<GatewayServiceMessageRule> Results { get; set; }
    }
}

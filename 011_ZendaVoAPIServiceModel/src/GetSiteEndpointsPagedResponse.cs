/*
 * Paged reply of SiteEndpoint rows for GetSiteEndpoints, pairing one page of Results with the page
 * and total counters.
 */
namespace ZendaVo.API.ServiceModel
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class GetSiteEndpointsPagedResponse : BaseResponse
    {
        /// <summary>
        /// Results starts empty, so a newly built page with no endpoints holds an empty list, not
        /// null.
        /// </summary>
        public GetSiteEndpointsPagedResponse()
        {
            this.Results = new List<SiteEndpoint>();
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
        public virtual List<SiteEndpoint> Results { get; set; }
    }
}

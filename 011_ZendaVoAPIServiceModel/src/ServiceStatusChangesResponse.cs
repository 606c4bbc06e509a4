/*
 * Paged list of ServiceStatusChange records built on BaseResponse. Whoever builds the response
 * sets PageSize, TotalPages, TotalItems and CurrentPage; they are not computed from Results here.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.API.ServiceModel;


namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public partial class ServiceStatusChangesResponse : BaseResponse
    {
        public ServiceStatusChangesResponse()
        {
            // Empty by default, so a page with no changes sends an empty list rather than null.
            this.Results = new List<ServiceStatusChange>();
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
        public virtual List<ServiceStatusChange> Results { get; set; }

    }
}

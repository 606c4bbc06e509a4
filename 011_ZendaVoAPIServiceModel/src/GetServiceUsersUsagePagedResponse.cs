/*
 * Paged reply listing UserUsage rows for one service and period, with page counters alongside the
 * Results list.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using ServiceStack;
    using ZendaVo.API.ServiceModel.Enumerations;

    [DataContract]
    public class GetServiceUsersUsagePagedResponse : BaseResponse
    {
        /// <summary>
        /// Results starts as an empty list, so a newly built page with no rows holds an empty list
        /// rather than null.
        /// </summary>
        public GetServiceUsersUsagePagedResponse()
        {
            this.Results = new List<UserUsage>();
        }

        /// <summary>
        /// The four counters are plain ints set by whoever builds the reply, and nothing here
        /// checks them against Results.Count or against each other.
        /// </summary>
        [DataMember]
        public virtual int PageSize { get; set; }

        [DataMember]
        public virtual int TotalPages { get; set; }

        [DataMember]
        public virtual int TotalItems { get; set; }

        [DataMember]
        public virtual int CurrentPage { get; set; }

        [DataMember]
        public virtual List<UserUsage> Results { get; set; }

        [DataMember]
        public virtual PeriodType PeriodType { get; set; }

        [DataMember]
        public virtual DateTime Period { get; set; }

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }
    }
}

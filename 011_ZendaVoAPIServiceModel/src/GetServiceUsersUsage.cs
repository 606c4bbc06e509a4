/*
 * Pages through per-user usage for one service, with a period type and date, a user status, and a
 * user group type or GUID as further inputs.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using MelraRia.SS.ServiceModel.Common.Paging;


namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/users/usage", "GET")]
    [DataContract]
    public class GetServiceUsersUsage : IReturn<GetServiceUsersUsagePagedResponse>, IPagingRequest
    {
        [DataMember(Order=1)]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember(Order=2)]
        public virtual int? Page { get; set; }

        [DataMember(Order = 3)]
        public virtual int? PageSize { get; set; }

        /// <summary>
        /// PeriodType, UserStatus and UserGroupType are free strings, so this type does not fix
        /// which values they accept.
        /// </summary>
        [DataMember (Order = 4)]
        public virtual String PeriodType { get; set; }

        [DataMember (Order = 5)]
        public virtual DateTime? Period { get; set; }

        [DataMember (Order = 6)]
        public virtual String UserStatus { get; set; }

        [DataMember (Order = 7)]
        public virtual String UserGroupType { get; set; }

        [DataMember (Order = 8)]
        public virtual Guid? UserGroupGuid { get; set; }
    }
}

/*
 * Reply to GetServiceUserUsage that pairs one UserUsage with the service and period it covers.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Runtime.Serialization;
    using ServiceStack;
    using ZendaVo.API.ServiceModel.Enumerations;

    [DataContract]
    public class GetServiceUserUsageResponse : BaseResponse
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        /// <summary>
        /// Typed as the PeriodType enum here, whereas the request takes PeriodType as a free
        /// string.
        /// </summary>
        [DataMember]
        public virtual PeriodType PeriodType { get; set; }

        [DataMember]
        public virtual DateTime Period { get; set; }

        [DataMember]
        public virtual UserUsage Usage { get; set; }
    }
}

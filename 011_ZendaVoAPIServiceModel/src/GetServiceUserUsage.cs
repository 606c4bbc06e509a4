/*
 * Request DTO for GET /services/{ServiceGuid}/users/{UserGuid}/usage. ServiceStack fills both
 * Guids from the path, and PeriodType and Period, which are not in the template, come from the
 * query string.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Runtime.Serialization;
    using ServiceStack;

    [Route("/services/{ServiceGuid}/users/{UserGuid}/usage", "GET")]
    [DataContract]
    public class GetServiceUserUsage : IReturn<GetServiceUserUsageResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual Guid UserGuid { get; set; }

        [DataMember]
        public virtual string PeriodType { get; set; }

        [DataMember]
        public virtual DateTime? Period { get; set; }
    }
}

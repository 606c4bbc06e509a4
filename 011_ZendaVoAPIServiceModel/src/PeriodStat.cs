/*
 * One period's figure, where the DataMember names make sPeriod appear as "period" and
 * PercentageChanged as "pctChg" in serialized output.
 */
namespace ZendaVo.API.ServiceModel
{
    using System.Runtime.Serialization;

    [DataContract]
    public class PeriodStat
    {
        [DataMember(Name = "period")]
        public virtual string sPeriod { get; set; }

        [DataMember]
        public virtual long Total { get; set; }

        [DataMember(Name = "pctChg")]
        public virtual double? PercentageChanged { get; set; }
    }
}

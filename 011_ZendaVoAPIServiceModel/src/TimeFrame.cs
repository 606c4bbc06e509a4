using System;
using System.Runtime.Serialization;

using ZendaVo.API.ServiceModel.Enumerations;


namespace ZendaVo.API.ServiceModel
{
    /// <summary>
    /// A window inside a day, held as offsets from midnight and optionally limited to one weekday.
    /// </summary>
    [DataContract]
    public class TimeFrame
    {
        /// <summary>
        /// Typically used for restricting by day of the week. If not specified, is considered
        /// to be every day.
        /// </summary>
        [DataMember]
        public virtual DayOfWeek? Day { get; set; }

        /// <summary>
        /// Nothing here enforces StartTime before EndTime; a check on the order belongs to the code
        /// that reads it.
        /// </summary>
        [DataMember]
        public virtual TimeSpan StartTime { get; set; }

        [DataMember]
        public virtual TimeSpan EndTime { get; set; }

    }
}

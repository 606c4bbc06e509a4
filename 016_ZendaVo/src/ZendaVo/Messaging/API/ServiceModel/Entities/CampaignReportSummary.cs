using System;
using System.Runtime.Serialization;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// Status of a generated campaign report. ReportAttachmentGuid and EndTime stay null until
    /// generation finishes, so check Status or these nulls before fetching the report file.
    /// </summary>
    public class CampaignReportSummary
    {
        /// <summary>
        /// A unique identifier used to identify the Campaign Report.
        /// </summary>
        [DataMember]
        public virtual Guid Guid { get; set; }

        /// <summary>
        /// A unique name used to identify the Campaign Report.
        /// </summary>
        [DataMember]
        public virtual String Name { get; set; }

        /// <summary>
        /// The guid of the Campaign this report is associated to.
        /// </summary>
        [DataMember]
        public virtual Guid CampaignGuid { get; set; }

        /// <summary>
        /// The report generation status.
        /// </summary>
        [DataMember]
        public virtual String Status { get; set; }

        /// <summary>
        /// The attachment guid of the campaign report if exists.
        /// </summary>
        [DataMember]
        public virtual Guid? ReportAttachmentGuid { get; set; }

        /// <summary>
        /// The report generation start time.
        /// </summary>
        [DataMember]
        public virtual DateTime StartTime { get; set; }

        /// <summary>
        /// The report generation end time.
        /// </summary>
        [DataMember]
        public virtual DateTime? EndTime { get; set; }
    }
}

/*
 * Per-service record for user counts by period, holding identifying and company details for one
 * service plus two lists of PeriodStat, one for pro users and one for guest users.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using ZendaVo.API.ServiceModel.Enumerations;

    [DataContract]
    public class PeriodServiceUserCountRecord
    {
        /// <summary>
        /// Both stat lists start empty, so a service with no recorded periods gets empty lists
        /// rather than null.
        /// </summary>
        public PeriodServiceUserCountRecord()
        {
            this.ProUserStats = new List<PeriodStat>();
            this.GuestUserStats = new List<PeriodStat>();
        }

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual string ServiceCode { get; set; }

        /// <summary>
        /// Typed as the ServiceStatus enum from the Enumerations namespace, whereas the other
        /// descriptive fields are plain strings.
        /// </summary>
        [DataMember]
        public virtual ServiceStatus ServiceStatus { get; set; }

        [DataMember]
        public virtual DateTime CreatedOn { get; set; }

        /// <summary>
        /// Nullable, so a service without a trial end date carries null, while CreatedOn always
        /// holds a value.
        /// </summary>
        [DataMember]
        public virtual DateTime? TrialEndDate { get; set; }

        [DataMember]
        public virtual string ReferenceId { get; set; }

        [DataMember]
        public virtual string CollectionName { get; set; }

        [DataMember]
        public virtual string ResellerName { get; set; }

        [DataMember]
        public virtual string CompanyName { get; set; }

        [DataMember]
        public virtual string CompanyCity { get; set; }

        [DataMember]
        public virtual string CompanyPostalCode { get; set; }

        [DataMember]
        public virtual string PrimaryDomain { get; set; }

        [DataMember]
        public virtual List<PeriodStat> ProUserStats { get; set; }

        [DataMember]
        public virtual List<PeriodStat> GuestUserStats { get; set; }
    }
}

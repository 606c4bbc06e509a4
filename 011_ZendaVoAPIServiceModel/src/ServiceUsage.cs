/*
 * Data contract describing a service and its usage for one period. It covers identity, status,
 * dates and initial term, the owning collection and optional client, and contact and company
 * details. It also holds user counts by kind and optional feature, message and attachment totals.
 * It is returned alone through ServiceUsageResponse, in pages through ServiceUsagePagedResponse,
 * and nested inside ServiceStatusChange.
 */
using System;
using ZendaVo.API.ServiceModel.Enumerations;
using ServiceStack;
using System.Runtime.Serialization;


namespace ZendaVo.API.ServiceModel
{
	[DataContract]
	public partial class ServiceUsage
	{
        [DataMember]
		public virtual Guid ServiceGuid { get; set; }
        [DataMember]
		public virtual string Name { get; set; }
        [DataMember]
		public virtual ServiceStatus Status { get; set; }
        [DataMember]
		public virtual string ServiceCode { get; set; }
        [DataMember]
        public virtual string ReferenceId { get; set; }
        [DataMember]
        public virtual string PrimaryDomain { get; set; }
        [DataMember]
		public virtual DateTime CreatedOn { get; set; }
        /// <summary>
        /// Null when no trial end date is recorded.
        /// </summary>
        [DataMember]
		public virtual Nullable<DateTime> TrialEndDate { get; set; }
        [DataMember]
		public virtual DateTime EffectiveDate { get; set; }
        [DataMember]
		public virtual int InitialTerm { get; set; }
        [DataMember]
		public virtual Guid CollectionGuid { get; set; }
        [DataMember]
		public virtual string CollectionName { get; set; }
        /// <summary>
        /// Nullable, so a service can be sent without a client link, while CollectionGuid is always
        /// present.
        /// </summary>
        [DataMember]
		public virtual Nullable<Guid> ClientGuid { get; set; }
        [DataMember]
		public virtual ContactInfo Contact { get; set; }
        [DataMember]
		public virtual Company Company { get; set; }
        /// <summary>
        /// Read together with Period below: PeriodType is an enum and Period is a single DateTime.
        /// </summary>
        [DataMember]
		public virtual PeriodType PeriodType { get; set; }
        [DataMember]
		public virtual DateTime Period { get; set; }
        /// <summary>
        /// The user counts are non-nullable longs, so they are always sent, with 0 when never set.
        /// The feature, message and storage totals below are nullable and can arrive as null.
        /// </summary>
        [DataMember]
		public virtual long TotalUserCount { get; set; }
        [DataMember]
		public virtual long ProUserCount { get; set; }
        [DataMember]
		public virtual long GuestUserCount { get; set; }
        [DataMember]
		public virtual long DisabledUserCount { get; set; }
        [DataMember]
		public virtual long UnregisteredUserCount { get; set; }
        [DataMember]
		public virtual Nullable<long> FeatureUsageZendaVoGateway { get; set; }
        [DataMember]
		public virtual Nullable<long> FeatureUsageZendaVoPlus { get; set; }
        [DataMember]
		public virtual Nullable<long> FeatureUsageDataLeakPrevention { get; set; }
        [DataMember]
		public virtual Nullable<long> FeatureUsageSecureLargeFiles { get; set; }
        [DataMember]
		public virtual Nullable<long> FeatureUsageSecureForms { get; set; }
        [DataMember]
		public virtual Nullable<long> TotalMessageCount { get; set; }
        [DataMember]
		public virtual Nullable<long> TotalAttachmentCount { get; set; }
        [DataMember]
		public virtual Nullable<long> AttachmentStorageUsage { get; set; }
	}
}

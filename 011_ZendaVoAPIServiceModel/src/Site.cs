/*
 * Data contract for a site: identity, creation time, name, provider, jurisdiction, a SiteStatus
 * enum and an endpoint. It also holds an optional owning partner and an optional available server
 * version and service pack. SiteResponse and SitesPagedResponse carry it.
 */
using System;
using ZendaVo.API.ServiceModel.Enumerations;
using ServiceStack;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	[DataContract]
	public partial class Site
	{
	    
		[DataMember]
		public virtual Guid SiteGuid { get; set; }
		[DataMember]
		public virtual DateTime CreatedOn { get; set; }
		[DataMember]
		public virtual string Name { get; set; }
		[DataMember]
		public virtual string ProviderName { get; set; }
		[DataMember]
		public virtual string Jurisdiction { get; set; }
		[DataMember]
		public virtual SiteStatus Status { get; set; }
		[DataMember]
		public virtual string Endpoint { get; set; }
		/// <summary>
		/// Nullable, so a site can be sent without an owning partner.
		/// </summary>
		[DataMember]
		public virtual Nullable<Guid> OwnerPartnerGuid { get; set; }
		[DataMember]
		public virtual string AvailableServerVersion { get; set; }
		[DataMember]
		public virtual Nullable<int> AvailableServicePack { get; set; }
	}
}

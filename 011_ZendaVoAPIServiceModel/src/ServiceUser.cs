/*
 * Data contract for a user of a service. It holds identity, name, status text, registration and
 * package-expiry dates, language and email aliases. It also carries optional group membership, a
 * campaign flag, last login details and toolbar version.
 */
using System;
using System.Collections.Generic;
using ZendaVo.API.ServiceModel.Enumerations;
using ServiceStack;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{

	[DataContract]
	public partial class ServiceUser
	{
		public ServiceUser ()
		{
			// Starts as an empty string-to-string map, so new users send it as empty rather than
			// null.
			this.EmailAliases = new Dictionary<string, string>();
		}

	    
		[DataMember]
		public virtual Guid ServiceUserGuid { get; set; }
		[DataMember]
		public virtual string EmailAddress { get; set; }
		[DataMember]
		public virtual DateTime CreatedOn { get; set; }
		[DataMember]
		public virtual string FirstName { get; set; }
		[DataMember]
		public virtual string LastName { get; set; }
		/// <summary>
		/// Status is a plain string, unlike the enum statuses on ServiceUsage and Site, so no set
		/// of values is enforced here.
		/// </summary>
		[DataMember]
		public virtual string Status { get; set; }
		[DataMember]
		public virtual Nullable<DateTime> RegisteredOn { get; set; }
		[DataMember]
		public virtual Nullable<DateTime> PackageExpiry { get; set; }
		[DataMember]
		public virtual string Language { get; set; }
		[DataMember]
		public virtual Dictionary<string, string> EmailAliases { get; set; }
		[DataMember]
		public virtual string GroupName { get; set; }
		/// <summary>
		/// GroupGuid is nullable and the other group fields are strings, so a user outside any
		/// group can leave all three null.
		/// </summary>
		[DataMember]
		public virtual Nullable<Guid> GroupGuid { get; set; }
		[DataMember]
		public virtual string GroupType { get; set; }
		[DataMember]
		public virtual Boolean EnableCampaigns { get; set; }
		[DataMember]
		public virtual Nullable<DateTime> LastLogin { get; set; }
		[DataMember]
		public virtual string LastIpAddress { get; set; }
		[DataMember]
		public virtual string CurrentToolbarVersion { get; set; }
	}
}

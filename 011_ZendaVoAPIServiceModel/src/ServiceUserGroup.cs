/*
 * Data contract for a user group: its guid, type and name, description, IP ranges, TimeFrame
 * entries, and created and modified times. ServiceUserGroupDetails extends it with features and
 * metrics.
 */
using System;
using System.Collections.Generic;
using ZendaVo.API.ServiceModel.Enumerations;
using ServiceStack;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{

	[DataContract]
	public partial class ServiceUserGroup
	{
		public ServiceUserGroup ()
		{
			// Both lists start empty, so a new group sends them as empty lists rather than null.
			this.IPRange = new List<string>();
			this.TimeFrames = new List<TimeFrame>();
		}

	    
		[DataMember]
		public virtual Guid ServiceUserGroupGuid { get; set; }
		[DataMember]
		public virtual string ServiceUserGroupType { get; set; }
		[DataMember]
		public virtual string Name { get; set; }
		[DataMember]
		public virtual string Description { get; set; }
		/// <summary>
		/// Entries are plain strings, and no format is checked here.
		/// </summary>
		[DataMember]
		public virtual List<string> IPRange { get; set; }
		[DataMember]
		public virtual List<TimeFrame> TimeFrames { get; set; }
		[DataMember]
		public virtual DateTime CreatedOn { get; set; }
		[DataMember]
		public virtual Nullable<DateTime> ModifiedOn { get; set; }
	}
}

/*
 * Criteria for a tracking query: event types, a start and end time, an owner or actor Guid, an
 * IgnoreSelf flag, and message or attachment Guids.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Collections.Generic; 
 
namespace ZendaVo.Messaging.API.ServiceModel.Entities {
	[ComVisible(false)]
	public class UserTrackingFilter {
		[DataMember]
		public virtual List<string> Types { get; set; }

		[DataMember]
		public virtual DateTime? StartTime { get; set; }

		[DataMember]
		public virtual DateTime? EndTime { get; set; }

		[DataMember]
		public virtual Guid? OwnerUserGuid { get; set; }

		[DataMember]
		public virtual Guid? ActorUserGuid { get; set; }

		[DataMember]
		public virtual bool? IgnoreSelf { get; set; }

		[DataMember]
		public virtual List<Guid> MessageGuids { get; set; }

		[DataMember]
		public virtual List<Guid> AttachmentGuids { get; set; }

		public UserTrackingFilter() {
			// The three lists start empty rather than null. The nullable scalars stay null, so
			// each criterion can be left absent.
			this.Types = new List<string>();
			this.MessageGuids = new List<Guid>();
			this.AttachmentGuids = new List<Guid>();
		}
	}
}

/*
 * One tracking event record. It gives the owner and the actor (a Guid and an email for each), the
 * message, related message and attachment involved, the event type and time, the client name,
 * version and IP, and the message subject and attachment name.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Collections.Generic; 
 
namespace ZendaVo.Messaging.API.ServiceModel.Entities {
	[ComVisible(false)]
	public class TrackingDetail {
		[DataMember]
		public virtual Guid OwnerUserGuid { get; set; }

		[DataMember]
		public virtual string OwnerUserEmail { get; set; }

		[DataMember]
		public virtual Guid ActorUserGuid { get; set; }

		[DataMember]
		public virtual string ActorUserEmail { get; set; }

		/// <summary>
		/// The message, related message, attachment and HasAccessToRelatedMessage values are
		/// nullable, so an event need not involve each of them. The owner and actor Guids are not
		/// nullable.
		/// </summary>
		[DataMember]
		public virtual Guid? MessageGuid { get; set; }

		[DataMember]
		public virtual Guid? RelatedMessageGuid { get; set; }

		[DataMember]
		public virtual bool? HasAccessToRelatedMessage { get; set; }

		[DataMember]
		public virtual List<User> RelatedMessageRecipients { get; set; }

		[DataMember]
		public virtual Guid? AttachmentGuid { get; set; }

		[DataMember]
		public virtual string TrackingType { get; set; }

		[DataMember]
		public virtual DateTime Date { get; set; }

		[DataMember]
		public virtual string ClientName { get; set; }

		[DataMember]
		public virtual string ClientVersion { get; set; }

		[DataMember]
		public virtual string IpAddress { get; set; }

		[DataMember]
		public virtual string MessageSubject { get; set; }

		[DataMember]
		public virtual string AttachmentName { get; set; }

		public TrackingDetail() {
			// Starts the recipient list empty rather than null, so code can add to it or loop over
			// it without a null check.
			this.RelatedMessageRecipients = new List<User>();
		}
	}
}

/*
 * Plain user record, also the element type of TrackingDetail.RelatedMessageRecipients. Only the
 * nullable Guid carries [DataMember]; the email and names do not.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

 
namespace ZendaVo.Messaging.API.ServiceModel.Entities {
	[ComVisible(false)]
	public class User {
		[DataMember]
		public virtual Guid? Guid { get; set; }

		public virtual string Email { get; set; }

		public virtual string FirstName { get; set; }

		public virtual string LastName { get; set; }

		public User() {
		}
	}
}

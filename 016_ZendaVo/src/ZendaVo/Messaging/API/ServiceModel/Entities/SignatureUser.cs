/*
 * Plain data holder for one signer, keyed by a non-nullable UserGuid plus email and names. The
 * constructor sets nothing, so the strings start null.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

 
namespace ZendaVo.Messaging.API.ServiceModel.Entities {
	[ComVisible(false)]
	public class SignatureUser {
		[DataMember]
		public virtual Guid UserGuid { get; set; }

		[DataMember]
		public virtual string Email { get; set; }

		[DataMember]
		public virtual string FirstName { get; set; }

		[DataMember]
		public virtual string LastName { get; set; }

		public SignatureUser() {
		}
	}
}

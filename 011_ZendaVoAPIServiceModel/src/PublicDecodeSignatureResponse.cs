/*
 * Response to PublicDecodeSignature that returns a ServiceGuid, a MessageGuid and a Sender string
 * alongside the BaseResponse members.
 */
using System;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
	[DataContract]
	public class PublicDecodeSignatureResponse : BaseResponse
	{
		[DataMember]
		public virtual Guid ServiceGuid { get; set; }

		[DataMember]
		public virtual Guid MessageGuid { get; set; }

		[DataMember]
		public virtual String Sender { get; set; }
	}
}

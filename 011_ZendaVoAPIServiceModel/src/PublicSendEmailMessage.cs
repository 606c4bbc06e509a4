using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Public route; callers are checked against an IP whitelist and get Unauthorized if not on it.
	/// </summary>
	[Route("/public/email/", "POST")]
	[ApiResponse((int)System.Net.HttpStatusCode.OK, "Email message successfully sent.")]
	[ApiResponse((int)System.Net.HttpStatusCode.BadRequest, "MessageGuid is not supplied when a list of attachment names is.")]
	[ApiResponse((int)System.Net.HttpStatusCode.Unauthorized, "Request's IP is not in the public service whitelist table.")]
	[DataContract]
	public class PublicSendEmailMessage : IReturn<PublicSendEmailMessageResponse>
	{
		/// <summary>
		/// All recipient and attachment lists start empty so that omitted fields need no null
		/// checks.
		/// </summary>
		public PublicSendEmailMessage()
		{
			To = new List<string>();
			Cc = new List<string>();
			Bcc = new List<string>();

			// If this holds any names, MessageGuid must also be set, or the request is a
			// BadRequest.
			AttachmentNames = new List<string>();
		}

		/// <summary>
		/// Sender address; FromName is the display name that goes with it.
		/// </summary>
		[DataMember]
		public virtual String FromEmail { get; set; }

		[DataMember]
		public virtual String FromName { get; set; }

		[DataMember]
		public virtual List<String> To { get; set; }

		[DataMember]
		public virtual List<String> Cc { get; set; }

		[DataMember]
		public virtual List<String> Bcc { get; set; }

		[DataMember]
		public virtual String Subject { get; set; }

		[DataMember]
		public virtual String BodyText { get; set; }

		[DataMember]
		public virtual String BodyHtml { get; set; }

		/// <summary>
		/// Both bodies may be set; this field carries the chosen format as a free string.
		/// </summary>
		[DataMember]
		public virtual String BodyFormat { get; set; }

		/// <summary>
		/// Gets or sets the provisioned service's GUID.
		/// </summary>
		/// <value>
		/// The service GUID.
		/// </value>
		[DataMember]
		public virtual Guid? ServiceGuid { get; set; }

		/// <summary>
		/// Gets or sets the unique resource identifier for the message.
		/// </summary>
		/// <value>
		/// The message unique resource identifier.
		/// </value>
		[DataMember]
		public virtual Guid? MessageGuid { get; set; }

		/// <summary>
		/// Gets or sets the names of the message attachments.
		/// </summary>
		/// <value>
		/// The attachment names.
		/// </value>
		[DataMember]
		public virtual List<string> AttachmentNames { get; set; }

	}
}

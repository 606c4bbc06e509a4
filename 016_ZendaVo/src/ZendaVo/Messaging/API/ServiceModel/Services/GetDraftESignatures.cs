/*
 * GET request for the draft signatures of one attachment, identified by the Guid in the path.
 */
using System;
using System.Collections.Generic;
using ServiceStack;
using System.Runtime.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/v1/attachments/{AttachmentGuid}/draft/signatures", "GET")]
	[DataContract]
    public class GetDraftESignatures: IReturn<GetDraftESignaturesResponse>
    {
		[DataMember]
		public virtual Guid AttachmentGuid { get; set; }
}

	public class GetDraftESignaturesResponse
	{
		/// <summary>
		/// Signatures begins as an empty list, so an attachment with no drafts yields an empty
		/// array rather than null.
		/// </summary>
		public GetDraftESignaturesResponse()
		{
			Signatures = new List<SignatureDraft>();
		}

		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
		[DataMember]
		public virtual List<SignatureDraft> Signatures { get; set; }
	}
}

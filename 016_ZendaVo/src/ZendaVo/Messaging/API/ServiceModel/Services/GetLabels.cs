/*
 * Parameterless GET on the labels route. Its response holds a Results list of Label items, created
 * empty in the constructor so a fresh response never holds null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/v1/labels", "GET")]
	[DataContract]
    public class GetLabels: IReturn<GetLabelsResponse>
    {
	}

	[DataContract]
	public class GetLabelsResponse
	{
		public GetLabelsResponse()
		{
			Results = new List<Label>();
		}

		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
		[DataMember]
		public virtual List<Label> Results { get; set; }
	}
}

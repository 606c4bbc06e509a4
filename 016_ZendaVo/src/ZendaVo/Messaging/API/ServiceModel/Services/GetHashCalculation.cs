/*
 * GET request that looks up hash calculation results by the token Guid in its path and returns
 * them as a list.
 */
using System;
using System.Collections.Generic;
using ServiceStack;
using System.Runtime.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/v1/hash/{HashToken}", "GET")]
	[DataContract]
    public class GetHashCalculation: IReturn<GetHashCalculationResponse>
    {
		[DataMember]
		public virtual Guid HashToken { get; set; }
}

	public class GetHashCalculationResponse
	{
		/// <summary>
		/// Results starts empty, so a response with no calculations still serializes a list.
		/// </summary>
		public GetHashCalculationResponse()
		{
			Results = new List<HashCalculationResult>();
		}

		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
		[DataMember]
		public virtual List<HashCalculationResult> Results { get; set; }
	}
}

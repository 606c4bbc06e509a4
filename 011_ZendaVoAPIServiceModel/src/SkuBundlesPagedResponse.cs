/*
 * One page of SkuBundle results with paging counters. It declares no base type here, unlike the
 * sibling paged responses that derive from BaseResponse.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{

	[DataContract]
	public partial class SkuBundlesPagedResponse
	{
		public SkuBundlesPagedResponse ()
		{
			// Starts empty, so a page with no matches sends an empty list.
			this.Results = new List<SkuBundle>();
		}

		[DataMember]
		public virtual int PageSize { get; set; }
		[DataMember]
		public virtual int TotalPages { get; set; }
		[DataMember]
		public virtual int TotalItems { get; set; }
		[DataMember]
		public virtual int CurrentPage { get; set; }
		[DataMember]
		public virtual List<SkuBundle> Results { get; set; }
	}
}

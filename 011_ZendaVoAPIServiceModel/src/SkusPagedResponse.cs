/*
 * One page of Sku results on BaseResponse. Whoever builds the response sets the paging counters;
 * this class does not compute them.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{

	[DataContract]
	public partial class SkusPagedResponse : BaseResponse
	{
		public SkusPagedResponse ()
		{
			// Starts empty, so a page with no matches sends an empty list.
			this.Results = new List<Sku>();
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
		public virtual List<Sku> Results { get; set; }
	}
}

/*
 * One page of Site results on BaseResponse. Whoever builds the response sets the paging counters;
 * they are not derived from Results here.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{

	[DataContract]
	public partial class SitesPagedResponse : BaseResponse
	{
		public SitesPagedResponse ()
		{
			// Starts empty, so a page with no matches sends an empty list.
			this.Results = new List<Site>();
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
		public virtual List<Site> Results { get; set; }
	}
}

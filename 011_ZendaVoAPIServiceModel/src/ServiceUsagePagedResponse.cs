/*
 * One page of ServiceUsage results on BaseResponse. Whoever builds the response sets the paging
 * counters; this class does not compute them.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{

	[DataContract]
	public partial class ServiceUsagePagedResponse : BaseResponse
	{
		public ServiceUsagePagedResponse ()
		{
			// Starts empty, so a page with no matches sends an empty list, not null.
			this.Results = new List<ServiceUsage>();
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
		public virtual List<ServiceUsage> Results { get; set; }
	}
}

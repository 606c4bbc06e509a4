/*
 * One page of ServiceSkuBundle results with paging counters, built on BaseResponse. Whoever builds
 * the response sets the counters, and nothing here keeps them in step with Results.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{

	[DataContract]
	public partial class ServiceSkuBundlesPagedResponse : BaseResponse
	{
		public ServiceSkuBundlesPagedResponse ()
		{
			// Starts empty, so a page with no matches sends an empty list.
			this.Results = new List<ServiceSkuBundle>();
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
		public virtual List<ServiceSkuBundle> Results { get; set; }
	}
}

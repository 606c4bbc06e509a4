/*
 * One page of ServiceSku results on BaseResponse. The four paging counters are plain values, and
 * this class does not derive them from Results.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{

	[DataContract]
	public partial class ServiceSkusPagedResponse : BaseResponse
	{
		public ServiceSkusPagedResponse ()
		{
			// Starts empty, so a page with no matches sends an empty list, not null.
			this.Results = new List<ServiceSku>();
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
		public virtual List<ServiceSku> Results { get; set; }
	}
}

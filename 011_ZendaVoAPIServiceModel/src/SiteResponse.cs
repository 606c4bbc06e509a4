/*
 * Returns one Site's fields together with a ServiceStack ResponseStatus for error details.
 */
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{

	[DataContract]
	public partial class SiteResponse : Site
	{

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
	}
}

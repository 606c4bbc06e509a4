/*
 * Response carrying a list of ServiceSetting entries together with a ServiceStack ResponseStatus,
 * which holds error details when a call fails.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.API.ServiceModel;
using ZendaVo.API.ServiceModel.Enumerations;


namespace ZendaVo.API.ServiceModel
{
	[DataContract]
	public partial class ServiceSettingsResponse
	{
		public ServiceSettingsResponse ()
		{
			// Starts empty, so a newly built response sends an empty list rather than null.
			this.ServiceSettings = new List<ServiceSetting>();
		}

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

		[DataMember]
	    public virtual List<ServiceSetting> ServiceSettings { get; set; }
	}
}

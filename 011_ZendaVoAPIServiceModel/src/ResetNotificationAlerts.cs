using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
	/// <summary>
	/// Resets a service's notification alerts.
	/// </summary>
	[Route("/notifications", "PUT")]
	[DataContract]
	public class ResetNotificationAlerts : IReturn<ResetNotificationAlertsResponse>
	{
		/// <summary>
		/// Starts empty: sending no guids enables none.
		/// </summary>
		public ResetNotificationAlerts()
		{
			EnabledNotificationGuids = new List<Guid>();
		}

		/// <summary>
		/// Gets or sets the enabled notifications.
		/// </summary>
		/// <value>
		/// The enabled notifications.
		/// </value>
		[DataMember]
		public virtual List<Guid> EnabledNotificationGuids { get; set; }
	}
}

/*
 * GET request for the details of one notification session, identified by a token that the client
 * passes in the query string because the route has no placeholder.
 */
using System;
using System.Collections.Generic;
using ServiceStack;
using System.Runtime.Serialization;
using ZendaVo.Messaging.API.ServiceModel.Entities;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/v1/notifications", "GET")]
	[DataContract]
    public class GetNotificationSessionDetails: IReturn<GetNotificationSessionDetailsResponse>
    {
		/// <summary>
		/// A Guid is a value type, so an omitted token is never null but holds its default.
		/// </summary>
		[DataMember]
		public virtual Guid NotificationSessionToken { get; set; }
}

	[DataContract]
	public class GetNotificationSessionDetailsResponse
	{
		/// <summary>
		/// The filter list starts empty. CreatedOn is a non-nullable DateTime and always
		/// serializes, while LastHeartbeat is nullable and can be absent.
		/// </summary>
		public GetNotificationSessionDetailsResponse()
		{
			ActiveNewAssetNotificationFilters = new List<string>();
		}

		[DataMember]
		public virtual ResponseStatus ResponseStatus { get; set; }
		[DataMember]
		public virtual DateTime CreatedOn { get; set; }
		[DataMember]
		public virtual DateTime? LastHeartbeat { get; set; }
		[DataMember]
		public virtual string DeviceType { get; set; }
		[DataMember]
		public virtual bool UserTrackingNotificationsEnabled { get; set; }
		[DataMember]
		public virtual List<string> ActiveNewAssetNotificationFilters { get; set; }
	}
}

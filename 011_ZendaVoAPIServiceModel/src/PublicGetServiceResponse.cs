/*
 * Response to PublicGetService that describes one service: its identity, status, optional
 * collection, primary domain and SSO flag, plus branding, URL, connector and authenticator
 * collections.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZendaVo.API.ServiceModel.Enumerations;

namespace ZendaVo.API.ServiceModel
{
	[DataContract]
	public class PublicGetServiceResponse : BaseResponse
	{
		public PublicGetServiceResponse()
		{
			// All four collections start empty, so a response with nothing added serializes empty
			// collections rather than nulls.
			Branding = new Dictionary<String, String>();
			Urls = new Dictionary<ServiceUrlType, String>();
			Connectors = new List<Connector>();
			Authenticators = new List<Authenticator>();
		}

		[DataMember]
		public virtual Guid ServiceGuid { get; set; }

		[DataMember]
		public virtual ServiceStatus ServiceStatus { get; set; }

		[DataMember]
		public virtual String ServiceName { get; set; }

		[DataMember]
		public virtual String ServiceCode { get; set; }

		[DataMember]
		public virtual Guid? CollectionGuid { get; set; }

		[DataMember]
		public virtual String PrimaryDomain { get; set; }

		[DataMember]
		public virtual Boolean SSOEnabled { get; set; }


		[DataMember]
		public virtual Dictionary<String, String> Branding { get; set; }

		/// <summary>
		/// Keyed by ServiceUrlType, so each kind of URL appears at most once per service.
		/// </summary>
		[DataMember]
		public virtual Dictionary<ServiceUrlType, String> Urls { get; set; }

		[DataMember]
		public virtual List<Connector> Connectors { get; set; }

		[DataMember]
		public virtual List<Authenticator> Authenticators { get; set; }
	}
}

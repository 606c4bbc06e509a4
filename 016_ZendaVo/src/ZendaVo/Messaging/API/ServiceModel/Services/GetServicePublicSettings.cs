/*
 * Parameterless GET for service settings, served on both an unversioned and a v1 public route and
 * carrying the same CacheSettings attribute as GetMessage.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using MelraRia.ClientLib;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
	[Route("/public/service/settings", "GET")]
	[Route("/v1/public/service/settings", "GET")]
	[DataContract]
	[ComVisible(false)]
	[CacheSettings(ExpirationInDays = 10)]
	public class GetServicePublicSettings : IReturn<GetServicePublicSettingsResponse>
	{
	}
}

/*
 * PUT request that writes one named setting value under the services route of the collection in
 * the path, rather than for one service. The collection GUID and setting name bind from the route,
 * and an undefined or empty value is documented as a 400 response.
 */
using System;
using System.Net;
using System.Runtime.Serialization;

using ZendaVo.API.ServiceModel.Enumerations;

using ServiceStack;

/// <summary>
/// Use this service with caution!
/// </summary>
namespace ZendaVo.API.ServiceModel
{
    [Route("/collections/{CollectionGuid}/services/settings/{Name}", "PUT")]
    [ApiResponse(HttpStatusCode.BadRequest, "The setting value is undefined or empty.")]
    [DataContract]
    public class UpdateServiceSettingToAllServices : IReturn<UpdateServiceSettingToAllServicesResponse>
    {
        [DataMember]
        public virtual Guid CollectionGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Value { get; set; }
    }
}

/*
 * PUT request that writes one named setting value for a single service. The service GUID and
 * setting name come from the route, and an undefined or empty value is documented as a 400
 * response.
 */
using System;
using System.Net;
using System.Runtime.Serialization;

using ZendaVo.API.ServiceModel.Enumerations;

using ServiceStack;


namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/settings/{Name}", "PUT")]
    [ApiResponse(HttpStatusCode.BadRequest, "The setting value is undefined or empty.")]
    [DataContract]
    public class UpdateServiceSetting : IReturn<UpdateServiceSettingResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Value { get; set; }
    }
}

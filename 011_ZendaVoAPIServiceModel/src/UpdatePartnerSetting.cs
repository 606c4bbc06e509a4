/*
 * PUT request that writes one named setting value for a partner. The partner GUID and setting name
 * are route parts, and an undefined or empty value is documented as a 400 response.
 */
using System;
using System.Net;
using System.Runtime.Serialization;

using ZendaVo.API.ServiceModel.Enumerations;

using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    [Route("/partners/{PartnerGuid}/settings/{Name}", "PUT")]
    [ApiResponse(HttpStatusCode.BadRequest, "The setting value is undefined or empty.")]
    [DataContract]
    public class UpdatePartnerSetting : IReturn<UpdatePartnerSettingResponse>
    {
        [DataMember]
        public virtual Guid PartnerGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Value { get; set; }
    }
}

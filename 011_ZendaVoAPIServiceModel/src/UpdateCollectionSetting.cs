/*
 * PUT request that sets one named setting on a collection. The collection GUID and setting name
 * bind from the route, and the body carries the value. An undefined or empty value is documented
 * as a 400 response.
 */
using System;
using System.Net;
using System.Runtime.Serialization;

using ZendaVo.API.ServiceModel.Enumerations;

using ServiceStack;


namespace ZendaVo.API.ServiceModel
{
    [Route("/collections/{CollectionGuid}/settings/{Name}", "PUT")]
    [ApiResponse(HttpStatusCode.BadRequest, "The setting value is undefined or empty.")]
    [DataContract]
    public class UpdateCollectionSetting : IReturn<UpdateCollectionSettingResponse>
    {
        [DataMember]
        public virtual Guid CollectionGuid { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Value { get; set; }
    }
}

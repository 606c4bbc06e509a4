/*
 * Request for GET /services/{ServiceGuid}/supportedlanguages, with ServiceGuid taken from the path
 * and GetSupportedLanguagesResponse as the reply.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Runtime.Serialization;
    using ServiceStack;

    [DataContract]
    [Route("/services/{ServiceGuid}/supportedlanguages", "GET")]
    public class GetSupportedLanguages : IReturn<GetSupportedLanguagesResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }
    }
}

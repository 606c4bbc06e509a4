/*
 * Request and response contracts for GET /v1/user/extensions. The request has no fields, and the
 * response returns a list of Extension entities with a ResponseStatus. The response does not
 * implement IZendaVoResponse, so code that works through that interface will not see it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.Messaging.API.ServiceModel;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using Extension = ZendaVo.Messaging.API.ServiceModel.Entities.Extension;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [Route("/v1/user/extensions", "GET")]
    [DataContract]
    public class GetUserExtensions : IReturn<GetUserExtensionsResponse>
    {
    }

    [DataContract]
    public class GetUserExtensionsResponse
    {
        public GetUserExtensionsResponse()
        {
            // An empty list by default, so a new response never has a null Extensions before it is
            // filled.
            Extensions = new List<Extension>();
        }

        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }

        [DataMember]
        public virtual List<Extension> Extensions { get; set; }
    }
}

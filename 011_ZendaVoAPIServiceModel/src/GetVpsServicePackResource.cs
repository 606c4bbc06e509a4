/*
 * Pairs a GET /vps/servicepack/{ID} request, which binds the path segment to the string ID, with a
 * response class that declares no members.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Runtime.Serialization;
    using ServiceStack;

    [DataContract]
    [Route("/vps/servicepack/{ID}", "GET")]
    public class GetVpsServicePackResource : IReturn<GetVpsServicePackResourceResponse>
    {
        [DataMember]
        public virtual String ID { get; set; }
    }

    [DataContract]
    public class GetVpsServicePackResourceResponse
    {
    }
}

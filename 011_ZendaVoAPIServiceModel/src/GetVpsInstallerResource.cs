/*
 * Pairs a GET /vps/installer/{ID} request, whose ID is a string bound as-is from the path, with a
 * response class that declares no members.
 */
namespace ZendaVo.API.ServiceModel
{
    using System;
    using System.Runtime.Serialization;
    using ServiceStack;

    [DataContract]
    [Route("/vps/installer/{ID}", "GET")]
    public class GetVpsInstallerResource : IReturn<GetVpsInstallerResourceResponse>
    {
        [DataMember]
        public virtual String ID { get; set; }
    }

    [DataContract]
    public class GetVpsInstallerResourceResponse
    {
    }
}

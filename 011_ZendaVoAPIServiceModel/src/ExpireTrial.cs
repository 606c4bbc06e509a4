/*
 * DELETE on a service's trial resource, with ServiceGuid bound from the path. ApiResponse records
 * a 404 for an unknown service in the API metadata, and the reply carries a ServiceStatus.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.API.ServiceModel.Enumerations;

namespace ZendaVo.API.ServiceModel
{
    [DataContract, Route("/services/{ServiceGuid}/trial", "DELETE")]
    [ApiResponse(StatusCode = 404, Description = "Service could not be found.")]
    public class ExpireTrial : IReturn<ExpireTrialResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }
    }


    [DataContract]
    public class ExpireTrialResponse : BaseResponse
    {
        [DataMember]
        public virtual ServiceStatus Status { get; set; }
    }
}

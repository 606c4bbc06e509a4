/*
 * Response DTOs for the admin and service-user update requests, serialized through DataContract;
 * all but one inherit their members from BaseResponse.
 */
using System.Runtime.Serialization;
using System.Web;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    #region Admin
    
    [DataContract]
    public class UpdateServiceSkuResponse : BaseResponse
    {
    }

    [DataContract]
    public class UpdateServiceStatusResponse : BaseResponse
    {
    }

    [DataContract]
    public class UpdateServiceUserResponse : BaseResponse
    {
    }

    /// <summary>
    /// Does not derive from BaseResponse and instead declares ServiceStack's ResponseStatus itself
    /// as its only serialized member.
    /// </summary>
    [DataContract]
    public class UpdateServiceUserGroupResponse
    {
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    [DataContract]
    public class UpdateServiceUserStatusResponse : BaseResponse
    {
    }

    [DataContract]
    public class UpdateServiceUserServiceUserGroupResponse : BaseResponse
    {
    }
    
    #endregion
}

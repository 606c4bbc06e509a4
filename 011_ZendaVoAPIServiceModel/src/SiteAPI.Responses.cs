/*
 * Response DTOs for the site-level update and user-role requests; every class here is empty and
 * serializes only what it inherits from BaseResponse.
 */
using System.Runtime.Serialization;
using System.Web;
using ServiceStack;

namespace ZendaVo.API.ServiceModel
{
    #region Settings

    [DataContract]
    public class UpdateSettingResponse : BaseResponse
    {
    }

    #endregion

    #region Setting Keys

    [DataContract]
    public class UpdateSettingKeyResponse : BaseResponse
    {
    }

    #endregion

    #region Site Endpoints

    [DataContract]
    public class UpdateSiteEndpointResponse : BaseResponse
    {
    }

    #endregion

    #region SKUs

    [DataContract]
    public class UpdateSkuResponse : BaseResponse
    {
    }

    #endregion

    #region SKU Bundles

    [DataContract]
    public class UpdateSkuBundleResponse : BaseResponse
    {
    }

    #endregion

    #region Users and Roles

    /// <summary>
    /// Answers both the POST and the DELETE on the user-role path, since one request DTO serves
    /// both verbs.
    /// </summary>
    [DataContract]
    public class UserRoleResponse : BaseResponse
    {
    }

    #endregion
}

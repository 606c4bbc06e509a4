/*
 * Request DTOs for site administration: settings, setting keys, site endpoints, SKUs, SKU bundles
 * and user roles, plus shared data objects. Each request class gets its path and verb from
 * ServiceStack's Route attribute and its response type from IReturn, and only DataMember
 * properties take part in serialization. Setting and key updates use PUT on a fixed path with an
 * optional KeyGuid in the body, while endpoint, SKU and bundle updates take their GUID from the
 * path. The supporting classes at the end carry nested or row data and have no route of their own.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.API.ServiceModel.Enumerations;
using MelraRia.SS.ServiceModel.Common.Paging;
using ZendaVo.API.ServiceModel;

namespace ZendaVo.API.ServiceModel
{
	#region Settings

	/// <summary>
	/// This PUT has no path parameter, so every field, KeyGuid included, comes from the request
	/// body.
	/// </summary>
	[Route("/settings", "PUT")]
    [DataContract]
    public class UpdateSetting : IReturn<UpdateSettingResponse>
    {
        /// <summary>
        /// Nullable, so null, meaning not sent, stays distinct from Guid.Empty.
        /// </summary>
        [DataMember]
        public virtual Guid? KeyGuid { get; set; }

        [DataMember]
        public virtual String Name { get; set; }

        [DataMember]
        public virtual String AccessType { get; set; }

        /// <summary>
        /// Value is a string whatever the setting, so typed values travel in text form.
        /// </summary>
        [DataMember]
        public virtual String Value { get; set; }

        /// <summary>
        /// Null when no entity GUID is sent in the body.
        /// </summary>
        [DataMember]
        public virtual Guid? EntityGuid { get; set; }
    }

    #endregion

    #region Setting Keys

    /// <summary>
    /// Same pattern as UpdateSetting: PUT on a fixed path, so KeyGuid is read from the body rather
    /// than the route.
    /// </summary>
    [Route("/settings/keys", "PUT")]
    [DataContract]
    public class UpdateSettingKey : IReturn<UpdateSettingKeyResponse>
    {
        [DataMember]
        public virtual Guid? KeyGuid { get; set; }

        [DataMember]
        public virtual String Name { get; set; }

        [DataMember]
        public virtual String AccessType { get; set; }

        /// <summary>
        /// Nullable group link; null means no group GUID was sent.
        /// </summary>
        [DataMember]
        public virtual Guid? GroupGuid { get; set; }

        /// <summary>
        /// Visibility, like AccessType, is free text with no enum restricting its values in this
        /// contract.
        /// </summary>
        [DataMember]
        public virtual String Visibility { get; set; }

        [DataMember]
        public virtual String Description { get; set; }

        [DataMember]
        public virtual String ValidationDescription { get; set; }
    }

	#endregion

	#region Site Endpoints

	/// <summary>
	/// The path segment fills EndpointGuid, so it is non-nullable; a request without it would not
	/// match this route.
	/// </summary>
	[Route("/sites/endpoints/{EndpointGuid}", "PUT")]
    [DataContract]
    public class UpdateSiteEndpoint : IReturn<UpdateSiteEndpointResponse>
    {
        [DataMember]
        public virtual Guid EndpointGuid { get; set; }

        [DataMember]
        public virtual String Name { get; set; }

        /// <summary>
        /// Held as text, so no version format is checked at this layer.
        /// </summary>
        [DataMember]
        public virtual String SiteVersion { get; set; }

        [DataMember]
        public virtual String Description { get; set; }

        [DataMember]
        public virtual String Url { get; set; }
    }

    #endregion

    #region SKUs

    /// <summary>
    /// SKU GUID comes from the path; the other fields can all be left out, since strings accept
    /// null and the numeric ones are nullable.
    /// </summary>
    [Route("/skus/{SkuGuid}", "PUT")]
    [DataContract]
    public class UpdateSku : IReturn<UpdateSkuResponse>
    {
        [DataMember]
        public virtual Guid SkuGuid { get; set; }

        [DataMember]
        public virtual String Name { get; set; }

        [DataMember]
        public virtual String BillingMetric { get; set; }

        /// <summary>
        /// Nullable decimal, so leaving the price out differs from sending a price of 0.
        /// </summary>
        [DataMember]
        public virtual decimal? UnitPrice { get; set; }

        /// <summary>
        /// Nullable for the same reason: an absent quantity is null, not 0.
        /// </summary>
        [DataMember]
        public virtual int? Quantity { get; set; }

        [DataMember]
        public virtual String Description { get; set; }

        /// <summary>
        /// Free text, not tied to any enum in this contract.
        /// </summary>
        [DataMember]
        public virtual String Status { get; set; }
    }

    #endregion

    #region SKU Bundles

    /// <summary>
    /// Bundle update addressed by the GUID in the path; only name and status travel in the body.
    /// </summary>
    [Route("/skubundles/{SkuBundleGuid}", "PUT")]
    [DataContract]
    public class UpdateSkuBundle : IReturn<UpdateSkuBundleResponse>
    {
        [DataMember]
        public virtual Guid SkuBundleGuid { get; set; }

        [DataMember]
        public virtual String Name { get; set; }

        [DataMember]
        public virtual String Status { get; set; }
    }

    #endregion

    #region Users and Roles

    /// <summary>
    /// One DTO serves two routes that differ only by verb, POST and DELETE on the same path;
    /// ServiceStack picks the handler method by verb, and both return UserRoleResponse.
    /// </summary>
    [Route("/users/{UserGuid}/roles/{RoleGuid}", "POST")]
    [Route("/users/{UserGuid}/roles/{RoleGuid}", "DELETE")]
    [DataContract]
    public class UserRole : IReturn<UserRoleResponse>
	{
        /// <summary>
        /// Both GUIDs are filled from path segments, so neither is nullable.
        /// </summary>
        [DataMember]
        public virtual Guid UserGuid { get; set; }

        [DataMember]
        public virtual Guid RoleGuid { get; set; }
    }

    #endregion

    #region Supporting Objects

    /// <summary>
    /// Nested object held in UpdateServiceUserGroup.TimeFrames; it has no route of its own.
    /// </summary>
    [DataContract]
    public class TimeFrame
    {
        /// <summary>
        /// Day is an integer whose numbering is not defined in this contract.
        /// </summary>
        [DataMember]
        public virtual int Day { get; set; }

        /// <summary>
        /// Start and end are strings, so their format and their order are not checked here.
        /// </summary>
        [DataMember]
        public virtual String StartTime { get; set; }

        [DataMember]
        public virtual String EndTime { get; set; }
    }

    /// <summary>
    /// Group reference with GUID, name and type; Type is a string here, whereas UserUsage.GroupType
    /// uses ServiceUserGroupEnum.
    /// </summary>
    [DataContract]
    public class UserGroup
    {
        [DataMember]
        public virtual Guid Guid { get; set; }

        [DataMember]
        public virtual String Name { get; set; }

        [DataMember]
        public virtual String Type { get; set; }
    }

    /// <summary>
    /// All four fields are strings, so any of them is null when not sent.
    /// </summary>
    [DataContract]
    public class UserInfo
    {
        [DataMember]
        public virtual String Email { get; set; }

        [DataMember]
        public virtual String Password { get; set; }

        [DataMember]
        public virtual String FirstName { get; set; }

        [DataMember]
        public virtual String LastName { get; set; }
    }

    /// <summary>
    /// Per-user usage row: status, dates and group fields are nullable, while the six Int64 totals
    /// are 0 when not sent.
    /// </summary>
    [DataContract]
    public class UserUsage
    {
        [DataMember]
        public virtual Guid UserGuid { get; set; }

        [DataMember]
        public virtual String EmailAddress { get; set; }

        [DataMember]
        public virtual String FirstName { get; set; }

        [DataMember]
        public virtual String LastName { get; set; }

        /// <summary>
        /// Uses ServiceUserStatusEnum, whose values start at 1; null means no status was given.
        /// </summary>
        [DataMember]
        public virtual ServiceUserStatusEnum? Status { get; set; }

        [DataMember]
        public virtual DateTime? CreatedOn { get; set; }

        [DataMember]
        public virtual DateTime? RegisteredOn { get; set; }

        [DataMember]
        public virtual DateTime? LastLogin { get; set; }

        [DataMember]
        public virtual String GroupName { get; set; }

        /// <summary>
        /// Typed as ServiceUserGroupEnum, unlike the string group types in the request DTOs, so it
        /// serializes as an enum value.
        /// </summary>
        [DataMember]
        public virtual ServiceUserGroupEnum? GroupType { get; set; }

        [DataMember]
        public virtual Guid? GroupGuid { get; set; }

        /// <summary>
        /// Int64 counts allow totals above the Int32 limit of 2,147,483,647.
        /// </summary>
        [DataMember]
        public virtual Int64 TotalMessagesSent { get; set; }

        [DataMember]
        public virtual Int64 TotalMessagesReceived { get; set; }

        [DataMember]
        public virtual Int64 TotalAttachmentsCount { get; set; }

        /// <summary>
        /// Size is also an Int64; its unit is not stated in this contract.
        /// </summary>
        [DataMember]
        public virtual Int64 TotalAttachmentsSize { get; set; }

        [DataMember]
        public virtual Int64 TotalInvitationsSent { get; set; }

        [DataMember]
        public virtual Int64 TotalInvitationsAccepted { get; set; }
    }

    #endregion
}

/*
 * Request DTOs for updating services, service users, user groups and reading service settings over
 * HTTP. Each class binds to a path and verb through ServiceStack's Route attribute, names its
 * response type through IReturn so typed clients know what comes back, and exposes only its
 * DataMember properties to serialization. Route placeholders such as {ServiceGuid} fill the
 * property of the same name. Nullable fields let a caller leave a value out, which stays distinct
 * from sending a default such as false or Guid.Empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;
using ServiceStack;
using ZendaVo.API.ServiceModel.Enumerations;
using MelraRia.SS.ServiceModel.Common.Paging;

namespace ZendaVo.API.ServiceModel
{
    #region Admin

    /// <summary>
    /// The ApiResponse attribute only documents the 404 outcome in service metadata; it does not
    /// itself produce that status.
    /// </summary>
    [Route("/services/{ServiceGuid}/status", "PUT")]
    [ApiResponse(Description = "Service could not be found.", StatusCode = (int)System.Net.HttpStatusCode.NotFound)]
    [DataContract]
    public class UpdateServiceStatus : IReturn<UpdateServiceStatusResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        /// <summary>
        /// Plain text rather than ServiceStatus, so the contract accepts any string and nothing
        /// here limits it to that enum's names.
        /// </summary>
        [DataMember]
        public virtual string Status { get; set; }
    }

    /// <summary>
    /// A GET has no body, so Token and Names, which are not path segments, have to travel in the
    /// query string.
    /// </summary>
    [Route("/temp/services/{ServiceGuid}/settings/", "GET")]
    [DataContract]
    public class TempGetServiceSettings : IReturn<ServiceSettingsResponse>
    {
        /// <summary>
        /// A request created through this constructor starts with an empty Names list, so code can
        /// add names without a null check.
        /// </summary>
        public TempGetServiceSettings()
        {
            Names = new List<string>();
        }

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        /// <summary>
        /// Non-nullable, so a token that is not sent arrives as Guid.Empty rather than null.
        /// </summary>
        [DataMember]
        public virtual Guid Token { get; set; }

        [DataMember]
        public virtual List<string> Names { get; set; }
    }

    #endregion

    #region Common user and service users

    [Route("/services/{ServiceGuid}/users", "PUT")]
    [DataContract]
    public class UpdateServiceUser : IReturn<UpdateServiceUserResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        /// <summary>
        /// Nullable, so null means no user GUID was sent, unlike ServiceGuid, which comes from the
        /// route path.
        /// </summary>
        [DataMember]
        public virtual Guid? ServiceUserGuid { get; set; }

        [DataMember]
        public virtual string EmailAddress { get; set; }

        [DataMember]
        public virtual string FirstName { get; set; }

        [DataMember]
        public virtual string LastName { get; set; }

        [DataMember]
        public virtual string Language { get; set; }

        /// <summary>
        /// Nullable so that leaving the flag out differs from sending false.
        /// </summary>
        [DataMember]
        public virtual bool? EnableCampaigns { get; set; }
    }

    /// <summary>
    /// The documented responses show the user is located by ServiceUserGuid or EmailAddress, with a
    /// 400 when both are empty or when Status is empty.
    /// </summary>
    [Route("/services/{ServiceGuid}/users/status", "PUT")]
    [ApiResponse(Description = "Service user status successfully updated.", StatusCode = (int)System.Net.HttpStatusCode.OK)]
    [ApiResponse(Description = "Both ServiceUserGuid and EmailAddress are empty.", StatusCode = (int)System.Net.HttpStatusCode.BadRequest)]
    [ApiResponse(Description = "New status is empty.", StatusCode = (int)System.Net.HttpStatusCode.BadRequest)]
    [ApiResponse(Description = "Service user couldn't be found.", StatusCode = (int)System.Net.HttpStatusCode.NotFound)]
    [DataContract]
    public class UpdateServiceUserStatus : IReturn<UpdateServiceUserStatusResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        /// <summary>
        /// Either this or EmailAddress identifies the user; when this is null, EmailAddress is the
        /// only key left.
        /// </summary>
        [DataMember]
        public virtual Guid? ServiceUserGuid { get; set; }

        [DataMember]
        public virtual string EmailAddress { get; set; }

        [DataMember]
        public virtual string Status { get; set; }
    }

    /// <summary>
    /// The documented 400s mean a group is chosen by GUID or by type name, and when both are sent
    /// the group found by GUID must have that type.
    /// </summary>
    [Route("/services/{ServiceGuid}/users/group", "PUT")]
    [ApiResponse(Description = "Service user group successfully updated.", StatusCode = (int)System.Net.HttpStatusCode.OK)]
    [ApiResponse(Description = "Both ServiceUserGroupGuid and ServiceUserGroupType are empty.", StatusCode = (int)System.Net.HttpStatusCode.BadRequest)]
    [ApiResponse(Description = "ServiceUserGroupGuid identifies a group whose type does not match ServiceUserGroupType.", StatusCode = (int)System.Net.HttpStatusCode.BadRequest)]
    [ApiResponse(Description = "Service user couldn't be found.", StatusCode = (int)System.Net.HttpStatusCode.NotFound)]
    [DataContract]
    public class UpdateServiceUserServiceUserGroup : IReturn<UpdateServiceUserServiceUserGroupResponse>
    {
        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual Guid? ServiceUserGuid { get; set; }

        [DataMember]
        public virtual Guid? ServiceUserGroupGuid { get; set; }

        /// <summary>
        /// Group type as text; ServiceUserGroupEnum names Professional and Guest, but nothing in
        /// this contract binds the string to it.
        /// </summary>
        [DataMember]
        public virtual string ServiceUserGroupType { get; set; }
    }
	#endregion

    #region Service User Groups

    /// <summary>
    /// PUT addressed to one group by the GUID in the path; the list fields carry the group's IP
    /// ranges, time frames, features and metrics.
    /// </summary>
    [Route("/serviceusergroups/{ServiceUserGroupGuid}", "PUT")]
    [DataContract]
    public class UpdateServiceUserGroup : IReturn<UpdateServiceUserGroupResponse>
    {
        /// <summary>
        /// Sets all four lists to empty instances, so a newly constructed request holds empty lists
        /// rather than null.
        /// </summary>
        public UpdateServiceUserGroup()
        {
            IPRange = new List<string>();
            TimeFrames = new List<TimeFrame>();
            Features = new List<ServiceUserGroupAttribute>();
            Metrics = new List<ServiceUserGroupAttribute>();
        }

        [DataMember]
        public virtual Guid ServiceUserGroupGuid { get; set; }

        [DataMember]
        public virtual string Type { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        /// <summary>
        /// Entries are plain strings; no range format is enforced at this layer.
        /// </summary>
        [DataMember]
        public virtual List<string> IPRange { get; set; }

        /// <summary>
        /// Each TimeFrame pairs an integer day with start and end times held as strings.
        /// </summary>
        [DataMember]
        public virtual List<TimeFrame> TimeFrames { get; set; }

        /// <summary>
        /// Features and Metrics share the ServiceUserGroupAttribute type and are told apart only by
        /// which list holds them.
        /// </summary>
        [DataMember]
        public virtual List<ServiceUserGroupAttribute> Features { get; set; }

        [DataMember]
        public virtual List<ServiceUserGroupAttribute> Metrics { get; set; }
    }

    #endregion
}

/*
 * Request with no members for GET /settings/groups, answered with GetSettingGroupsResponse.
 */
namespace ZendaVo.API.ServiceModel
{
    using System.Runtime.Serialization;
    using ServiceStack;

    [DataContract]
    [Route("/settings/groups", "GET")]
    public class GetSettingGroups : IReturn<GetSettingGroupsResponse>
    {
    }
}

/*
 * Reply holding a list of SettingGroup objects, and the constructor starts that list empty so a
 * newly built reply has an empty list rather than null.
 */
namespace ZendaVo.API.ServiceModel
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class GetSettingGroupsResponse : BaseResponse
    {
        public GetSettingGroupsResponse()
        {
            SettingGroups = new List<SettingGroup>();
        }

        [DataMember]
        public virtual List<SettingGroup> SettingGroups { get; set; }
    }
}

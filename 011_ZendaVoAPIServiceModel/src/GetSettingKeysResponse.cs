/*
 * Reply carrying SettingKey entries, whose constructor creates an empty list so a new reply has
 * zero keys instead of null.
 */
namespace ZendaVo.API.ServiceModel
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class GetSettingKeysResponse : BaseResponse
    {
        public GetSettingKeysResponse()
        {
            SettingKeys = new List<SettingKey>();
        }

        [DataMember]
        public virtual List<SettingKey> SettingKeys { get; set; }
    }
}

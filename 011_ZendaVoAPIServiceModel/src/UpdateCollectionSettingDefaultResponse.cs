/*
 * Reply to UpdateCollectionSettingDefault; it adds nothing to BaseResponse.
 */
using System.Runtime.Serialization;

using ZendaVo.API.ServiceModel.Enumerations;


namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class UpdateCollectionSettingDefaultResponse : BaseResponse
    {
    }
}

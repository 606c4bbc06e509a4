/*
 * Admin account states numbered from 1, so the default zero value matches no member.
 */
namespace ZendaVo.API.ServiceModel.Enumerations
{
    public enum AdminUserStatusEnum
    {
        Active = 1,
        Disabled = 2
    }
}

/*
 * Service user states numbered from 1, so default zero is unnamed; UserUsage.Status uses this
 * type.
 */
namespace ZendaVo.API.ServiceModel.Enumerations
{
    public enum ServiceUserStatusEnum
    {
        Active = 1,
        Disabled = 2
    }
}

/*
 * Two service user group types; Professional is zero, so it is the default value.
 */
namespace ZendaVo.API.ServiceModel.Enumerations
{
    public enum ServiceUserGroupEnum
    {
        Professional = 0,
        Guest = 1
    }
}

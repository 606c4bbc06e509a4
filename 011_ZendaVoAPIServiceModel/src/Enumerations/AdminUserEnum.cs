/*
 * Admin account tiers, each pinned to an explicit integer starting at zero.
 */
namespace ZendaVo.API.ServiceModel.Enumerations
{
    public enum AdminUserEnum
    {
        SuperUser = 0,
        Partner = 1,
        Reseller = 2,
        Service = 3
    }
}

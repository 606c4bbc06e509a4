/*
 * Site states numbered from 1, leaving the default zero value without a member name.
 */
namespace ZendaVo.API.ServiceModel.Enumerations
{
    public enum SiteStatus
    {
        Active = 1,
        Disabled = 2
    }
}

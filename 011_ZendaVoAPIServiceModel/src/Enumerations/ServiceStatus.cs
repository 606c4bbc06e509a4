/*
 * Service states with fixed integers; values 6 to 8 are unassigned, so casting them yields an
 * unnamed enum value.
 */
namespace ZendaVo.API.ServiceModel.Enumerations
{
    public enum ServiceStatus
    {
        Blocked = 0,
        AccountCancelled = 1,
        AccountSuspended = 2,
        Provisioning = 3,
        TrialExpired = 4,
        TrialActive = 5,
        DemoAccount = 9,
        CertifiedSecure = 10
    }
}

/*
 * Categories of service URL, numbered consecutively from 0 to 8 by explicit values.
 */
namespace ZendaVo.API.ServiceModel.Enumerations
{
    public enum ServiceUrlType
    {
        MessagingApi = 0,
        Webmail = 1,
        ToolbarServices = 2,
        GatewaySettings = 3,
        AdminConsole = 4,
        MelraRiaAPI = 5,
        Webapp = 6,
        IdProxy = 7,
        IdProxyLogout = 8
    }
}

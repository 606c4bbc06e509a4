/*
 * A request with no fields that a ServiceStack typed client sends, with ConfirmAliasResponse as
 * its reply.
 */
using System.Runtime.InteropServices;
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    [ComVisible(false)]
    public class ConfirmAlias : IReturn<ConfirmAliasResponse>
    {
    }

    [ComVisible(false)]
    public class ConfirmAliasResponse
    {
    }
}

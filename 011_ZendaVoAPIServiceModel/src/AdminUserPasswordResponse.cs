/*
 * Empty reply returned by ChangeAdminUserPassword; the outcome is reported only through
 * ResponseStatus.
 */
using System.Runtime.Serialization;

namespace ZendaVo.API.ServiceModel
{
    [DataContract]
    public class AdminUserPasswordResponse : BaseResponse
    {
    }
}

/*
 * A response carrying only a ServiceStack ResponseStatus, through IZendaVoResponse.
 */
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    public class GenericResponse : IZendaVoResponse
    {
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
}

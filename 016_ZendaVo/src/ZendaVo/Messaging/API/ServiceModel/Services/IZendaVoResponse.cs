using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    /// <summary>
    /// A response that reports errors through its ResponseStatus; null means success.
    /// </summary>
    public interface IZendaVoResponse
    {
        ResponseStatus ResponseStatus { get; set; }
    }
}

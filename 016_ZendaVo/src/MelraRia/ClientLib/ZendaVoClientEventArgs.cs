using System;
using System.Net;
using ZendaVo.Messaging.API.ServiceModel.Services;

namespace MelraRia.ClientLib
{
    /// <summary>
    /// Passed to BeforeExecute, which runs before every request that does not skip the handlers.
    /// </summary>
    public class ZendaVoClientBeforeExecuteEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Passed to ExecuteError when the service answers with a numeric error code. The handler sets
    /// RetryImmediately to have the request sent once more, and UseCacheOnly to have a cached
    /// answer returned instead of the error when there is one.
    /// </summary>
    public class ZendaVoClientErrorEventArgs : EventArgs
    {
        public bool RetryImmediately { get; set; }

        public bool UseCacheOnly { get; set; }

        public int ErrorCode { get; set; }

        /// <summary>
        /// The session token the failed request was sent with.
        /// </summary>
        public string SessionToken { get; set; }

        public string Resource { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    /// Passed to ExecuteErrorStatic, raised for every client on an API error.
    /// </summary>
    public class StaticZendaVoClientErrorEventArgs : EventArgs
    {
        public int ErrorCode { get; set; }

        public HttpStatusCode StatusCode { get; set; }

        public bool RetryImmediately { get; set; }
    }

    /// <summary>
    /// Passed to AfterExecuteStatic with the request sent and the response object read back.
    /// </summary>
    public class AfterExecuteEventArgs : EventArgs
    {
        public object Request { get; private set; }

        public object Response { get; private set; }

        public AfterExecuteEventArgs(object request, object response)
        {
            Request = request;
            Response = response;
        }
    }

    /// <summary>
    /// Raised when the service reports new settings versions; a null member did not change.
    /// </summary>
    public class SessionSettingsChangedEventArgs : EventArgs
    {
        public GetServiceSettingsResponse NewServiceSettings { get; private set; }

        public GetUserSettingsResponse NewUserSettings { get; private set; }

        public SessionSettingsChangedEventArgs(GetServiceSettingsResponse newServiceSettings, GetUserSettingsResponse newUserSettings)
        {
            NewServiceSettings = newServiceSettings;
            NewUserSettings = newUserSettings;
        }
    }
}

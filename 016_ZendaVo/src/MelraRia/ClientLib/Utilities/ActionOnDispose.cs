using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace MelraRia.ClientLib.Utilities
{
#if ZENDAVO_ACTIONONDISPOSE // left out: 017's torvelia.Client.ToolbarUi.Utilities.ActionOnDispose is built
    /// <summary>
    /// Runs the given action at most once, on the first Dispose call.
    /// </summary>
    internal class ActionOnDispose : IDisposable
    {
        private Action disposeAction;

        public ActionOnDispose(Action a)
        {
            disposeAction = a;
        }

        public void Dispose()
        {
            if (disposeAction != null)
            {
                disposeAction();
                disposeAction = null;
            }
        }
    }
#endif

    public static class SslHandler
    {
        private static Boolean _bSSLHandlerConfigured;
        /// <summary>
        /// Runs only once per process, though the check is not locked. Sets the TLS versions and
        /// accepts a server certificate only when there are no policy errors.
        /// </summary>
        public static void Configure()
        {
            if (!_bSSLHandlerConfigured)
            {
                _bSSLHandlerConfigured = true;

                // http://stackoverflow.com/questions/24682825/the-ssl-connection-could-not-be-established
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // Other validation callbacks added later are also called, and the last one's
                // result decides.
                ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, sslPolicyErrors) =>
                {
                    return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
                };
            }
        }

    }
}

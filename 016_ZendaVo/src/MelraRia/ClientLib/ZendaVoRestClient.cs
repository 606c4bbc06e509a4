/*
 * Extension helpers for ServiceStack response statuses. They read a numeric error code, or throw a
 * ZendaVoServicesException when the status reports errors. Before throwing, they log the failing
 * request with sensitive parameter values masked.
 */
using ServiceStack;
using System;
using System.Linq;
using RestSharp;
using NLog;
using RestSharp.Authenticators;
using ResponseStatus = ServiceStack.ResponseStatus;

namespace MelraRia.ClientLib
{
    public static class ZendaVoRestClient
    {
        static Logger logger = LogManager.GetCurrentClassLogger();

        static readonly string[] sensitiveParameters = { "token", "password", "secret", "authorization", "cookie" };

        public static int GetErrorCode(this ResponseStatus status)
        {
            // A missing status gives -1. An empty or non-numeric ErrorCode gives 0, because
            // TryParse leaves 0 when it fails.
            if (status == null)
                return -1;

            int code = 0;
            int.TryParse(status.ErrorCode, out code);

            return code;
        }

        public static void ThrowIfErrors(this ResponseStatus status, object data = null, IRestResponse response = null)
        {
            if (status == null)
                return;

            // Either a top-level error code or at least one field error counts as failure.
            if (!string.IsNullOrEmpty(status.ErrorCode) || (status.Errors != null && status.Errors.Count > 0))
            {
                if (response != null)
                    logger.Info("Request that failed was for resource {0}. \nRequest data: {1}. \nResponse {2}.", 
                        response.Request.Resource, string.Join("\n", response.Request.Parameters.Select(p => "{" + $"{p.Name}," + $"{LoggableValue(p)}" + "}")),
                        response.Content);

                throw new ZendaVoServicesException(status, data);
            }
        }

        static object LoggableValue(Parameter p)
        {
            var name = p.Name ?? string.Empty;
            // Matching is a case-insensitive substring test. A parameter named
            // "AuthenticationToken" contains "token", so it is logged as "***".
            return sensitiveParameters.Any(s => name.IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0) ? "***" : p.Value;
        }
    }
}

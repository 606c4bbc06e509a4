using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RestSharp;
using ServiceStack;
using MelraRia.ClientLib.Extensions;

namespace MelraRia.ClientLib
{
    public partial class ZendaVoClient
    {
        /// <summary>
        /// Sends one request and reads its answer, at most twice. Before each attempt the
        /// BeforeExecute handler is awaited; on an API error ExecuteError and ExecuteErrorStatic may
        /// ask for the second attempt (RetryImmediately) or, with UseCacheOnly, for the cached
        /// answer. A timeout raises ConnectionTimeout, whose handler may ask for a retry. The answer
        /// is handed to onData when it holds no error, then goes through HandleResponse
        /// (re-authentication, settings versions, errors) and is cached when cacheResult allows it.
        /// </summary>
        private async Task<ZendaVoClientResult<T>> RunTask<T>(IReturn<T> requestDto, Method method, CancellationToken token,
            IEnumerable<Tuple<string, string>> headers, bool cacheResult, bool returnCachedOnFail, bool ignoreApiErrors,
            bool throwAllErrors, bool skipBeforeAndErrorHandlers, Action<T> onData)
        {
            IRestResponse response = null;
            T data = default(T);
            ServiceStack.ResponseStatus status = null;
            var cacheableError = false;
            var dataHandled = false;
            var noCache = false;

            for (var i = 0; i < 2; i++)
            {
                if (!skipBeforeAndErrorHandlers && BeforeExecute != null)
                    await BeforeExecute(this, new ZendaVoClientBeforeExecuteEventArgs());

                var request = ToRequest(requestDto, method);
                if (headers != null)
                    foreach (var header in headers)
                        request.AddHeader(header.Item1, header.Item2);

                logger.Info("Calling {0}{1}  [{2}]", BaseUrl, request.Resource, requestDto.GetType().Name);
                response = await ExecuteTaskAsync(request, token).ConfigureAwait(false);
                token.ThrowIfCancellationRequested();

                if (response.ResponseStatus == RestSharp.ResponseStatus.TimedOut)
                {
                    var timeoutArgs = new TimeoutEventArgs();
                    ConnectionTimeout?.Invoke(this, timeoutArgs);
                    if (timeoutArgs.Retry && i < 1)
                        continue;
                }

                // A failed exchange may be answered from the cache.
                if (response.ErrorException != null && returnCachedOnFail && TryCache(requestDto, ref noCache) is ZendaVoClientResult<T> cached)
                    return cached;

                if (response.ResponseStatus != RestSharp.ResponseStatus.Completed)
                    throw new ZendaVoClientException(response.ResponseStatus, response.StatusCode, this, response.ErrorMessage);

                if (!skipBeforeAndErrorHandlers)
                {
                    var errorArgs = CheckForErrors<T>(response, GetSessionTokenFromRequest(request), request.Resource);
                    if (errorArgs != null)
                    {
                        if (ExecuteError != null)
                            await ExecuteError(this, errorArgs);

                        var staticArgs = new StaticZendaVoClientErrorEventArgs
                        {
                            ErrorCode = errorArgs.ErrorCode,
                            StatusCode = response.StatusCode,
                            RetryImmediately = false
                        };
                        ExecuteErrorStatic?.Invoke(this, staticArgs);

                        if (errorArgs.UseCacheOnly && TryCache(requestDto, ref noCache) is ZendaVoClientResult<T> cachedOnError)
                            return cachedOnError;

                        if ((errorArgs.RetryImmediately || staticArgs.RetryImmediately) && !errorArgs.UseCacheOnly && i < 1)
                        {
                            VerifyBaseUrl();
                            continue;
                        }
                    }
                }

                data = response.GetData<T>();
                // A successful answer is handed on before HandleResponse, so a new session token
                // (Login, Authenticate) is in place for the settings it may fetch.
                if (!dataHandled && TryGetResponse<T>(response) == null)
                {
                    onData?.Invoke(data);
                    dataHandled = true;
                }
                var done = await HandleResponse<T>(response, i < 1, token, ignoreApiErrors, throwAllErrors);

                status = data != null ? data.GetResponseStatus() : null;
                if (status != null && !string.IsNullOrEmpty(status.ErrorCode) && CacheableErrors.Contains(status.ErrorCode))
                {
                    cacheableError = true;
                    logger.Info("Error code {0} returned. Caching result.", status.ErrorCode);
                    break;
                }

                if (done)
                    break;
            }

            CacheAnswer(requestDto, data, status, cacheableError, cacheResult);

            if (!dataHandled)
                onData?.Invoke(data);

            return new ZendaVoClientResult<T>(data, false, response?.Headers);
        }
    }
}

/*
 * Per-thread operation id, copied to child threads and cleared afterwards.
 */
using System;

namespace galvadex.Server.Context
{
    public static class RequestContext
    {
        [ThreadStatic]
        public static Guid? OperationGuid;
    }
}

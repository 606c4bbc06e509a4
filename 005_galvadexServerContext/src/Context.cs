using System;
using System.Collections.Generic;
using System.Threading;

namespace galvadex.Server.Context
{
    /// <summary>
    /// Coordinates the thread-scoped state of VPSContext, PortalContext, UserContext and
    /// RequestContext so that a worker thread can inherit it.
    /// </summary>
    public class Context
    {
        /// <summary>
        ///     Sets the ThreadServiceKey of all Context classes to null.
        /// </summary>
        public static void ClearThreadData()
        {
            // This resets the per-thread keys and the operation ID. The thread-type flags that
            // Init set are left as they are, so CurrentContextType stays Thread on this thread.
            VPSContext.ThreadServiceKey = null;
            PortalContext.ThreadServiceKey = null;

            RequestContext.OperationGuid = null;
        }

        /// <summary>
        ///     Starts a new thread with all contexts taken from the parent thread, using ContextType.Thread.
        /// </summary>
        /// <param name="action">Delegate for function to execute on the new thread.</param>
        public static void StartThreadWithContext(Action action)
        {
            // grab current contexts
            string vpsServiceKey = VPSContext.CurrentContextKey;
            string portalServiceKey = PortalContext.CurrentContextKey;
            // The worker receives the same dictionary object, not a copy, so changes made on
            // either thread are seen by the other.
            Dictionary<string, string> userContextData = UserContext.Settings.Data;
            Guid? operationGuid = RequestContext.OperationGuid;

            var threadStart = new Thread(new ThreadStart(() =>
                {
                    try
                    {
                        // Thread type is set before the key so that the key setter writes into
                        // ThreadServiceKey. A null key falls back to the default key.
                        VPSContext.Init(ContextType.Thread, vpsServiceKey);
                        PortalContext.Init(ContextType.Thread, portalServiceKey);
                        UserContext.Settings.Data = userContextData;
                        RequestContext.OperationGuid = operationGuid;

                        // An exception thrown here still reaches the finally block. After that it
                        // is unhandled on the worker thread.
                        action();
                    }
                    finally
                    {
                        // The thread-static keys and the operation ID are reset on this thread
                        // whether the action succeeds or throws.
                        ClearThreadData();
                    }
                }));
            // This returns at once without waiting. The thread is created as a foreground thread,
            // so it can keep the process alive.
            threadStart.Start();
        }
    }
}

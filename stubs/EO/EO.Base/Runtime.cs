// Stand-in for EO.Base (browser runtime, not obtainable): the process-wide settings and the error event of
// the browser runtime. No browser is rebuilt here, so no worker process is started.
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("EO.WebBrowser")]

namespace EO.Base
{
    public static class Runtime
    {
        /// <summary>Whether the worker executable is used instead of the default process model.</summary>
        public static bool EnableEOWP { get; set; }

        /// <summary>Raised when the runtime meets an error it cannot hand to a caller.</summary>
        public static event EventHandler<ExceptionEventArgs> Exception;

        /// <summary>Names the worker executable the runtime would start its browser processes with (none here).</summary>
        public static void InitWorkerProcessExecutable(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) throw new ArgumentNullException(nameof(fileName));
        }

        internal static void RaiseException(object sender, Exception error)
        {
            Exception?.Invoke(sender, new ExceptionEventArgs(error));
        }
    }

    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception error)
        {
            ErrorException = error;
        }

        public Exception ErrorException { get; private set; }
    }
}

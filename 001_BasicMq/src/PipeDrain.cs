using System;
using System.IO.Pipes;

namespace BasicMq
{
    /// <summary>
    /// WaitForPipeDrain where the platform has it. Mono on Linux throws
    /// PlatformNotSupportedException for it; there the pipe's own buffer does the pacing.
    /// </summary>
    internal static class PipeDrain
    {
        internal static void WaitForDrain(this PipeStream pipe)
        {
            try
            {
                pipe.WaitForPipeDrain();
            }
            catch (PlatformNotSupportedException)
            {
            }
        }
    }
}

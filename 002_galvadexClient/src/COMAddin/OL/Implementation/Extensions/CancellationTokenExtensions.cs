using System.Threading;
using System.Threading.Tasks;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
    public static class CancellationTokenExtensions
    {
        /// <summary>
        /// A task that completes (as cancelled) when the token is cancelled; used with
        /// <see cref="Task.WhenAny(Task[])"/> to stop waiting.
        /// </summary>
        public static Task AsTask(this CancellationToken token)
        {
            var tcs = new TaskCompletionSource<bool>();
            if (token.IsCancellationRequested)
            {
                tcs.TrySetCanceled(token);
            }
            else
            {
                token.Register(() => tcs.TrySetCanceled(token));
            }
            return tcs.Task;
        }
    }
}

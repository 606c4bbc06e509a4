/*
 * Lets one caller at a time run an async callback, while callers that arrive during that run share
 * its outcome instead of starting their own. Enter claims a flag with compare-exchange. The winner
 * runs the callback, completes the shared TaskCompletionSource with its result or exception, swaps
 * in a fresh source and clears the flag. Callers that lose await the source they read on entry.
 * Wait never runs a callback: it returns true when no run is in progress, or awaits the current
 * run's result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace galvadex.Client.COMAddin.OL.Implementation.Async
{
    public class AsyncGate
    {
        /// <summary>
        /// 1 while a callback is running, 0 otherwise.
        /// </summary>
        private int mutex = 0;
        /// <summary>
        /// Only tags log lines. Interlocked.Add returns the new value, so the first id logged is 2.
        /// </summary>
        private long nextId = 1;
        /// <summary>
        /// Replaced after every run, so each group of waiters sees only the outcome of the run they
        /// joined.
        /// </summary>
        private TaskCompletionSource<bool> callbackResult = new TaskCompletionSource<bool>();

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public async Task<bool> Wait(CancellationToken token)
        {
            long id = Interlocked.Add(ref nextId, 1);

            var pending = Volatile.Read(ref callbackResult);
            if (mutex == 1)
            {
                logger.Info($"#{id} waiting for result.");
                var result = await pending.Task;
                logger.Info($"#{id} done waiting. Result {result}.");
                return result;
            }

            return true;
        }

        public async Task<bool> Enter(Func<Task<bool>> callback, CancellationToken token)
        {
            long id = Interlocked.Add(ref nextId, 1);
            bool result = false;
            var pending = Volatile.Read(ref callbackResult);

            // CompareExchange returns the previous value. 0 means this call switched the flag from
            // 0 to 1 and now owns the gate.
            if (Interlocked.CompareExchange(ref mutex, 1, 0) == 0)
            {
                logger.Info($"#{id} entered gate.");
                try
                {
                    // Captured before the await so the result completes the source this run
                    // started with.
                    var cb = callbackResult;
                    result = await callback();
                    cb.SetResult(result);
                    logger.Info($"#{id} callback succeeded.");
                }
                catch (Exception e)
                {
                    logger.Error(e, $"#{id} error.");
                    // Waiters receive the same exception, and the throw below also passes it to
                    // this caller.
                    callbackResult.SetException(e);
                    callbackResult = new TaskCompletionSource<bool>();
                    mutex = 0;
                    throw;
                }

                // A fresh source must be in place before the flag clears. Otherwise the next
                // winner would call SetResult on an already completed source, which throws.
                callbackResult = new TaskCompletionSource<bool>();
                mutex = 0;
            }
            else
            {
                logger.Info($"#{id} tried enter but another task got in first.");
                // If the winner's callback threw, awaiting here rethrows that exception.
                result = await pending.Task;
            }

            logger.Info($"#{id} mutex: {mutex}.");

            return result;
        }
    }
}

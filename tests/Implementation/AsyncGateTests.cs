using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using galvadex.Client.COMAddin.OL.Implementation.Async;
using Tests.Libs;
using Xunit;

namespace Tests.Implementation
{
    /// <summary>The gate that lets one caller authenticate while the others share its result.</summary>
    public class AsyncGateTests
    {
        public AsyncGateTests() => LibsLog.UseTempFolder();

        /// <summary>A caller that shared a failed run retries at once, while the gate is still closing.</summary>
        [Fact]
        public Task RetryRightAfterAFailedRunSharesThatFailure() => Task.Run(async () =>
        {
            var gate = new AsyncGate();
            var go = new TaskCompletionSource<bool>();
            Task<bool> retry = null;
            var first = gate.Enter(async () => { await go.Task; throw new InvalidDataException(); }, CancellationToken.None);
            var shared = gate.Enter(() => Task.FromResult(true), CancellationToken.None);
            _ = shared.ContinueWith(_ => retry = gate.Enter(() => Task.FromResult(true), CancellationToken.None), TaskContinuationOptions.ExecuteSynchronously);

            go.SetResult(true);

            await Assert.ThrowsAsync<InvalidDataException>(() => first);
            await Assert.ThrowsAsync<InvalidDataException>(() => shared);
            await Assert.ThrowsAsync<InvalidDataException>(() => retry);
            Assert.True(await gate.Enter(() => Task.FromResult(true), CancellationToken.None));
        });
    }
}

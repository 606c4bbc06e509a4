/*
 * Server end of the inbound anonymous pipe: creates an inheritable pipe, hands out its client
 * handle, and reads lines on its own thread into a blocking queue that ReadLine drains. The first
 * line must be the client's HELLO. Until it arrives, other lines are discarded against a 60-second
 * budget that only those discarded lines use up. An empty line or end of stream raises PipeClosed.
 * Dispose cancels the linked token and closes the pipe, which ends the thread.
 */
using NLog;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace BasicMq
{
    public class ServerReader : IReader
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public EventHandler<EventArgs> PipeClosed;


        /// <summary>
        /// Linked into the reading thread's token so that Dispose can stop the thread independently
        /// of the caller's token.
        /// </summary>
        private CancellationTokenSource disposeCancellationSource = new CancellationTokenSource();

        private AnonymousPipeServerStream server;
        private BlockingCollection<string> queue;

        /// <summary>
        /// The pipe and queue are created only once, so repeated calls return the same handle.
        /// </summary>
        private string Create()
        {
            if (server == null)
            {
                // Inheritable so the client handle can be passed on to a child process.
                server = new AnonymousPipeServerStream(PipeDirection.In, HandleInheritability.Inheritable);
                queue = new BlockingCollection<string>();
            }

            return server.GetClientHandleAsString();
        }

        public string Run(CancellationToken token)
        {
            var tokenSourceCombined = CancellationTokenSource.CreateLinkedTokenSource(token, disposeCancellationSource.Token);
            var combinedToken = tokenSourceCombined.Token;

            bool receivedHello = false;
            var handle = Create();
            if (handle != null)
            {
                new Thread(() =>
                {
                    var me = Thread.CurrentThread;
                    // Only the caller's token aborts the thread. Dispose instead closes the
                    // stream, which ends a blocked read through the handlers below.
                    token.Register(() => { me.Abort(); });

                    var timeoutTime = TimeSpan.FromSeconds(60);

                    using (var sr = new StreamReader(server))
                    {
                        while (!combinedToken.IsCancellationRequested)
                        {
                            try
                            {
                                var line = sr.ReadLine();
                                // A line that was read after cancellation is dropped rather than
                                // queued.
                                combinedToken.ThrowIfCancellationRequested();
                                if (string.IsNullOrEmpty(line))
                                {
                                    logger.Trace("Empty line.");
                                    PipeClosed?.Invoke(this, new EventArgs());
                                    return;
                                }

                                logger.Trace("SR: " + line);
                                if (!receivedHello)
                                {
                                    if (line == "HELLO")
                                    {
                                        receivedHello = true;
                                        logger.Info("Received HELLO from Client.");
                                        continue;
                                    }
                                    else
                                    {
                                        // Each non-HELLO line costs 200 ms of the 60-second
                                        // budget, so the 300th such line exhausts it and the
                                        // thread returns; time spent blocked in ReadLine is not
                                        // counted.
                                        Thread.Sleep(TimeSpan.FromMilliseconds(200));
                                        timeoutTime = timeoutTime.Subtract(TimeSpan.FromMilliseconds(200));
                                        if (timeoutTime.TotalMilliseconds <= 0)
                                        {
                                            logger.Error("Timed out waiting for reading pipe to receive HELLO from client.");
                                            return;
                                        }
                                        continue;
                                    }
                                }

                                // Only lines that arrive after HELLO ever reach ReadLine.
                                queue.Add(line, combinedToken);
                            }
                            catch (OperationCanceledException)
                            {
                                logger.Info("SR: Cancelled because QM exited.");
                                return;
                            }
                            catch (ObjectDisposedException)
                            {
                                return;
                            }
                            catch (Exception e)
                            {
                                logger.Error(e);
                                return;
                            }
                        }
                    }
                }).Start();
            }

            return handle;
        }

        public string ReadLine(CancellationToken token)
        {
            return queue.Take(token);
        }

        /// <summary>
        /// Cancels before closing the stream, so the thread sees cancellation when its read ends.
        /// Because the source is set to null, a second Dispose skips the cancel.
        /// </summary>
        public void Dispose()
        {
            disposeCancellationSource?.Cancel();
            disposeCancellationSource = null;
            server?.Dispose();
        }

        /// <summary>
        /// Closes the server's copy of the client handle once the other process has it, so the
        /// server gets end of stream when that process closes its end.
        /// </summary>
        public void DisposeLocalCopyOfClientHandle()
        {
            server.DisposeLocalCopyOfClientHandle();
        }
    }
}

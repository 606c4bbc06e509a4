/*
 * Server end of the outbound anonymous pipe: creates an inheritable pipe, returns its client
 * handle, and on its own thread writes lines taken from a blocking queue that WriteLine fills.
 * Both the caller's token and Dispose stop that thread through one linked token. The caller must
 * pass the handle to the process that will read.
 */
using NLog;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace BasicMq
{
    public class ServerWriter : IWriter
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private CancellationTokenSource disposeCancellationSource = new CancellationTokenSource();

        private AnonymousPipeServerStream server;
        private BlockingCollection<string> queue;

        private string Create()
        {
            if (server == null)
            {
                // Inheritable so the client handle can be passed on to a child process; the pipe
                // and queue are created only once.
                server = new AnonymousPipeServerStream(PipeDirection.Out, HandleInheritability.Inheritable);
                queue = new BlockingCollection<string>();
            }

            return server.GetClientHandleAsString();
        }

        public string Run(CancellationToken token)
        {
            var tokenSourceCombined = CancellationTokenSource.CreateLinkedTokenSource(token, disposeCancellationSource.Token);
            // From here on, token is the linked one, so Dispose's cancel also aborts the thread.
            token = tokenSourceCombined.Token;
            var handle = Create();
            if (handle != null)
            {
                new Thread(() =>
                {
                    try
                    {
                        var me = Thread.CurrentThread;
                        // Aborting on cancellation interrupts a thread that is blocked in Take or
                        // in a write the pipe cannot accept yet.
                        token.Register(() => { me.Abort(); });
                        using (var sw = new StreamWriter(server))
                        {
                            sw.AutoFlush = true;

                            while (!token.IsCancellationRequested)
                            {
                                try
                                {
                                    // On cancellation, Take throws OperationCanceledException,
                                    // which the general handler below logs before ending the loop.
                                    var line = queue.Take(token);
                                    sw.WriteLine(line);
                                    // Where the platform can, waits until the child has read each
                                    // line before taking the next one.
                                    server.WaitForDrain();
                                }
                                catch (ObjectDisposedException)
                                {
                                    // Raised when Dispose closes the pipe while a line is being
                                    // written; the thread ends without logging.
                                    return;
                                }
                                catch (Exception e)
                                {
                                    logger.Error(e);
                                    return;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                }).Start();
            }

            return handle;
        }

        public void WriteLine(string line)
        {
            // Does not block; the line is sent later by the writer thread in the order it was
            // added.
            queue.Add(line);
        }

        public bool IsConnected => server.IsConnected;

        public void Dispose()
        {
            // Closes the pipe first, then cancels, so the thread either fails its pending write or
            // is aborted by the cancellation. The source is set to null so that a second Dispose
            // does not cancel again.
            server?.Dispose();
            disposeCancellationSource?.Cancel();
            disposeCancellationSource = null;
        }

        public void DisposeLocalCopyOfClientHandle()
        {
            // Closes the server's copy of the client handle once the other process holds it, so
            // only that process keeps the reading end open.
            server.DisposeLocalCopyOfClientHandle();
        }
    }
}

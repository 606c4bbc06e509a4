/*
 * Reads lines from the inbound anonymous pipe on its own thread and buffers them in a blocking
 * queue that ReadLine drains. An empty line or the end of the stream is treated as the server
 * closing the pipe, which raises PipeClosed and ends the thread.
 */
using NLog;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace BasicMq
{
    public class ClientReader : IReader
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private PipeStream client;
        private BlockingCollection<string> queue;

        public EventHandler<EventArgs> PipeClosed;

        public void Run(CancellationToken token)
        {
            new Thread(() =>
            {
                var me = Thread.CurrentThread;
                // Cancellation aborts the thread, because a read blocked on the pipe does not
                // watch the token.
                token.Register(() => { me.Abort(); });

                using (var sr = new StreamReader(client))
                {
                    while (!token.IsCancellationRequested)
                    {
                        try
                        {
                            var line = sr.ReadLine();
                            // StreamReader.ReadLine returns null at end of stream, so a closed
                            // pipe and an empty line are handled the same way.
                            if (string.IsNullOrEmpty(line))
                            {
                                logger.Info("Empty line.");
                                PipeClosed?.Invoke(this, new EventArgs());
                                return;
                            }


                            queue.Add(line, token);
                        }
                        catch (ObjectDisposedException)
                        {
                            // Raised when Dispose closes the pipe under a pending read; the thread
                            // ends quietly.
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

        public ClientReader(string pipeHandle)
        {
            // pipeHandle is the string form of a server handle, as returned by
            // AnonymousPipeServerStream.GetClientHandleAsString.
            client = new AnonymousPipeClientStream(PipeDirection.In, pipeHandle);
            queue = new BlockingCollection<string>();
        }

        public string ReadLine(CancellationToken token)
        {
            return queue.Take(token);
        }

        public void Dispose()
        {
            client?.Dispose();
        }
    }
}

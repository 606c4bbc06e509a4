/*
 * Sends lines over the outbound anonymous pipe from its own thread, taking them from a blocking
 * queue that WriteLine fills without blocking. The thread first sends HELLO, which the server's
 * reader requires before it accepts other lines, and then writes queued lines in order until the
 * token is cancelled.
 */
using NLog;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace BasicMq
{
    public class ClientWriter : IWriter
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private PipeStream client;

        private BlockingCollection<string> queue = new BlockingCollection<string>();

        public ClientWriter(string pipeHandle)
        {
            client = new AnonymousPipeClientStream(PipeDirection.Out, pipeHandle);
        }

        public void Run(CancellationToken t)
        {
            new Thread(() =>
            {
                try
                {
                    var writer = new StreamWriter(client);
                    // AutoFlush pushes each line into the pipe at once, so the server can read it
                    // without waiting for a buffer to fill.
                    writer.AutoFlush = true;

                    var me = Thread.CurrentThread;
                    // Cancellation disposes the writer, which closes the pipe stream too, and
                    // aborts the thread so that a blocked Take or write ends.
                    t.Register(() =>
                    {
                        writer.Dispose();
                        me.Abort();
                    });

                    // HELLO is the handshake line that ServerReader waits for before it passes
                    // lines on.
                    writer.WriteLine("HELLO");
                    client.WaitForDrain();
                    logger.Info("Established connection with Server.");

                    while (!t.IsCancellationRequested)
                    {
                        logger.Info("Waiting for something to send.");
                        // On cancellation, Take throws OperationCanceledException, which the
                        // handler below swallows.
                        var s = queue.Take(t);
                        logger.Info("Sending...");
                        writer.WriteLine(s);
                        logger.Info($"Sent {s}");
                        // Where the platform can wait for a drain, blocks until the server has read
                        // the line, so at most one line is in flight; elsewhere the pipe buffers.
                        client.WaitForDrain();
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception e)
                {
                    logger.Error(e, "Client Pipe writer caught an exception.");
                }
            }).Start();
        }

        public void Dispose()
        {
            client?.Dispose();
        }

        public void WriteLine(string line)
        {
            // Lines added before Run, or while a send is in progress, wait in the queue and go out
            // in order.
            queue.Add(line);
        }
    }
}

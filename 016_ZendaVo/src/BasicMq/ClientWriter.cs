/*
 * Sends text lines over the outbound end of an anonymous pipe from a dedicated thread. Callers
 * queue lines or JSON-serialized objects from any thread. Start launches the thread, which sends
 * HELLO first and then writes queued items in order. After each write it waits for the pipe to
 * drain.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.IO;
using System.IO.Pipes;
using NLog;

namespace BasicMq
{
    public class ClientWriter : IDisposable
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private PipeStream client;
        /// <summary>
        /// Hands lines from callers to the sender thread. Items added before Start stay queued and
        /// are sent after HELLO.
        /// </summary>
        private BlockingCollection<string> queue = new BlockingCollection<string>();

        public ClientWriter(string pipeHandle)
        {
            client = new AnonymousPipeClientStream(PipeDirection.Out, pipeHandle);
        }

        public void Start(CancellationToken t)
        {
            new Thread(new ThreadStart(() => {
                try
                {

                    StreamWriter writer = new StreamWriter(client);
                    writer.AutoFlush = true;
                    // Disposing the writer on cancellation also closes the pipe stream beneath it.
                    t.Register(() =>
                    {
                        writer.Dispose();
                    });

                    writer.WriteLine("HELLO");
                    logger.Info("Sent HELLO");

                    client.WaitForPipeDrain();
                    logger.Info("Starting loop.");
                    while (!t.IsCancellationRequested)
                    {
                        logger.Info("Waiting for something to send.");
                        // Take blocks until an item arrives. On cancellation it throws
                        // OperationCanceledException, which the catch below swallows.
                        string item = queue.Take(t);
                        logger.Info("Sending...");
                        writer.WriteLine(item);
                        logger.Info($"Sent {item}");
                        client.WaitForPipeDrain();
                    }
                }
                catch (OperationCanceledException) { }
                catch (Exception e)
                {
                    logger.Error(e, "Client Pipe writer caught an exception.");
                }
            })).Start();
        }
        public void WriteLine(string line)
        {
            queue.Add(line);
        }

        public void WriteObject(object o)
        {
            WriteLine(JsonConvert.SerializeObject(o));
        }

        public void Dispose()
        {
            client?.Dispose();
        }

    }
}

/*
 * Bidirectional, disk-backed message queue between a server and a client process over a pair of
 * anonymous pipes. One Run overload creates the server pipes and returns their client handles; the
 * other opens client pipes from such handles. Both load pending messages from "in" and "out"
 * folders under a base path, then start a loop that moves lines from the reader into inMsgQueue,
 * acknowledging each, and from outMsgQueue to the writer. Outgoing files are deleted when the peer
 * replies !ACK or !ERR; incoming files are deleted when the consumer calls Ack on a message from
 * ReadObject.
 */
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace BasicMq
{
    public class BasicQueue<T>
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// inMsgQueue holds received messages waiting for ReadObject; outMsgQueue holds both our
        /// data messages and our ack/err replies waiting for the writer.
        /// </summary>
        private BlockingCollection<BasicMessage<T>> inMsgQueue = new BlockingCollection<BasicMessage<T>>();
        private BlockingCollection<BasicMessage<T>> outMsgQueue = new BlockingCollection<BasicMessage<T>>();

        /// <summary>
        /// Both tokens are four characters long, which ReadNextLine relies on when it switches on
        /// the first four characters of a command.
        /// </summary>
        private const string ack = "!ACK";
        private const string err = "!ERR";

        private IReader reader;
        private IWriter writer;

        private MessageStore inStore;
        private MessageStore outStore;

        private bool isInitialized = false;
        private CancellationTokenSource closeTokenSource;


        /// <summary>
        /// Releases the server's copies of the pipe client handles so the server side sees the pipe
        /// close when the other end goes away. It only has an effect on a server queue, because the
        /// casts yield null on a client.
        /// </summary>
        public void DisposeLocalCopyOfHandles()
        {
            (writer as ServerWriter)?.DisposeLocalCopyOfClientHandle();
            (reader as ServerReader)?.DisposeLocalCopyOfClientHandle();
        }

        public void Run(string path, CancellationToken token, out string writeHandle, out string readHandle)
        {
            // Stops the loop of any earlier Run before Init clears and reloads the in-memory
            // queues.
            closeTokenSource?.Cancel();
            Init(path);

            var serverReader = reader as ServerReader;
            var serverWriter = writer as ServerWriter;
            
            // Pipes are created only when none exist, which means on the first call or after
            // Close. Otherwise the existing pipes are kept and both handles come back null, so the
            // caller must keep using the handles it received earlier.
            if (serverReader == null || serverWriter == null)
            {
                serverReader = new ServerReader();
                // A close of the inbound pipe is forwarded as this queue's own PipeClosed event.
                serverReader.PipeClosed += (sender, args) => PipeClosed?.Invoke(this, new EventArgs());
                serverWriter = new ServerWriter();
                this.reader = serverReader;
                this.writer = serverWriter;
                writeHandle = serverWriter.Run(token);
                readHandle = serverReader.Run(token);
            }
            else
            {
                logger.Info("Reusing existing QM.");
                writeHandle = null;
                readHandle = null;
            }

            // A new closeTokenSource before the loop starts, so Close may come at any time after Run.
            closeTokenSource = new CancellationTokenSource();
            Task.Run(() => RunQueue(token), token);
        }

        private void Init(string path)
        {
            // The first call creates the folders and stores. Later calls throw away whatever is
            // still queued in memory and reload both queues from the files, so each persisted but
            // unconfirmed message is queued exactly once again.
            if (!isInitialized)
            {
                var pathOut = Path.Combine(path, "out");
                var pathIn = Path.Combine(path, "in");

                Directory.CreateDirectory(pathOut);
                Directory.CreateDirectory(pathIn);

                this.inStore = new MessageStore(pathIn);
                this.outStore = new MessageStore(pathOut);
            }
            else
            {
                logger.Info("New connection, clearing in/out queue, reloading from disc.");

                BasicMessage<T> dump;
                while (inMsgQueue.TryTake(out dump)) ;
                while (outMsgQueue.TryTake(out dump)) ;
            }


            // Files left in "in" are received messages the consumer has not yet acked; files in
            // "out" are sent messages the peer has not yet confirmed.
            foreach (var msg in inStore.ReadAll<T>())
                inMsgQueue.Add(msg);

            foreach (var msg in outStore.ReadAll<T>())
                outMsgQueue.Add(msg);

            isInitialized = true;
        }

        /// <summary>
        /// Client side: opens the pipes from handle strings produced by the server's Run. Unlike
        /// the server overload, it builds new pipes on every call, and a pipe close from the server
        /// also cancels closeTokenSource, which stops this side's RunQueue.
        /// </summary>
        public void Run(string path, CancellationToken token, string writeHandle, string readHandle)
        {
            Init(path);

            var reader = new ClientReader(readHandle);
            var writer = new ClientWriter(writeHandle);

            reader.PipeClosed += (sender, args) =>
            {
                PipeClosed?.Invoke(this, new EventArgs());
                if (!closeTokenSource.IsCancellationRequested)
                    closeTokenSource.Cancel();
            };

            this.reader = reader;
            this.writer = writer;

            reader.Run(token);
            writer.Run(token);

            closeTokenSource = new CancellationTokenSource();
            Task.Run(() => RunQueue(token), token);
        }

        private async Task RunQueue(CancellationToken token)
        {
            // With the linked token, both loops end when either the caller's token or Close
            // cancels.
            token = CancellationTokenSource.CreateLinkedTokenSource(token, closeTokenSource.Token).Token;
                

            // The reader and writer loops run in parallel. Each blocks in ReadLine or Take until a
            // line arrives, and cancellation ends it with OperationCanceledException.
            await Task.WhenAll(
                Task.Run(() =>
                {
                    while (true)
                    {
                        token.ThrowIfCancellationRequested();
                        ReadNextLine(token);
                    }
                }, token),
                Task.Run(() =>
                {
                    while (true)
                    {
                        token.ThrowIfCancellationRequested();
                        WriteNextLine(token);
                    }
                }, token)
            );
        }

        /// <summary>
        /// With persist false, the message lives only in memory. If the process stops before the
        /// message is sent, it is lost, and the peer's later !ACK finds no file to delete, which
        /// MessageStore.Delete only logs.
        /// </summary>
        public void WriteObject(T o, bool persist)
        {
            var id = MessageStore.NextId();
            var msg = new BasicMessage<T>(id, outStore.GetPath(id), o);

            if (persist)
                outStore.Write(msg.Id, msg.Json);

            outMsgQueue.Add(msg);
        }

        /// <summary>
        /// Puts a message back for ReadObject. The file is rewritten only if it still exists, so a
        /// message that was already acked stays off disk.
        /// </summary>
        public void ReEnqueue(BasicMessage<T> msg)
        {
            if (File.Exists(inStore.GetPath(msg.Id)))
                inStore.Write(msg.Id, msg.Json);

            inMsgQueue.Add(msg);
        }

        private void WriteNextLine(CancellationToken token)
        {
            // Each wire line is the 16-character id followed directly by the command or JSON. For
            // example, id "0123456789abcdef" with "!ACK" is sent as "0123456789abcdef!ACK".
            var msg = outMsgQueue.Take(token);
            if (msg.Cmd != null)
                writer.WriteLine($"{msg.Id}{msg.Cmd}");
            else
                writer.WriteLine($"{msg.Id}{msg.Json}");
        }

        private void ReadNextLine(CancellationToken token)
        {
            var line = reader.ReadLine(token);
            if (line == null)
                return;

            string remaining = null;
            // GetId takes the first 16 characters as the id and leaves the body in remaining.
            var id = MessageStore.GetId(line, out remaining);

            // A body starting with "!" is the peer's reply to one of our outgoing messages, and it
            // removes the matching out file. Any other command is silently ignored.
            if (remaining.StartsWith("!"))
            {
                switch (remaining.Substring(0, 4))
                {
                    case ack:
                        outStore.Delete(id);
                        logger.Trace($"received ack for {id}.");
                        break;
                    case err:
                        outStore.Delete(id);
                        // Everything after the four-character "!ERR" is the peer's error text.
                        var msg = remaining.Substring(4);
                        logger.Trace($"received err for {id}, msg: {msg}.");
                        break;
                }

                return;
            }

            try
            {
                var o = JsonConvert.DeserializeObject<T>(remaining);

                logger.Trace($"Added {id} to inMsgQueue.");
                // The message is persisted before it is queued and before it is acked. By the time
                // the peer deletes its copy on !ACK, this side already has the message on disk.
                inStore.Write(id, remaining);
                inMsgQueue.Add(new BasicMessage<T>(id, inStore.GetPath(id), o), token);
                Ack(id);
            }
            catch (Exception e)
            {
                logger.Error(e, $"Cannot read message, skipping: {remaining} | {id} | {line}");

                // A body that fails to deserialize is answered with !ERR carrying the exception
                // text. The peer then deletes its copy, so the message is dropped on both sides.
                Error(id, e.Message);
            }
        }

        private void Ack(string id)
        {
            // The reply reuses the sender's id so the peer can find its out file; default(T) means
            // the reply carries no payload.
            outMsgQueue.Add(new BasicMessage<T>(id, ack, default(T)));
        }

        private void Error(string id, string message)
        {
            outMsgQueue.Add(new BasicMessage<T>(id, err + message, default(T)));
        }

        public BasicMessage<T> ReadObject(CancellationToken token)
        {
            // Blocks until a message is available. The consumer should call Ack on the returned
            // message once it is handled, which deletes its in file.
            var message = inMsgQueue.Take(token);
            logger.Trace($"Read {message.Id} from inMsgQueue.");
            return message;
        }

        public event EventHandler<EventArgs> PipeClosed;

        /// <summary>
        /// Disposing the pipes ends the blocked pipe threads, and cancelling stops RunQueue.
        /// Clearing reader and writer makes the next server Run create fresh pipes.
        /// </summary>
        public void Close()
        {
            if (reader is ServerReader)
                logger.Info("Closing server queue.");
            else
                logger.Info("Closing client queue.");

            writer?.Dispose();
            reader?.Dispose();
            closeTokenSource.Cancel();
            reader = null;
            writer = null;
        }
    }
}

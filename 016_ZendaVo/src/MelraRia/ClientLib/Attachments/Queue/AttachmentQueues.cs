using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using BasicMq;
using NLog;
using ServiceMq;

namespace MelraRia.ClientLib.Attachments.Queue
{
    /// <summary>
    /// The attachment upload queues under one folder. Queue is the pipe queue between the add-in
    /// (Start with out handles, the server side) and the queue monitor (Start with the handles, the
    /// client side); each side keeps its messages in its own subfolder. Accept, Send and
    /// Acknowledge work on the named persisted queues of QueueNames.
    /// </summary>
    public class AttachmentQueues : IDisposable
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private readonly string folder;
        private readonly Dictionary<string, MessageQueue> namedQueues = new Dictionary<string, MessageQueue>();
        private bool running;

        public AttachmentQueue Queue { get; private set; }

        public AttachmentQueues(string folder)
        {
            this.folder = folder;
            Queue = new AttachmentQueue();
            Queue.PipeClosed += (s, a) => running = false;
        }

        /// <summary>
        /// Server side (the add-in). Gives the handles to pass to a new queue monitor, or null for
        /// both when the pipes are already open or could not be made.
        /// </summary>
        public void Start(CancellationToken token, out string writeHandle, out string readHandle)
        {
            writeHandle = null;
            readHandle = null;
            lock (Queue)
            {
                if (running)
                    return;
                try
                {
                    Queue.Run(Path.Combine(folder, "toolbar"), token, out writeHandle, out readHandle);
                    running = writeHandle != null && readHandle != null;
                }
                catch (Exception e)
                {
                    logger.Error(e, "Cannot start the attachment queue.");
                    writeHandle = null;
                    readHandle = null;
                }
            }
        }

        /// <summary>
        /// Client side (the queue monitor), on the handles the add-in passed on the command line.
        /// </summary>
        public void Start(string writeHandle, string readHandle, CancellationToken token)
        {
            lock (Queue)
            {
                Queue.Run(Path.Combine(folder, "monitor"), token, writeHandle, readHandle);
                running = true;
            }
        }

        /// <summary>
        /// Asks the add-in for a new session for the binding and waits for its answer.
        /// </summary>
        public ResetSessionResponse ResetSession(string bindingKey)
        {
            var answer = Queue.ExpectResetSessionResponse();
            Queue.WriteObject(new ClientServiceCommand { ResetSession = new ResetSession { BindingKey = bindingKey } }, false);
            if (!answer.Wait(TimeSpan.FromMinutes(2)))
                throw new TimeoutException($"No new session from the add-in for {bindingKey}.");
            return answer.Result;
        }

        public Message Accept(string queueName, CancellationToken token) => NamedQueue(queueName).Receive(token);

        public void Send(string fromQueue, string toQueue, object item) => NamedQueue(fromQueue).Send(toQueue, item);

        public void Acknowledge(string queueName, Message message) => NamedQueue(queueName).Acknowledge(message);

        private MessageQueue NamedQueue(string name)
        {
            lock (namedQueues)
            {
                if (!namedQueues.TryGetValue(name, out var q))
                    namedQueues[name] = q = new MessageQueue(name, Path.Combine(folder, "queues"));
                return q;
            }
        }

        /// <summary>
        /// Closes the pipes, so that the next Start makes new ones (the add-in's end, when the queue
        /// monitor could not be started on them).
        /// </summary>
        public void Stop()
        {
            lock (Queue)
            {
                if (running)
                    Queue.Close();
                running = false;
            }
        }

        public void Dispose()
        {
            Stop();
            lock (namedQueues)
            {
                foreach (var q in namedQueues.Values)
                    q.Dispose();
                namedQueues.Clear();
            }
        }
    }

    /// <summary>
    /// The pipe queue of ClientServiceCommand. ReadObject hands a ResetSessionResponse to the
    /// oldest ResetSession call waiting for one instead of to the reader.
    /// </summary>
    public class AttachmentQueue : BasicQueue<ClientServiceCommand>
    {
        private readonly ConcurrentQueue<TaskCompletionSource<ResetSessionResponse>> waiting = new ConcurrentQueue<TaskCompletionSource<ResetSessionResponse>>();

        internal Task<ResetSessionResponse> ExpectResetSessionResponse()
        {
            var tcs = new TaskCompletionSource<ResetSessionResponse>(TaskCreationOptions.RunContinuationsAsynchronously);
            waiting.Enqueue(tcs);
            return tcs.Task;
        }

        /// <summary>
        /// Persisted, like the upload commands, so the command outlives a restart.
        /// </summary>
        public void WriteObject(ClientServiceCommand o) => WriteObject(o, true);

        public new BasicMessage<ClientServiceCommand> ReadObject(CancellationToken token)
        {
            while (true)
            {
                var message = base.ReadObject(token);
                var response = message?.Data?.ResetSessionResponse;
                if (response != null && waiting.TryDequeue(out var tcs))
                {
                    message.Ack();
                    tcs.TrySetResult(response);
                    continue;
                }
                return message;
            }
        }
    }
}

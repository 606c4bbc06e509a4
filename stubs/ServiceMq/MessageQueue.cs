// Stand-in for ServiceMq's MessageQueue: a named queue kept as one JSON file per message in a
// folder under a shared root, so queues of other processes on the same root can send to it.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;

namespace ServiceMq
{
    public class MessageQueue : IDisposable
    {
        private readonly string root;
        private readonly string folder;
        private readonly object sync = new object();

        public string Name { get; private set; }

        public MessageQueue(string name, string msgDir)
        {
            Name = name;
            root = msgDir;
            folder = Path.Combine(msgDir, name);
            Directory.CreateDirectory(folder);
            // Messages received but not acknowledged before the last close are due again.
            foreach (var file in Directory.GetFiles(folder, "*.rcv"))
                File.Move(file, Path.ChangeExtension(file, ".msg"));
        }

        /// <summary>
        /// Writes the message into the destination queue's folder; the file appears whole (it is
        /// written under another name and then renamed).
        /// </summary>
        public Guid Send(string destinationQueue, object message)
        {
            var msg = new Message
            {
                Id = Guid.NewGuid(),
                From = Name,
                Destination = destinationQueue,
                Sent = DateTime.UtcNow,
                MessageTypeName = message?.GetType().FullName,
                MessageString = JsonConvert.SerializeObject(message)
            };

            var destination = Path.Combine(root, destinationQueue);
            Directory.CreateDirectory(destination);
            var fileName = $"{msg.Sent.Ticks:D19}-{msg.Id:N}";
            var temp = Path.Combine(destination, fileName + ".tmp");
            File.WriteAllText(temp, JsonConvert.SerializeObject(msg));
            File.Move(temp, Path.Combine(destination, fileName + ".msg"));
            return msg.Id;
        }

        /// <summary>
        /// The oldest message not yet received; waits for one until the token is cancelled. A
        /// received message stays on disk until acknowledged, and is received again by a new
        /// queue on the same folder (after a restart).
        /// </summary>
        public Message Receive(CancellationToken token)
        {
            while (true)
            {
                token.ThrowIfCancellationRequested();
                lock (sync)
                {
                    foreach (var file in Directory.GetFiles(folder, "*.msg").OrderBy(f => f, StringComparer.Ordinal))
                    {
                        var taken = Path.ChangeExtension(file, ".rcv");
                        try
                        {
                            File.Move(file, taken);
                        }
                        catch (IOException)
                        {
                            continue;
                        }
                        var msg = JsonConvert.DeserializeObject<Message>(File.ReadAllText(taken));
                        return msg;
                    }
                }
                token.WaitHandle.WaitOne(200);
            }
        }

        /// <summary>
        /// Removes a received message for good.
        /// </summary>
        public void Acknowledge(Message message)
        {
            foreach (var file in Directory.GetFiles(folder, $"*-{message.Id:N}.*"))
                File.Delete(file);
        }

        public void Dispose()
        {
        }
    }
}

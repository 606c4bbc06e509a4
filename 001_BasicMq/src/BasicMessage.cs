/*
 * Wraps one queued message: an id plus either a protocol command (text starting with "!") or the
 * path of the file that persists it, and, in the generic form, the typed payload with its JSON
 * built on demand. Ack deletes the backing file, so a handled message is not loaded again when the
 * queue reloads its directories.
 */
using Newtonsoft.Json;
using NLog;
using System;
using System.IO;

namespace BasicMq
{
    public class BasicMessage
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private string filePath;

        public string Id { get; private set; }
        public string Cmd { get; private set; }

        internal BasicMessage(string id, string cmdOrFilePath)
        {
            this.Id = id;
            // Values starting with "!" (such as "!ACK" or "!ERR" followed by error text) are
            // commands; any other value is a file path. For data messages, Cmd stays null, and
            // WriteNextLine relies on that to choose the JSON body.
            if (cmdOrFilePath.StartsWith("!"))
                this.Cmd = cmdOrFilePath;
            else
                this.filePath = cmdOrFilePath;
        }

        public void Ack()
        {
            // Command messages have no path, and File.Exists returns false for null. Non-persisted
            // messages have no file either, so Ack does nothing for both.
            if (!File.Exists(filePath))
                return;

            try
            {
                File.Delete(filePath);
            }
            catch (Exception e)
            {
                logger.Error(e, $"Cannot delete msg file: {filePath}");
            }
        }
    }

    public class BasicMessage<T> : BasicMessage
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public T Data { get; private set; }

        private string json = null;
        public string Json
        {
            get
            {
                // Serialized once on first access and then cached; Data is only set in the
                // constructor, so the cache cannot go stale.
                if (json == null)
                {
                    json = JsonConvert.SerializeObject(Data);
                }
                return json;
            }
        }

        internal BasicMessage(string id, string filePath, T data) : base(id, filePath)
        {
            this.Data = data;
        }
    }
}

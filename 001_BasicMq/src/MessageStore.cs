/*
 * Persists messages as one file per id, named id.txt inside a single folder, holding the message
 * JSON. Its static helpers create random ids and split an id off an incoming line. BasicQueue
 * keeps one store for received messages and one for sent ones.
 */
using NLog;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace BasicMq
{
    internal class MessageStore
    {
        private readonly string path;
        private static Logger logger = LogManager.GetCurrentClassLogger();

        static Random random = new Random();
        static byte[] id_buffer = new byte[8];

        internal MessageStore(string path)
        {
            this.path = path;
        }

        internal static string NextId()
        {
            // Eight random bytes become 16 lowercase hex characters. BitConverter gives "0A-1B-…",
            // and removing the dashes and lowercasing yields "0a1b…", which is exactly the 16
            // characters GetId cuts off.
            random.NextBytes(id_buffer);

            var id = BitConverter.ToString(id_buffer);
            return id.Replace("-", "").ToLower();
        }

        internal static string GetId(string line, out string remaining)
        {
            // Assumes the line starts with the 16-character id as written by WriteNextLine.
            var id = line.Substring(0, 16);
            remaining = line.Substring(16);

            return id;
        }

        public string GetPath(string id)
        {
            return Path.Combine(path, $"{id}.txt");
        }

        public void Write(string id, string line)
        {
            var filePath = GetPath(id);
            try
            {
                // StreamWriter overwrites an existing file, so writing the same id again replaces
                // its body.
                using (var sw = new StreamWriter(filePath))
                {
                    sw.WriteLine(line);
                    sw.Close();
                }
            }
            catch (Exception e)
            {
                // Write failures are only logged, so the message still proceeds in memory but will
                // not survive a restart.
                logger.Error(e, "Couldn't write message file.");
            }
        }
        
        /// <summary>
        /// Lazily yields one message per file, using the file name as the id. Files that cannot be
        /// read or parsed are logged, skipped and left on disk.
        /// </summary>
        public IEnumerable<BasicMessage<T>> ReadAll<T>()
        {
            var dir = new DirectoryInfo(path);
            foreach (var file in dir.GetFiles())
            {
                T data = default(T);
                var id = Path.GetFileNameWithoutExtension(file.FullName);
                try
                {
                    string json = null;
                    using (var sr = new StreamReader(file.FullName))
                    {
                        json = sr.ReadToEnd();
                        sr.Close();
                    }
                    data = JsonConvert.DeserializeObject<T>(json);
                }
                catch (Exception e)
                {
                    logger.Error(e, "Can't read file.");
                    continue;
                }

                yield return new BasicMessage<T>(id, GetPath(id), data);
            }
        }

        public void Delete(string id)
        {
            var filePath = GetPath(id);
            if (File.Exists(filePath))
            {
                try
                {
                    File.Delete(filePath);
                }
                catch (Exception e)
                {
                    logger.Error(e, "Can't delete file.");
                    // Rethrows, so a failed delete propagates into the caller's loop.
                    throw;
                }
            }
            else
            {
                // A missing file, for example an ack for a message sent without persistence, is
                // only logged.
                logger.Error($"Cannot find file {filePath}.");
            }
        }
    }
}

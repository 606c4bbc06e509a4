/*
 * Reads newline-delimited text from the inbound end of an anonymous pipe, opened from a handle
 * string, and can deserialize each line as JSON into a requested type.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;

namespace BasicMq
{
    public class ClientReader : IDisposable
    {
        private PipeStream client;
        private StreamReader reader;
        public ClientReader(string pipeHandle)
        {
            client = new AnonymousPipeClientStream(PipeDirection.In, pipeHandle);
            reader = new StreamReader(client);
        }
        public string ReadLine()
        {
            return reader.ReadLine();
        }

        /// <summary>
        /// Each object must arrive as one whole JSON line, since exactly one line is read per call.
        /// </summary>
        public T ReadObject<T>()
        {
            return JsonConvert.DeserializeObject<T>(ReadLine());
        }
        public void Dispose()
        {
            client?.Dispose();
        }
    }
}

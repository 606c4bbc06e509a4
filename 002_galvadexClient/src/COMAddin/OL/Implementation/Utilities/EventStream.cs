/*
 * A pass-through stream that forwards every member to the wrapped stream. Only Write adds to a
 * running byte count and raises BytesWritten with the new total. Reads, seeks and position changes
 * leave the count alone. Disposing flushes the wrapped stream but does not dispose it, so the
 * caller still owns it.
 */
using System;
using System.IO;

namespace galvadex.Client.COMAddin.OL.Implementation.Utilities
{
    /// <summary>
    /// Event data for <see cref="EventStream.BytesWritten"/>: the total number of bytes written so far.
    /// </summary>
    public class BytesWrittenEventArgs : EventArgs
    {
        public BytesWrittenEventArgs(long bytesWritten)
        {
            BytesWritten = bytesWritten;
        }

        public long BytesWritten { get; private set; }
    }

    /// <summary>
    /// Write-through stream over another stream that reports the running total of bytes written
    /// after each write, for download progress.
    /// </summary>
    public class EventStream : Stream
    {
        private readonly Stream inner;
        /// <summary>
        /// This is the sum of all counts passed to Write; Seek, SetLength and setting Position
        /// never change it.
        /// </summary>
        private long written;

        public event EventHandler<BytesWrittenEventArgs> BytesWritten;

        public EventStream(Stream inner)
        {
            this.inner = inner;
        }

        public override bool CanRead => inner.CanRead;
        public override bool CanSeek => inner.CanSeek;
        public override bool CanWrite => inner.CanWrite;
        public override long Length => inner.Length;

        public override long Position
        {
            get => inner.Position;
            set => inner.Position = value;
        }

        public override void Flush() => inner.Flush();

        /// <summary>
        /// Bytes read are not counted.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count) => inner.Read(buffer, offset, count);

        public override long Seek(long offset, SeekOrigin origin) => inner.Seek(offset, origin);

        public override void SetLength(long value) => inner.SetLength(value);

        public override void Write(byte[] buffer, int offset, int count)
        {
            inner.Write(buffer, offset, count);
            // The count is added only after the inner write returns. A write that throws is
            // therefore not counted. For example, writes of 4096 and then 1000 bytes report 4096
            // and then 5096.
            written += count;
            // Handlers run synchronously on the writing thread before Write returns.
            BytesWritten?.Invoke(this, new BytesWrittenEventArgs(written));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the flush is done here; the base Dispose does not close the wrapped stream.
                inner.Flush();
            }
            base.Dispose(disposing);
        }
    }
}

/*
 * Sink for whole protocol lines; Dispose releases the underlying pipe.
 */
using System;

namespace BasicMq
{
    public interface IWriter : IDisposable
    {
        void WriteLine(string line);
    }
}

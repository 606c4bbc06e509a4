/*
 * Source of whole protocol lines; ReadLine blocks until a line arrives or the token is cancelled.
 */
using System;
using System.Threading;

namespace BasicMq
{
    public interface IReader : IDisposable
    {
        string ReadLine(CancellationToken token);
    }
}

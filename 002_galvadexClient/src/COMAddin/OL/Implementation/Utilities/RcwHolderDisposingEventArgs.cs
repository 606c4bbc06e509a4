using System;

namespace galvadex.Client.COMAddin.OL.Implementation.Utilities
{
    /// <summary>
    /// Raised by <see cref="RcwHolder{T}"/> when it is disposed; carries the holder's id so the
    /// factory can drop it from its registry.
    /// </summary>
    public class RcwHolderDisposingEventArgs : EventArgs
    {
        public RcwHolderDisposingEventArgs(long id)
        {
            Id = id;
        }

        public long Id { get; private set; }
    }
}

/*
 * Exception carrying a numeric error code fixed at construction and an optional pen info record
 * attached within the assembly.
 */
using System;

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    internal class MessageRetrieverException : Exception
    {
        public int ErrorCode { get; private set; }
        public CAuthPenInfo PenInfo { get; internal set; }

        public MessageRetrieverException(int errCode)
        {
            this.ErrorCode = errCode;
        }
    }
}

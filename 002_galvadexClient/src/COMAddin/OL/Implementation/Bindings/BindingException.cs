/*
 * Exception that carries the SecureAccountBinding an operation failed for, a numeric error code
 * and an optional dialog title beside the message. The registration key and selection token can
 * still be set after it is constructed.
 */
using System;
using System.Threading;
using galvadex.Client.COMAddin.OL.Implementation.Activations;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;

namespace galvadex.Client.COMAddin.OL.Implementation.Bindings
{
    public class BindingException : Exception
    {
        public SecureAccountBinding Binding { get; private set; }

        public int ErrorCode { get; private set; }
        public RegistrationConfirmationInfo RegistraionConfirmationKey { get; set; }

        public CancellationToken SelectionToken { get; set; }

        public string Title { get; }

        public BindingException(SecureAccountBinding binding, int errCode, string message) : base(message)
        {
            ErrorCode = errCode;
            Binding = binding;
        }

        /// <summary>
        /// Chains to the three-argument constructor, so binding, code and message are set before
        /// Title.
        /// </summary>
        public BindingException(SecureAccountBinding binding, int errCode, string message, string title) : this(binding, errCode, message)
        {
            Title = title;
        }
    }
}

/*
 * Carries an integer error code plus either a message text or a message code, each set once by a
 * constructor; when only a code is given, the text comes from the ErrorCodes description lookup.
 */
using System;
using MelraRia.Common.ErrorCodes;

namespace galvadex.Exceptions
{
	public class ErrorException : ApplicationException
	{
		public int ErrorCode { get; private set; }
		public int ErrorMessageCode { get; private set; }
		public string ErrorMessage { get; private set; }

		public ErrorException(int errorCode)
		{
			ErrorCode = errorCode;
			ErrorMessage = ErrorCodes.GetErrorDescription(ErrorCode);
		}

		public ErrorException(int errorCode, string errorMessage)
		{
			ErrorCode = errorCode;
			ErrorMessage = errorMessage;
		}

        public ErrorException(int errorCode, int errorMessageCode)
        {
            ErrorCode = errorCode;
            ErrorMessageCode = errorMessageCode;
        }
	}
}

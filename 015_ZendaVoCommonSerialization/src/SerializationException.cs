/*
 * Wraps a caught exception, exposing it through OriginalException rather than as the base's
 * InnerException.
 */
using System;

namespace ZendaVo.Common.Serialization
{
	public class SerializationException : Exception
	{
		public Exception OriginalException { get; private set; }

		internal SerializationException(Exception originalException)
		{
			OriginalException = originalException;
		}
	}
}

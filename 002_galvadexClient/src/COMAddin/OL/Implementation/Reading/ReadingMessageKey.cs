/*
 * Pairs a message GUID with an optional activation GUID as strings. The New overloads format Guid
 * values with ToString and leave ActivationGuid null when none is given.
 */
using System;

namespace galvadex.Client.COMAddin.OL.Implementation.Reading
{
	public class ReadingMessageKey
	{
		public string MessageGuid { get; set; }
		public string ActivationGuid { get; set; }

		public static ReadingMessageKey New(Guid messageGuid)
		{
			return new ReadingMessageKey() { MessageGuid = messageGuid.ToString() };
		}

		public static ReadingMessageKey New(Guid messageGuid, Guid activationGuid)
		{
			return new ReadingMessageKey() { MessageGuid = messageGuid.ToString(), ActivationGuid = activationGuid.ToString() };
		}
	}
}

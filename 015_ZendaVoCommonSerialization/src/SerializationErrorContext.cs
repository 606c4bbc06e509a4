/*
 * Event data naming the member and object type involved when a serialization error is reported.
 */
using System;

namespace ZendaVo.Common.Serialization
{
	public class SerializationErrorContext : EventArgs
	{
		public SerializationErrorContext(string memberName, string objectTypeName)
		{
			MemberName = memberName;
			ObjectTypeName = objectTypeName;
		}

		public string MemberName { get; private set; }
		public string ObjectTypeName { get; private set; }
	}
}

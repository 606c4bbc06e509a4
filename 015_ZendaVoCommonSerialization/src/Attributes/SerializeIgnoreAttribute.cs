/*
 * Marker attribute with no members; the resolver stops any property carrying it from being
 * written.
 */
using System;

namespace ZendaVo.Common.Serialization.Attributes
{
	public class SerializeIgnoreAttribute : Attribute
	{
	}
}

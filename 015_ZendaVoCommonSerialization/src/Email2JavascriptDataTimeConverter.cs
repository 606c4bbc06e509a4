/*
 * Reads and writes dates as Json.NET constructor tokens of the form new Date(ms), where ms counts
 * milliseconds from the Unix epoch. WriteJson turns a DateTime or DateTimeOffset into that count
 * through the tick helpers and emits the three tokens. ReadJson checks for the same three-token
 * sequence, converts the count back with ConvertJavaScriptTicksToDateTime, and returns a
 * DateTimeOffset or DateTime to match the target type.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZendaVo.Common.Serialization
{
	public class Email2JavascriptDataTimeConverter : DateTimeConverterBase
	{
		/// <summary>
		/// Tick count of the Unix epoch; DateTime ticks are 100 ns each, so 10000 ticks make one
		/// millisecond.
		/// </summary>
		private static readonly long InitialJavaScriptDateTicks = new DateTime(1970, 1, 1).Ticks;
		private static readonly DateTime MinimumJavaScriptDate = new DateTime(1, 1, 1);

		internal static long ConvertDateTimeToJavaScriptTicks(DateTime dateTime)
		{
			if (dateTime < MinimumJavaScriptDate)
			{
				dateTime = MinimumJavaScriptDate;
			}

			return ConvertDateTimeToJavaScriptTicks(dateTime.Ticks);
		}

		internal static long ConvertDateTimeToJavaScriptTicks(long ticks)
		{
			// Integer division drops sub-millisecond ticks: a time 1.5 s plus 3 ticks after the
			// epoch gives 15,000,003 ticks, which becomes 1500.
			return (ticks - InitialJavaScriptDateTicks)/10000;
		}

		internal static DateTime ConvertJavaScriptTicksToDateTime(long javaScriptTicks)
		{
			// Inverse of the division above; the result has DateTimeKind.Unspecified, because only
			// ticks are passed.
			return new DateTime(javaScriptTicks*10000 + InitialJavaScriptDateTicks);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			long ticks;

			if (value is DateTime)
			{
				ticks = ConvertDateTimeToJavaScriptTicks((DateTime)value);
			}
			else if (value is DateTimeOffset)
			{
				// Uses the offset's clock-time ticks, so the offset itself is neither applied nor
				// written.
				ticks = ConvertDateTimeToJavaScriptTicks(((DateTimeOffset)value).Ticks);
			}
			else
			{
				throw new JsonSerializationException("Expected date object value.");
			}

			// Emits the three tokens ReadJson expects, for example new Date(1500).
			writer.WriteStartConstructor("Date");
			writer.WriteValue(ticks);
			writer.WriteEndConstructor();
		}

		private bool IsNullableType(Type t)
		{
			return (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// t is the underlying type for Nullable targets and is used only to choose
			// DateTimeOffset at the end.
			var t = (IsNullableType(objectType))
				? Nullable.GetUnderlyingType(objectType)
				: objectType;

			if (reader.TokenType == JsonToken.Null)
			{
				// Null is accepted only for reference types and Nullable<> targets; a plain
				// DateTime target throws.
				if (!IsNullable(objectType))
				{
					throw new JsonSerializationException(string.Format("Cannot convert null value to {0}.", objectType.Name));
				}

				return null;
			}

			if (reader.TokenType != JsonToken.StartConstructor || !string.Equals(reader.Value.ToString(), "Date", StringComparison.Ordinal))
			{
				throw new JsonSerializationException(string.Format("Unexpected token or value when parsing date. Token: {0}, Value: {1}", reader.TokenType, reader.Value));
			}

			// Moves from the constructor start to its single argument.
			reader.Read();

			if (reader.TokenType != JsonToken.Integer)
			{
				throw new JsonSerializationException(string.Format("Unexpected token parsing date. Expected Integer, got {0}.", reader.TokenType));
			}

			var javaScriptTicks = (long) reader.Value;

			var d = ConvertJavaScriptTicksToDateTime(javaScriptTicks);

			// Advances past the argument; anything other than the constructor end, such as a
			// second argument, fails.
			reader.Read();

			if (reader.TokenType != JsonToken.EndConstructor)
			{
				throw new JsonSerializationException(string.Format("Unexpected token parsing date. Expected EndConstructor, got {0}.", reader.TokenType));
			}

			if (t == typeof (DateTimeOffset))
			{
				return new DateTimeOffset(d);
			}
			return d;
		}

		private bool IsNullable(Type t)
		{
			return !t.IsValueType || IsNullableType(t);
		}
	}
}

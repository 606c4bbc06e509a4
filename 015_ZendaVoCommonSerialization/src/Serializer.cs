using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using ZendaVo.Common.Serialization.Resolver;

namespace ZendaVo.Common.Serialization
{
	public class Serializer
	{
		private JsonSerializerSettings settings;

		/// <summary>
		/// The shared default throws on errors and uses the Date constructor form. The fallback
		/// ignores errors and uses Json.NET's default date handling.
		/// </summary>
		private static Serializer instance = new Serializer() { IgnoreErrors = false };
		private static Serializer utcInstance = new Serializer(useEmail2DateFormatting: false);

		public event EventHandler<SerializationErrorContext> ErrorIgnored;

		public bool IgnoreErrors { get; set; }

		public bool Indent
		{
			get { return settings.Formatting == Formatting.Indented; }
			set
			{
				settings.Formatting = value
					? Formatting.Indented
					: Formatting.None;
			}
		}

		public IEmail2Resolver Resolver { get; private set; }

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="useEmail2DateFormatting">If true, galvadex specific date formattingwill be used. Defaults to true.</param>
		public Serializer(bool useEmail2DateFormatting = true)
		{
			IgnoreErrors = true;

			var resolver = new Email2Resolver();
			// JSON properties with no matching member are skipped. Null values are neither written
			// nor assigned.
			settings = new JsonSerializerSettings()
			{
				MissingMemberHandling = MissingMemberHandling.Ignore,
				NullValueHandling = NullValueHandling.Ignore,
				ContractResolver = resolver
			};

			// This must follow the settings assignment, because the Indent setter writes into
			// settings.
			Indent = false;

			Resolver = resolver;

			if (useEmail2DateFormatting)
			{
				settings.Converters = new[] {new Email2JavascriptDataTimeConverter()};
			}
			// This runs for both reading and writing errors.
			settings.Error = DeserializationError;
		}

		/// <summary>
		/// Converts this object instance to its representative json string.
		/// </summary>
		/// <returns></returns>
		public string ToString(object obj)
		{
			try
			{
				return JsonConvert.SerializeObject(obj, settings);
			}
			catch (JsonSerializationException jsonEx)
			{
				throw new SerializationException(jsonEx);
			}
		}

		/// <summary>
		/// Create a new instance of this object from the given json string
		/// </summary>
		/// <param name="jsonText"></param>
		/// <returns></returns>
		public T FromString<T>(string jsonText)
		{
			// Only JsonSerializationException is wrapped, so a JsonReaderException from malformed
			// text passes through unchanged.
			try
			{
				return JsonConvert.DeserializeObject<T>(jsonText, settings);
			}
			catch (JsonSerializationException jsonEx)
			{
				throw new SerializationException(jsonEx);
			}
		}

		/// <summary>
		/// Create a new instance of this object from the given json string
		/// </summary>
		/// <param name="jsonText"></param>
		/// <param name="t"></param>
		/// <returns></returns>
		public object FromString(Type t, string jsonText)
		{
			try
			{
				return JsonConvert.DeserializeObject(jsonText, t, settings);
			}
			catch (JsonSerializationException jsonEx)
			{
				throw new SerializationException(jsonEx);
			}
		}

		/// <summary>
		/// Converts the given object to a json string.
		/// </summary>
		public static string Serialize(object obj)
		{
			return instance.ToString(obj);
		}

		/// <summary>
		/// Converts the givin json text to an object of the specified type. 
		/// </summary>
		/// <param name="jsonText"></param>
		public static T Deserialize<T>(string jsonText)
		{
			Type type = typeof (T);

			Serializer serializer = null;
			// A type whose first default read failed is mapped to the fallback serializer and goes
			// straight to it afterwards.
			bool alreadyRegistered;
			lock (typeToSerializer) alreadyRegistered = typeToSerializer.TryGetValue(type, out serializer);
			serializer = serializer ?? instance;

			try
			{
				return serializer.FromString<T>(jsonText);
			}
			catch (Exception)
			{
				// A remembered type gets no second try. Any other type retries with the fallback
				// after any exception.
				if (alreadyRegistered) throw;
			}

			T val = utcInstance.FromString<T>(jsonText);
			// The type is recorded only after the fallback succeeds. If the fallback fails, the
			// exception propagates and nothing is remembered.
			lock (typeToSerializer) typeToSerializer[type] = utcInstance;
			return val;
		}

		public static object Deserialize(Type t, string jsonText)
		{
			Serializer serializer = null;
			bool alreadyRegistered;
			lock (typeToSerializer) alreadyRegistered = typeToSerializer.TryGetValue(t, out serializer);
			serializer = serializer ?? instance;

			try
			{
				return serializer.FromString(t, jsonText);
			}
			catch (Exception)
			{
				if (alreadyRegistered)
				{
					throw;
				}
			}

			var val = utcInstance.FromString(t, jsonText);
			lock (typeToSerializer) typeToSerializer[t] = utcInstance;
			return val;
		}

		void DeserializationError(object sender, ErrorEventArgs e)
		{
			// Json.NET rethrows unhandled errors after this returns, and ErrorIgnored is raised
			// either way.
			if (IgnoreErrors)
			{
				e.ErrorContext.Handled = true;
			}

			RaiseEvent(ErrorIgnored, this, new SerializationErrorContext(e.ErrorContext.Member as string, e.CurrentObject != null ? e.CurrentObject.GetType().Name : ""));
		}

		void RaiseEvent<T>(EventHandler<T> @event, object sender, T e) where T : EventArgs
		{
			// The copy keeps the check and the call on the same delegate if a handler unsubscribes
			// in between.
			var _event = @event;
			if (_event != null)
			{
				_event(sender, e);
			}
		}

		private static Dictionary<Type, Serializer> typeToSerializer = new Dictionary<Type, Serializer>();
	}
}

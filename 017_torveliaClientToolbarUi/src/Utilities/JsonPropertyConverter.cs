using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace torvelia.Client.ToolbarUi.Utilities {
  /// <summary>
  ///     Cretaes property type specific instances while deserializing, to allow type switching.
  /// </summary>
  /// <typeparam name="IT">Type of the interface for which we switch.</typeparam>
  public class JsonPropertyConverter<IT> : JsonConverter {
    /// <summary>
    /// There is one factory for each closed type IT. A later Register call replaces the earlier
    /// one, and ReadJson needs Register to have run first.
    /// </summary>
    static Func<IT> Create;

    public static void Register<T>() where T : IT, new() {
      Create = () => new T();
    }

    /// <summary>
    /// Returning false makes Json.NET write the object normally instead of calling WriteJson.
    /// </summary>
    public override bool CanWrite {
      get { return false; }
    }

    public override bool CanRead {
      get { return true; }
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Loads the whole JSON object, creates the registered concrete type and fills it, so the
    /// declared interface type never has to be constructed.
    /// </summary>
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
      var jsonObject = JObject.Load(reader);
      object target = null;
      target = Create();
      serializer.Populate(jsonObject.CreateReader(), target);
      return target;
    }

    public override bool CanConvert(Type objectType) {
      throw new NotSupportedException();
    }
  }
}

/*
 * Reduces an icons object that maps resolution keys to paths into the single path with the largest
 * numeric key; for {"16":"a.png","128":"b.png"} it returns "b.png". An empty object, or one whose
 * keys are all zero or below, yields an empty string. A non-numeric key makes Convert.ToInt32
 * throw.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SearchHelper.ExtensionModule
{
  public class IconsConverter : JsonConverter
  {
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      throw new NotImplementedException();
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      JToken root = JToken.Load(reader);
      List<object> list = new List<object>();

      int bestResolution = 0;

      string result = string.Empty;

      foreach (dynamic item in root)
      {
        var value = item;

        int resolution = Convert.ToInt32(value.Name);

        // Strict greater-than keeps the first of two equal resolutions.
        if (resolution > bestResolution)
        {
          bestResolution = resolution;
          result = value.Value;
        }
      }

      return result;
    }

    public override bool CanConvert(Type objectType)
    {
      throw new NotImplementedException();
    }
  }
}

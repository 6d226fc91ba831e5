/*
 * Maps a manifest-style JSON document's name, default_locale and icons fields, and turns the icons
 * object into a list of resolution and path pairs. The converter walks the object's properties in
 * order and keeps every entry that converts, leaving the choice of icon to the caller.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SearchHelper.ExtensionModule
{
    public class ManifestJson
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "default_locale")]
        public string DefaultLocale { get; set; }

        [JsonProperty(PropertyName = "icons")]
        [JsonConverter(typeof(IconsJsonConverter))]
        public List<IconsJson> Icons { get; set; }
    }

    public class IconsJson
    {
        public IconsJson(int key, string value)
        {
            Resolution = key;
            Path = value;
        }

        public int Resolution { get; set; }
        public string Path { get; set; }
    }

    public class IconsJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType.IsClass;
        }

        /// <summary>
        /// Writing is disabled, so the serializer never calls WriteJson.
        /// </summary>
        public override bool CanWrite => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jsonObject = JObject.Load(reader);

            var icons = new List<IconsJson>();

            foreach (var jProperty in jsonObject)
              {
                try
                {
                  // Example: {"48":"icon48.png"} becomes Resolution 48 and Path "icon48.png"; a
                  // non-numeric key throws in Convert.ToInt32 and that entry is skipped.
                  icons.Add(new IconsJson(Convert.ToInt32(jProperty.Key), jProperty.Value.ToString()));
                }
                catch (Exception)
                {

                }

              }

            return icons;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }
    }
}

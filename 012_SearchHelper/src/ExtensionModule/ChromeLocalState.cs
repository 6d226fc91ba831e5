/*
 * Maps a JSON document whose profile object holds an info_cache object, and turns each entry of
 * that cache into a profile with a name, keyed by the entry's property name. The custom converter
 * loads the whole info_cache object and builds the dictionary one entry at a time. A malformed
 * profile is dropped without failing the rest of the document.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SearchHelper.ExtensionModule
{
    public class ChromeLocalState
    {
        [JsonProperty(PropertyName = "profile")]
        public ChromeLocalStateInfoCache InfoCaches { get; set; }
    }

    public class ChromeLocalStateInfoCache
    {
        [JsonProperty(PropertyName = "info_cache")]
        [JsonConverter(typeof(DictionaryProfilesConverter))]
        public Dictionary<string, ChromeLocalStateProfile> Profiles { get; set; }
    }

    public class DictionaryProfilesConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType.IsClass;
        }

        /// <summary>
        /// Writing is disabled, so the serializer never uses this converter when writing and never
        /// reaches WriteJson.
        /// </summary>
        public override bool CanWrite => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jsonObject = JObject.Load(reader);

            var genres = new Dictionary<string, ChromeLocalStateProfile>();

            foreach (var jProperty in jsonObject)
              {
                try
                {
                  // The empty catch skips any entry whose value can't be converted to a profile,
                  // so the dictionary holds only the entries that converted.
                  genres.Add(jProperty.Key, jProperty.Value.ToObject<ChromeLocalStateProfile>());
                }
                catch (Exception)
                {

                }

              }

            return genres;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }
    }

    public class ChromeLocalStateProfile
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
}

/*
 * Data class for one localized entry, mapping its JSON description and message strings.
 */
using Newtonsoft.Json;

namespace SearchHelper.ExtensionModule
{
    public class ItemLocaleJson
    {
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}

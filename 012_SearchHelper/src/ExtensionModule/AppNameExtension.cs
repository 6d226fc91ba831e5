/*
 * Data classes for JSON that nests a message string under an appName key, mapped with
 * Newtonsoft.Json attributes.
 */
using Newtonsoft.Json;

namespace SearchHelper.ExtensionModule
{
    public class AppNameExtension
    {
        [JsonProperty(PropertyName = "appName")]
        public MessagesExtension AppName { get; set; }
    }

    public class MessagesExtension
    {
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}

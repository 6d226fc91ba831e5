/*
 * Maps a JSON document's account_info array into a list of account entries, each carrying
 * account_id and full_name strings; other keys are ignored by the default Newtonsoft.Json mapping.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace SearchHelper.ExtensionModule
{
    public class ChromePreferences
    {
        [JsonProperty(PropertyName = "account_info")]
        public List<ChromeAccountInfoPreferences> AccountInfos { get; set; }
    }

    public class ChromeAccountInfoPreferences
    {
        [JsonProperty(PropertyName = "account_id")]
        public string AccountId { get; set; }

        [JsonProperty(PropertyName = "full_name")]
        public string FullName { get; set; }
    }
}

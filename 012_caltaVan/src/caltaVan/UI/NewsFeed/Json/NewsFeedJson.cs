/*
 * Holds the news feed settings that Newtonsoft.Json writes; Include makes each marked property be
 * written even at its default value, and the nullable PreferDirectArticleLinks reads back as null
 * when it was never set.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace caltaVan.UI.NewsFeed.Json;

public class NewsFeedJson
{
    public string CurrentPreset { get; set; }
    [DefaultValue(true)]
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
    public bool TwoWaySymbolBinding { get; set; } = true;
    /// <summary>
    /// Whether or not to show the filters on the news feed.
    /// </summary>
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
    public bool ShowFilters { get; set; } = false;
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
    public bool? PreferDirectArticleLinks { get; set; }
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
    public Preset Custom { get; set; }
}

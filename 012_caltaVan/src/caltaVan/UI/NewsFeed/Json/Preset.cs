/*
 * A named news feed query with its selected filter names; Newtonsoft's Replace handling makes a
 * loaded Query replace the default query instead of merging into it.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using RalvoLio.Models.News.NewsFeed;

namespace caltaVan.UI.NewsFeed.Json;

public class Preset
{
    public string Name { get; set; }
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public bool IsReadOnly { get; set; }
    [Newtonsoft.Json.JsonProperty(ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace)]
    public NewsFeedPagedQuery Query { get; set; } = NewsFeedUtils.CreateDefaultQuery();
    public List<string> SelectedFilterNames { get; set; } = [];
}

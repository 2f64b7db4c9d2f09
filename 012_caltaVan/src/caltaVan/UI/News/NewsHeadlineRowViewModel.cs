/*
 * One row of a news headline grid, built from a Headline. The positional values become properties
 * whose display attributes set each column's caption, centred alignment and read-only state. ID
 * and Symbols are hidden from the grid with Browsable(false).
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Forms;
using caltaVan.UI.OptionsMontage;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.News;

namespace caltaVan.UI.News;

public record NewsHeadlineRowViewModel(DateTime Date, string Story, string Symbol, string Headlines, string ID, string[] Symbols)
{
    /// <summary>
    /// These are the two labels that the Headline constructor writes into the Story column.
    /// </summary>
    private const string NewsTypeStory    = "Story";
    private const string NewsTypeHeadline = "Headline";

    [Display(Name = "Date",     ShortName              = "Date")]
    [DisplayAlignment(DataGridViewContentAlignment.MiddleCenter)]
    [ReadOnly(true)]
    public DateTime Date { get; init; } = Date;

    [Display(Name = "Story",     ShortName             = "Story")]
    [DisplayAlignment(DataGridViewContentAlignment.MiddleCenter)]
    [ReadOnly(true)]
    public string Story { get; init; } = Story;

    [Display(Name = "Symbol", ShortName                = "Symbol")]
    [DisplayAlignment(DataGridViewContentAlignment.MiddleCenter)]
    [ReadOnly(true)]
    public string Symbol { get; init; } = Symbol;

    [Display(Name = "Headline", ShortName              = "Headline")]
    [DisplayAlignment(DataGridViewContentAlignment.MiddleCenter)]
    [ReadOnly(true)]
    public string Headlines { get; init; } = Headlines;

    [Browsable(false)]
    public string ID { get; init; } = ID;

    [Browsable(false)]
    public string[] Symbols { get; init; } = Symbols;

    /// <summary>
    /// UtcTime is read as seconds after 1970-01-01 UTC and shown in the "Eastern Standard Time"
    /// zone. Symbol shows the first ticker plus a superscript count of the rest, so
    /// ["AAPL","MSFT","IBM"] gives "AAPL &lt;sup&gt;+2&lt;/sup&gt;". A null or empty list gives an
    /// empty string. Story gets the type label, Headlines the title, and ID the link with trailing
    /// whitespace removed.
    /// </summary>
    public NewsHeadlineRowViewModel(Headline headline) : this(
        TimeZoneInfo.ConvertTime(new DateTime(1970, 1, 1).AddSeconds(headline.UtcTime), TimeZoneInfo.Utc,
                                 TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time")),
        headline.NewsType == NewsTypes.Headline ? NewsTypeHeadline : NewsTypeStory,
        headline.Symbols != null && headline.Symbols.Any()
            ? headline.Symbols.Count > 1 ? $"{headline.Symbols[0]} <sup>+{headline.Symbols.Count - 1}</sup>" : headline.Symbols[0]
            : string.Empty,
        headline.Title,
        headline.Link.TrimEnd(),
        headline.Symbols?.ToArray() ?? Array.Empty<string>()) { }
}

using caltaVan.UI.NewsFeed.ViewModels;
using caltaVan.UI.Scanner.Records;
using RalvoLio.Models.News.NewsFeed;

namespace DalmeTix.Tests.caltaVanUI;

// The news feed's filter panel: each filter reads its part of the query, edits it, writes it back
// and tells whether the query changed, and sums itself up in the request line.
public class NewsFeedFilterTests
{
    private static FilterViewModel<decimal> PriceFilter() => new()
    {
        DisplayName = "Price",
        Getter = q => q.Quote?.Price,
        Setter = (q, v) => (q.Quote ??= new NewsFeedQuoteFilter()).Price = v,
    };

    private static string Line(IEnumerable<FormattedText> parts) =>
        string.Concat(parts.Select(p => p.IsItalic ? "[" + p.Text + "]" : p.Text));

    [Fact]
    public void RangeFilterLoadsEditsAndWritesTheQuery()
    {
        var query = new NewsFeedPagedQuery { Quote = new NewsFeedQuoteFilter { Price = new RangeFilter<decimal> { Min = 5 } } };
        var filter = PriceFilter();
        var changes = 0;
        filter.OnFilterChanged = _ => changes++;

        filter.Load(query);
        Assert.True(filter.IsActive);
        Assert.Equal("Price[ > 5]", Line(filter.ToRequestText()));
        Assert.False(filter.Save(query));            // nothing edited: the query stays as it was

        filter.Maximum = 10;
        Assert.Equal("Price[ 5 to 10]", Line(filter.ToRequestText()));
        Assert.True(filter.Save(query));
        Assert.Equal(new RangeFilter<decimal> { Min = 5, Max = 10 }, query.Quote.Price);
        Assert.True(changes > 0);

        filter.IsActive = false;                    // switched off: the range leaves the query
        Assert.Empty(filter.ToRequestText());
        Assert.True(filter.Save(query));
        Assert.Null(query.Quote.Price);

        filter.Load(query);                         // no range in the query: off and cleared
        Assert.False(filter.IsActive);
        Assert.Null(filter.Minimum);
        Assert.Null(filter.Maximum);
    }

    [Fact]
    public void SelectorAtItsDefaultCountsAsNoFilterAndShowsTheChosenName()
    {
        var filter = new FilterViewModelSelector<bool>
        {
            DisplayName = "Require Ticker",
            Items = [new NamedItem<bool>("True", true), new NamedItem<bool>("False", false)],
            Getter = q => q.Story?.AtLeastOneSymbol ?? false,
            Setter = (q, v) => (q.Story ??= new NewsFeedStoryFilter()).AtLeastOneSymbol = v,
            DefaultValue = false,
        };
        var query = new NewsFeedPagedQuery();

        filter.Load(query);
        Assert.False(filter.IsActive);
        Assert.Empty(filter.ToRequestText());

        filter.IsActive = true;
        filter.Value = true;
        Assert.Equal("Require Ticker = [True]", Line(filter.ToRequestText()));
        Assert.True(filter.Save(query));
        Assert.False(filter.Save(query));
        Assert.True(query.Story.AtLeastOneSymbol);
    }
}

/*
 * Wraps one NewsFeedStory record as a row of the news feed list. UpdateFrom copies every field,
 * turns missing strings into empty ones and converts times through TimeConstants, then sends one
 * notification covering all properties. The constructor also calls it, so a row can be refreshed
 * in place. Computed properties supply the row key, the date, the sort fields and whether a body
 * or a web link can be shown.
 */
using System.Windows.Threading;
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using caltaVan.UI.NewsFeed.Json;
using caltaVan.UI.NewsFeed.Utils;
using RalvoLio.Models.News;
using RalvoLio.Models.News.NewsFeed;

namespace caltaVan.UI.NewsFeed.ViewModels;

public class NewsFeedStoryViewModel : ObservableObject, INewsFeedStoryRow
{
    private bool _showTeaser;

    public Dispatcher Dispatcher { get; }

    public string Title { get; set; } = string.Empty;

    public string Teaser { get; set; } = string.Empty;

    public string Feed { get; set; } = string.Empty;

    public ICollection<string> Channels { get; set; } = new List<string>();

    public ICollection<string> Symbols { get; set; } = new List<string>();

    public string ImageUrl { get; set; } = string.Empty;

    public string SourceLink { get; set; } = string.Empty;

    public string Body { get; set; } = string.Empty;

    public string BodyType { get; set; } = string.Empty;

    public bool ShowTeaser
    {
        get => _showTeaser;
        set => SetProperty(ref _showTeaser, value);
    }

    public IRelayCommand<NewsFeedStoryViewModel>? SelectStoryCommand { get; init; }

    public IRelayCommand<string>? SelectSymbolCommand { get; init; }

    public IRelayCommand<string>? FocusSymbolCommand { get; init; }

    public NewsFeedStoryViewModel(NewsFeedStory dto, Dispatcher dispatcher)
    {
        Dispatcher = dispatcher;
        UpdateFrom(dto);
    }

    public void UpdateFrom(NewsFeedStory dto)
    {
        Body = dto.Body ?? string.Empty;
        BodyType = dto.BodyType ?? string.Empty;
        Id = dto.Id;
        // Line breaks become spaces so the title stays on one line; for example, "Deal\r\nclosed"
        // becomes "Deal  closed", with two spaces.
        Title = dto.Title.Replace("\r", " ").Replace("\n", " ");
        Teaser = dto.Teaser;
        Feed = dto.Feed;
        Created = TimeConstants.ToEasternTime(dto.Created.UtcDateTime);
        Updated = TimeConstants.ToEasternTime(dto.Updated.UtcDateTime);
        Channels = dto.Channels;
        Symbols = dto.Symbols;
        ImageUrl = dto.ImageUrl ?? string.Empty;
        SourceLink = dto.SourceLink ?? string.Empty;
        // An empty property name tells WPF bindings that every property changed, because the plain
        // auto-properties set above raise no notifications themselves.
        OnPropertyChanged(string.Empty);
    }

    /// <summary>
    /// Id of Story.
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// Datetime in EST when story was created.
    /// </summary>
    public DateTimeOffset Created { get; set; }

    /// <summary>
    /// Datetime in EST when story was updated.
    /// </summary>
    public DateTimeOffset Updated { get; set; }

    // Helper properties

    public bool HasBody => !string.IsNullOrWhiteSpace(Body);

    /// <summary>
    /// True only for absolute http or https URLs; an empty string, a relative path or an ftp link
    /// gives false.
    /// </summary>
    public bool HasSourceLink => Uri.TryCreate(SourceLink, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);

    public NewsFeedStoryRowKey Key => NewsFeedStoryRowKey.Story(Id);

    /// <summary>
    /// The DateTime of an offset is its clock time in that offset, so this is the calendar date in
    /// Created's own offset, not in UTC.
    /// </summary>
    public DateOnly Date => DateOnly.FromDateTime(Created.DateTime);

    public DateTimeOffset SortCreated => Created;

    public int KindSort => 1;
}

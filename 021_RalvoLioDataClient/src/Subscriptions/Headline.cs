/*
 * Builds a news headline entity from either a full headline or a response headline. It copies the
 * fields and turns UtcTime, a count of seconds after the Unix base time, into a DateTime in
 * Eastern time.
 */
using System;
using System.Collections.Generic;
using BaseUtils;
using TimeZoneConverter;
using RalvoLio.Models.DataClient.Interfaces.Rsp;
using RalvoLio.Models.DataClient.Types;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.News;

namespace RalvoLio.DataClient.Subscriptions;

public class Headline : ClientEntityBase, INewsHeadline
{
    public string Title { get; private set; }
    public string Link { get; private set; }
    public List<string> Symbols { get; private set; }
    public ulong UtcTime { get; private set; }
    public DateTime Date { get; private set; }
    public long Id { get; private set; }
    public NewsTypes NewsType { get; private set; }

    public Headline(INewsHeadline headline)
        : base(headline)
    {
        Title = headline.Title;
        Id = headline.Id;
        Link = headline.Link;
        // A null symbol list stays null; otherwise the headline gets its own copy of the list.
        Symbols = headline.Symbols?.ConvertAll(o => o);
        UtcTime = headline.UtcTime;
        // This fallback value is kept if the Eastern conversion below throws.
        Date = DateTimeExtensions.ToDateTimeFromEpoch(UtcTime);
        // Any exception from the time zone lookup or conversion is swallowed, leaving the Date
        // value set before the try block.
        try
        {
            Date = TimeZoneInfo.ConvertTime(DateTimeExtensions.UnixBaseUTCTime.AddSeconds(UtcTime),
                TimeZoneInfo.Utc, TZConvert.GetTimeZoneInfo("Eastern Standard Time"));
        }
        catch
        {
        }

        NewsType = headline.NewsType;
    }

    public Headline(IRspHeadline headline)
        : base(headline)
    {
        Title = headline.Title;
        Id = headline.Id;
        Link = headline.Link;
        // A response headline carries one symbol, so Symbols becomes a one-item list.
        Symbols = [headline.Symbol];
        UtcTime = headline.UtcTime;
        // This constructor sets no fallback first, so a failed conversion leaves Date at
        // DateTime.MinValue.
        try
        {
            Date = TimeZoneInfo.ConvertTime(DateTimeExtensions.UnixBaseUTCTime.AddSeconds(UtcTime),
                TimeZoneInfo.Utc, TZConvert.GetTimeZoneInfo("Eastern Standard Time"));
        }
        catch
        {
        }

        NewsType = headline.NewsType;
    }
}

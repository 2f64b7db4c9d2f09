/*
 * Reads and writes watchlists as indented JSON and maps grid rows to serializable records. Group
 * rows keep their label, style id, expansion state and colors as ARGB hex strings. Every other row
 * is saved as a symbol row holding its instrument symbol. AsColor reverses ToHex and falls back to
 * a given color on blank or unparsable input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using Newtonsoft.Json;
using caltaVan.UI.MarketWatch.Grouping;

namespace caltaVan.UI.MarketWatch;

public static class WatchlistFileSerializer
{
    public const string Extension = ".wlist";
    public const int CurrentVersion = 1;

    /// <summary>
    /// Null values are left out on write, so symbol records carry no label or color fields and
    /// group records carry no symbol.
    /// </summary>
    private static readonly JsonSerializerSettings JsonSettings = new()
    {
        Formatting = Formatting.Indented,
        NullValueHandling = NullValueHandling.Ignore
    };

    public static WatchlistFileDocument ReadFile(string filePath)
    {
        ArgumentException.ThrowIfNullOrEmpty(filePath);

        var json = File.ReadAllText(filePath);
        // JSON that deserializes to null becomes an InvalidDataException; malformed JSON throws
        // Newtonsoft's own exception instead.
        var document = JsonConvert.DeserializeObject<WatchlistFileDocument>(json, JsonSettings)
            ?? throw new InvalidDataException("Watchlist file is empty or invalid.");

        // A file with "Rows": null still yields an empty list, so callers can iterate without a
        // null check.
        document.Rows ??= new List<WatchlistRowDocument>();
        return document;
    }

    public static void WriteFile(string filePath, WatchlistFileDocument document)
    {
        ArgumentException.ThrowIfNullOrEmpty(filePath);
        ArgumentNullException.ThrowIfNull(document);

        // Modifies the caller's document: its Version is stamped with CurrentVersion before
        // serializing.
        document.Version = CurrentVersion;
        var json = JsonConvert.SerializeObject(document, JsonSettings);

        // Replaces any existing file at the path.
        File.WriteAllText(filePath, json);
    }

    /// <summary>
    /// Rows are mapped in the order given, and the document is stamped with the current version.
    /// </summary>
    public static WatchlistFileDocument FromRows(IEnumerable<MarketWatchDataRow> rows)
    {
        ArgumentNullException.ThrowIfNull(rows);

        return new WatchlistFileDocument
        {
            Version = CurrentVersion,
            Rows = rows.Select(ToDocument).ToList()
        };
    }

    /// <summary>
    /// Alpha comes first: opaque white gives #FFFFFFFF, a format that ColorConverter parses back in
    /// AsColor.
    /// </summary>
    public static string ToHex(this Color color)
        => $"#{color.A:X2}{color.R:X2}{color.G:X2}{color.B:X2}";

    public static Color AsColor(this string hex, Color fallback)
    {
        if (string.IsNullOrWhiteSpace(hex))
            return fallback;

        try
        {
            return (Color)ColorConverter.ConvertFromString(hex.Trim());
        }
        catch
        {
            // Any parse failure returns the fallback instead of throwing.
            return fallback;
        }
    }

    private static WatchlistRowDocument ToDocument(MarketWatchDataRow row)
    {
        // Only GroupingRowViewModel rows are saved as groups; row ids, parent ids and IsExpanded
        // are stored for both kinds.
        if (row is GroupingRowViewModel group)
        {
            return new WatchlistRowDocument
            {
                Kind = "group",
                RowId = group.RowId,
                ParentRowId = group.ParentRowId,
                IsExpanded = group.IsExpanded,
                Label = group.Label,
                StyleId = group.StyleId,
                BackgroundColor = group.BackgroundColor.ToHex(),
                ForegroundColor = group.ForegroundColor.ToHex()
            };
        }

        return new WatchlistRowDocument
        {
            Kind = "symbol",
            RowId = row.RowId,
            ParentRowId = row.ParentRowId,
            IsExpanded = row.IsExpanded,
            Symbol = row.Instrument.Symbol
        };
    }
}

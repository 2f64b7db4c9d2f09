using System.IO;
using System;
using System.Collections.Generic;

namespace caltaVan.UI.MarketWatch;

/// <summary>
///    The <see cref="TslistEntry"/> to be used to store the parsed data from the tslist file   
/// </summary>
/// <param name="Kind">Whether it is the symbol or group row</param>
/// <param name="Value">The string value</param>
public readonly record struct TslistEntry(TslistEntryKind Kind, string Value);


/// <summary>
/// Provides a static method to parse <c>.tslist</c> files into
/// an ordered collection of symbol and group entries that can be materialized as rows in
/// the <c>MarketWatch</c> data grid.
/// </summary>
public static class TslistFileParser
{
    /// <summary>
    /// A trimmed line starting with any of these three characters is read as a group header, not a
    /// symbol.
    /// </summary>
    private const char HeaderPrefixApostrophe = '\'';
    private const char HeaderPrefixDot = '.';
    private const char HeaderPrefixComma = ',';

    /// <summary>
    /// Parses the specified <c>.tslist</c> file into an ordered sequence of
    /// <see cref="TslistEntry"/> records that can be consumed by the market watch view.
    /// </summary>
    /// <param name="filePath">
    /// The fully qualified path to the <c>.tslist</c> file on disk.
    /// Must point to an existing file.
    /// </param>
    /// <returns>
    /// An ordered collection of <see cref="TslistEntry"/> records in the same order they
    /// appear in the file:
    /// <list type="bullet">
    ///   <item>
    ///     <description>
    ///         Each symbol line is represented as a <see cref="TslistEntry"/> with
    ///         <see cref="TslistEntryKind.Symbol"/> and an upper case symbol name.
    ///     </description>
    ///   </item>
    ///   <item>
    ///     <description>
    ///         Each header line (starting with <c>'</c>, <c>.</c> or <c>,</c>) is
    ///         represented as a <see cref="TslistEntry"/> with
    ///         <see cref="TslistEntryKind.Group"/> and a label for the grouping
    ///         row in the <c>MarketWatch</c> grid.
    ///     </description>
    ///   </item>
    /// </list>
    /// The returned <see cref="TslistEntry"/> records provide everything needed to build
    /// the <c>MarketWatch</c> grid, assuming that label style information is
    /// stored and loaded separately when rehydrating group rows.
    /// </returns>
    /// <exception cref="ArgumentException">
    /// Thrown when <paramref name="filePath"/> is <c>null</c> or whitespace.
    /// </exception>
    /// <exception cref="FileNotFoundException">
    /// Thrown when the file specified by <paramref name="filePath"/> does not exist.
    /// </exception>
    /// <exception cref="IOException">
    /// Thrown when an I/O problem occurs while opening or reading the file.
    /// </exception>
    public static IReadOnlyList<TslistEntry> ParseFile(string filePath)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(filePath);

        var items = new List<TslistEntry>();

        // Lines are streamed in file order, and the result keeps that order because rows are
        // materialized top to bottom.
        foreach (var line in File.ReadLines(filePath))
        {
            // Blank and whitespace-only lines are dropped and produce no entry.
            if (string.IsNullOrWhiteSpace(line))
                continue;

            var trimmed = line.Trim();

            // The prefix character is cut off and the rest trimmed, so the line "'  Majors "
            // becomes the group label "Majors".
            if (IsHeaderRow(trimmed))
                items.Add(new(TslistEntryKind.Group, trimmed[1..].Trim()));
            else
                items.Add(new(TslistEntryKind.Symbol, trimmed.ToUpperInvariant()));
        }

        return items;
    }

    /// <summary>
    /// Determines whether the provided trimmed line is a header row within a <c>.tslist</c> file.
    /// </summary>
    /// <param name="line">
    /// The full line text read from the file; it is expected to be trimmed before being passed in.
    /// Header rows may contain additional text after the prefix character.
    /// </param>
    /// <returns>
    /// <c>true</c> if the line starts with one of the recognized header prefixes
    /// (<c>'</c>, <c>.</c> or <c>,</c>); otherwise, <c>false</c>.
    /// </returns>
    public static bool IsHeaderRow(string line)
        => !string.IsNullOrEmpty(line)
           && line.Length > 1
           && line[0] is HeaderPrefixApostrophe or HeaderPrefixDot or HeaderPrefixComma;
}

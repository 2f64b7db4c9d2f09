/*
 * Turns an HTML string into a WPF FlowDocument for display. Raw HTML at or above a length
 * threshold is stripped by a plain-text converter and rendered as one capped paragraph. Shorter
 * HTML is parsed with HtmlAgilityPack and walked recursively. ConvertNodes turns sibling nodes
 * into blocks: loose text and inline elements build up in a running paragraph, which is emitted
 * whenever a block-level element appears. ConvertInlineNode builds runs, spans and hyperlinks from
 * the bottom up, while tables and list items call back into ConvertNodes for their contents. Nodes
 * styled display:none and script-like elements are dropped at both levels, and tables, lists and
 * plain text are capped in size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using HtmlAgilityPack;
using caltaVan.UI.NewsFeed.Converters;

namespace caltaVan.UI.NewsFeed.Utils;

/// <summary>
/// Converts HTML strings into pure WPF FlowDocument content.
/// This allows the news feed article content to be rendered as WPF-native text blocks.
/// </summary>
public static class HtmlToFlowDocumentConverter
{
    /// <summary>
    /// Length of the raw HTML string, markup included, at or above which Convert skips parsing and
    /// renders stripped plain text instead. It is public, so callers can tell which path a body
    /// will take.
    /// </summary>
    public const int LargeHtmlPlainTextThresholdCharacters = 14000;

    /// <summary>
    /// Character cap for FromPlainText. Longer text is cut here, gets an ellipsis, and is followed
    /// by a grey note paragraph.
    /// </summary>
    private const int PlainTextMaxCharsInDocument = 50000;

    /// <summary>
    /// Elements whose whole subtree is dropped. Both ConvertNodes and ConvertInlineNode return
    /// before looking at their children, so text inside a script or iframe never reaches the
    /// document.
    /// </summary>
    private static readonly HashSet<string> SkipElements = new(StringComparer.OrdinalIgnoreCase)
    {
        "script", "style", "head", "meta", "link", "noscript", "object", "embed", "iframe"
    };

    /// <summary>
    /// Containers with no styling of their own. ConvertNodes emits the running paragraph and
    /// converts their children as a fresh flow, so their contents start in a new block. Tags not in
    /// this set and not handled by name are treated as inline.
    /// </summary>
    private static readonly HashSet<string> BlockElements = new(StringComparer.OrdinalIgnoreCase)
    {
        "p", "div", "section", "article", "header", "footer", "main", "aside",
        "blockquote", "pre", "address", "figcaption", "figure", "details", "summary",
        "html", "body"
    };

    /// <summary>
    /// Tags routed to ConvertHeading, which reads the digit after the h to pick a font size.
    /// </summary>
    private static readonly HashSet<string> HeadingElements = new(StringComparer.OrdinalIgnoreCase)
    {
        "h1", "h2", "h3", "h4", "h5", "h6"
    };

    /// <summary>
    /// Converts a well-formed HTML string into a <see cref="FlowDocument"/>.
    /// </summary>
    /// <param name="html">The HTML source string.</param>
    /// <param name="foreground">Default foreground color (applied to text).</param>
    /// <param name="baseFontSize">Base font size in px equivalent.</param>
    /// <returns>A FlowDocument representing the HTML content.</returns>
    public static FlowDocument Convert(
        string? html,
        Brush? foreground = null,
        double baseFontSize = 12.0,
        FlowDocumentConversionOptions options = default)
    {
        // These settings match those in FromPlainText, so both paths render with the same font,
        // colour and padding.
        var doc = new FlowDocument
        {
            Foreground = foreground ?? Brushes.White,
            FontSize = baseFontSize,
            FontFamily = new FontFamily("Segoe UI"),
            PagePadding = new Thickness(6),
        };

        // Null, empty or whitespace-only input yields a document with no blocks, unlike
        // FromPlainText, which adds an empty paragraph.
        if (string.IsNullOrWhiteSpace(html))
        {
            return doc;
        }

        // Example: a 20000-character body takes this path and loses all formatting and links,
        // since only the stripped text is kept. The options are not used on this path.
        if (html.Length >= LargeHtmlPlainTextThresholdCharacters)
        {
            var stripped = HtmlToPlainTextConverter.ToPlainText(html);
            return FromPlainText(stripped, foreground, baseFontSize);
        }

        var htmlDoc = new HtmlDocument();
        htmlDoc.LoadHtml(html);

        // ConvertNodes is a lazy iterator, so the HTML walk actually runs as the loop below pulls
        // blocks from it.
        var blocks = ConvertNodes(htmlDoc.DocumentNode.ChildNodes, options);
        foreach (var block in blocks)
        {
            doc.Blocks.Add(block);
        }

        // Ensure at least one paragraph exists
        if (doc.Blocks.Count == 0)
        {
            doc.Blocks.Add(new Paragraph());
        }

        return doc;
    }

    /// <summary>
    /// Creates a plain text FlowDocument from a stripped plain-text string in a single paragraph.
    /// Very large bodies are truncated and followed by a note.
    /// </summary>
    public static FlowDocument FromPlainText(
        string? plainText,
        Brush? foreground = null,
        double baseFontSize = 12.0)
    {
        var doc = new FlowDocument
        {
            Foreground = foreground ?? Brushes.White,
            FontSize = baseFontSize,
            FontFamily = new FontFamily("Segoe UI"),
            PagePadding = new Thickness(6),
        };

        if (string.IsNullOrWhiteSpace(plainText))
        {
            doc.Blocks.Add(new Paragraph());
            return doc;
        }

        // Example: a 60000-character string keeps its first 50000 characters plus an ellipsis and
        // then gets the note below. A string of exactly 50000 characters is not truncated.
        var truncated = plainText.Length > PlainTextMaxCharsInDocument;
        var text = truncated
            ? plainText[..PlainTextMaxCharsInDocument] + "…"
            : plainText;

        doc.Blocks.Add(new Paragraph(new Run(text)));

        if (truncated)
        {
            // The note is one size below the base but never under 9: a base of 12 gives 11, and a
            // base of 9 stays 9.
            doc.Blocks.Add(new Paragraph(new Run("This article was truncated for display performance."))
            {
                FontStyle = FontStyles.Italic,
                FontSize = Math.Max(9, baseFontSize - 1),
                Foreground = Brushes.Gray,
                Margin = new Thickness(0, 4, 0, 0),
            });
        }

        return doc;
    }

    /// <summary>
    /// The options pass unchanged through every recursive call and are captured by hyperlink click
    /// handlers, so they apply both when a link is built and when it is clicked.
    /// </summary>
    public readonly record struct FlowDocumentConversionOptions(bool UnwrapTrackingLinks = false);

    // ---- Private helpers ----

    private static IEnumerable<Block> ConvertNodes(HtmlNodeCollection? nodes, FlowDocumentConversionOptions options)
    {
        // Iterator state lives in currentParagraph. Text, br and inline elements append to it. Any
        // block-level element first yields and clears it, then yields its own block, which keeps
        // the source order. A null collection yields nothing.
        if (nodes == null)
        {
            yield break;
        }

        Paragraph? currentParagraph = null;

        foreach (var node in nodes)
        {
            // Hidden nodes are checked before the tag, so display:none on any element removes it
            // along with its children.
            if (IsHidden(node))
            {
                continue;
            }

            var tag = node.Name.ToLowerInvariant();

            if (SkipElements.Contains(tag))
            {
                continue;
            }

            if (tag == "#text")
            {
                // Plain text node
                var text = HtmlAgilityPack.HtmlEntity.DeEntitize(node.InnerText);
                // Decoding comes before collapsing, because a decoded non-breaking space counts as
                // whitespace: "a&nbsp; b" becomes "a b". A whitespace-only node collapses to a
                // single space, which is not empty, so it still opens a paragraph.
                text = CollapseWhitespace(text);
                if (!string.IsNullOrEmpty(text))
                {
                    currentParagraph ??= new Paragraph();
                    currentParagraph.Inlines.Add(new Run(text));
                }
            }
            else if (tag == "br")
            {
                // Line break
                currentParagraph ??= new Paragraph();
                // A br opens a paragraph if none is open, so a leading br produces a paragraph
                // that begins with a line break.
                currentParagraph.Inlines.Add(new LineBreak());
            }
            else if (tag == "hr")
            {
                // The rule is its own block, so any pending text is emitted before it.
                if (currentParagraph != null)
                {
                    yield return currentParagraph;
                    currentParagraph = null;
                }
                yield return CreateHorizontalRule();
            }
            else if (tag == "table")
            {
                if (currentParagraph != null)
                {
                    yield return currentParagraph;
                    currentParagraph = null;
                }
                // ConvertTable returns null for a table with no rows or no cells. Nothing is
                // yielded then, but the pending paragraph has already been emitted.
                var table = ConvertTable(node, options);
                if (table != null)
                {
                    yield return table;
                }
            }
            else if (tag == "ul" || tag == "ol")
            {
                if (currentParagraph != null)
                {
                    yield return currentParagraph;
                    currentParagraph = null;
                }
                // Only direct li children become items. ConvertList returns null when there are
                // none.
                var list = ConvertList(node, isOrdered: tag == "ol", options);
                if (list != null)
                {
                    yield return list;
                }
            }
            else if (HeadingElements.Contains(tag))
            {
                if (currentParagraph != null)
                {
                    yield return currentParagraph;
                    currentParagraph = null;
                }
                yield return ConvertHeading(node, options);
            }
            else if (tag == "blockquote")
            {
                if (currentParagraph != null)
                {
                    yield return currentParagraph;
                    currentParagraph = null;
                }
                yield return ConvertBlockquote(node, options);
            }
            else if (tag == "pre")
            {
                if (currentParagraph != null)
                {
                    yield return currentParagraph;
                    currentParagraph = null;
                }
                // The pre block keeps its decoded text with whitespace intact and does not render
                // inner markup.
                yield return ConvertPre(node);
            }
            else if (BlockElements.Contains(tag))
            {
                // Generic block: flush current paragraph, process children as new flow
                if (currentParagraph != null)
                {
                    yield return currentParagraph;
                    currentParagraph = null;
                }
                // Each nested call has its own running paragraph. So "a<div>b</div>c" gives three
                // paragraphs, a, b and c, and the text around a container never merges with the
                // text inside it.
                foreach (var block in ConvertNodes(node.ChildNodes, options))
                {
                    yield return block;
                }
            }
            else
            {
                // Inline element (span, a, strong, em, code, undetermined tags, etc.)
                // Process inline elements inside the current paragraph context
                var inlines = ConvertInlineNode(node, options);
                // An inline element that converts to nothing, such as an empty span, does not open
                // a paragraph.
                if (inlines.Count > 0)
                {
                    currentParagraph ??= new Paragraph();
                    foreach (var inline in inlines)
                    {
                        currentParagraph.Inlines.Add(inline);
                    }
                }
            }
        }

        // The last paragraph is yielded only after all siblings are seen, so trailing text joins
        // any inline content before it.
        if (currentParagraph != null)
        {
            yield return currentParagraph;
        }
    }

    private static List<Inline> ConvertInlineNode(HtmlNode node, FlowDocumentConversionOptions options)
    {
        // Converts one node depth-first: children are converted before the wrapper is chosen. An
        // element other than text, br or a whose children produce nothing is dropped. Block tags
        // that reach this method, such as a div inside a heading, fall to the default branch, so
        // their contents are flattened into the surrounding inlines.
        var results = new List<Inline>();
        var tag = node.Name.ToLowerInvariant();

        if (SkipElements.Contains(tag) || IsHidden(node))
        {
            return results;
        }

        if (tag == "#text")
        {
            var text = HtmlAgilityPack.HtmlEntity.DeEntitize(node.InnerText);
            text = CollapseWhitespace(text);
            if (!string.IsNullOrEmpty(text))
            {
                results.Add(new Run(text));
            }
            return results;
        }

        if (tag == "br")
        {
            results.Add(new LineBreak());
            return results;
        }

        // Anchors convert their own children, so they return before the generic child gathering
        // below.
        if (tag == "a")
        {
            results.Add(ConvertAnchor(node, options));
            return results;
        }

        // Gather children first
        var children = new List<Inline>();
        foreach (var child in node.ChildNodes)
        {
            children.AddRange(ConvertInlineNode(child, options));
        }

        if (children.Count == 0)
        {
            return results;
        }

        switch (tag)
        {
            case "strong" or "b":
                results.Add(WrapInSpan(children, s => s.FontWeight = FontWeights.Bold));
                break;
            case "em" or "i":
                results.Add(WrapInSpan(children, s => s.FontStyle = FontStyles.Italic));
                break;
            case "u":
                results.Add(WrapInSpan(children, s => s.TextDecorations = TextDecorations.Underline));
                break;
            case "sub":
                // Subscript and superscript use a fixed size of 9 instead of scaling with the base
                // font size.
                results.Add(WrapInSpan(children, s => { s.FontSize = 9; s.BaselineAlignment = BaselineAlignment.Subscript; }));
                break;
            case "sup":
                results.Add(WrapInSpan(children, s => { s.FontSize = 9; s.BaselineAlignment = BaselineAlignment.Superscript; }));
                break;
            case "span":
                // Only span elements have their style attribute applied. On other tags, style is
                // read only to test for display:none.
                var spanElem = new Span();
                spanElem.Inlines.AddRange(children);
                ApplyInlineStyle(spanElem, node);
                results.Add(spanElem);
                break;
            // Tags with no case here, such as code, samp, div or li, contribute their children
            // without a wrapper.
            default:
                // Pass through inline elements (code, samp, etc.)
                results.AddRange(children);
                break;
        }

        return results;
    }

    private static Inline ConvertAnchor(HtmlNode node, FlowDocumentConversionOptions options)
    {
        // Builds the anchor's content first, then picks one wrapper in this order: a ticker span,
        // a hyperlink for http or https targets, or a plain span. A missing href gives null here,
        // which skips the hyperlink branch.
        var href = node.GetAttributeValue("href", null);
        var classAttr = node.GetAttributeValue("class", "");
        // The class list is split on spaces, and any entry equal to ticker in any case marks the
        // anchor, e.g. class="sym Ticker".
        var isTicker = classAttr.Split(' ').Any(c => c.Equals("ticker", StringComparison.OrdinalIgnoreCase));

        var children = new List<Inline>();
        foreach (var child in node.ChildNodes)
        {
            children.AddRange(ConvertInlineNode(child, options));
        }

        // No inline content: fall back to the anchor's decoded text.
        if (children.Count == 0)
        {
            var label = HtmlAgilityPack.HtmlEntity.DeEntitize(node.InnerText);
            label = CollapseWhitespace(label);
            if (!string.IsNullOrEmpty(label))
            {
                children.Add(new Run(label));
            }
        }

        // An anchor with no text at all becomes an empty Run, so the caller still gets exactly one
        // inline.
        if (children.Count == 0)
        {
            return new Run();
        }

        // The ticker check comes before the href check, so a ticker anchor never becomes a link,
        // even with a valid URL.
        if (isTicker)
        {
            // Ticker symbol: show as bold blue text (not a clickable link)
            var tickerSpan = new Span();
            tickerSpan.Inlines.AddRange(children);
            tickerSpan.FontWeight = FontWeights.Bold;
            tickerSpan.Foreground = Brushes.DodgerBlue;
            return tickerSpan;
        }

        // Relative hrefs fail the absolute TryCreate, and schemes such as mailto fail IsWebUri.
        // Both end up as the plain span below.
        if (href != null && Uri.TryCreate(href, UriKind.Absolute, out var uri) && IsWebUri(uri))
        {
            var resolved = NewsFeedLinkResolver.Resolve(uri, options.UnwrapTrackingLinks);
            // The resolved Uri is tested again, so a resolved target outside http or https also
            // falls back to a plain span.
            if (IsWebUri(resolved))
            {
                var link = new Hyperlink { NavigateUri = resolved };
                link.Inlines.AddRange(children);
                // On a click, the navigated Uri goes through the resolver again with the same
                // option. Only an http or https result is handed to the shell to open. Any
                // exception during resolving or process start is caught and dropped, so the click
                // handler does not throw.
                link.RequestNavigate += (_, e) =>
                {
                    try
                    {
                        var target = NewsFeedLinkResolver.Resolve(e.Uri, options.UnwrapTrackingLinks);
                        if (!IsWebUri(target))
                        {
                            return;
                        }

                        var url = target.AbsoluteUri;
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
                    }
                    catch { /* ignore */ }
                };
                return link;
            }
        }

        // Reached for missing, relative or non-web hrefs, and for web hrefs whose resolved target
        // fails IsWebUri. The content stays visible but has no link behaviour.
        var span = new Span();
        span.Inlines.AddRange(children);
        return span;
    }

    private static bool IsWebUri(Uri? uri)
    {
        // Requires an absolute Uri whose scheme is exactly http or https. Null yields false.
        return uri != null
            && uri.IsAbsoluteUri
            && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
    }

    private static Paragraph ConvertHeading(HtmlNode node, FlowDocumentConversionOptions options)
    {
        // Callers pass only names from HeadingElements, so the second character is the level
        // digit. For example, h3 gives 3 and size 15.0, while h5 and h6 both fall to 12.0.
        var level = node.Name[1] - '0';
        var fontSize = level switch
        {
            1 => 20.0,
            2 => 17.0,
            3 => 15.0,
            4 => 13.0,
            _ => 12.0,
        };

        var para = new Paragraph
        {
            FontWeight = FontWeights.Bold,
            FontSize = fontSize,
            Margin = new Thickness(0, 6, 0, 3),
        };

        // All children are flattened into the heading's single paragraph, so nested blocks lose
        // their own structure.
        foreach (var child in node.ChildNodes)
        {
            foreach (var inline in ConvertInlineNode(child, options))
            {
                para.Inlines.Add(inline);
            }
        }

        return para;
    }

    private static Paragraph ConvertBlockquote(HtmlNode node, FlowDocumentConversionOptions options)
    {
        // Becomes one indented italic paragraph with a grey left border. As with headings, nested
        // paragraphs or lists are merged into its inlines through ConvertInlineNode.
        var para = new Paragraph
        {
            Margin = new Thickness(16, 4, 0, 4),
            BorderBrush = Brushes.Gray,
            BorderThickness = new Thickness(2, 0, 0, 0),
            Padding = new Thickness(8, 0, 0, 0),
            FontStyle = FontStyles.Italic,
        };

        foreach (var child in node.ChildNodes)
        {
            foreach (var inline in ConvertInlineNode(child, options))
            {
                para.Inlines.Add(inline);
            }
        }

        return para;
    }

    private static Paragraph ConvertPre(HtmlNode node)
    {
        // InnerText keeps the original spacing and line breaks, and entities are decoded. Tags
        // inside pre are not rendered; only their text appears.
        var para = new Paragraph(new Run(HtmlAgilityPack.HtmlEntity.DeEntitize(node.InnerText)))
        {
            FontFamily = new FontFamily("Consolas"),
            Margin = new Thickness(0, 4, 0, 4),
        };

        return para;
    }

    private static Block CreateHorizontalRule()
    {
        // Use a paragraph with a bottom border as a simple horizontal rule
        var para = new Paragraph(new Run(" "))
        {
            BorderBrush = Brushes.Gray,
            BorderThickness = new Thickness(0, 0, 0, 1),
            Margin = new Thickness(0, 4, 0, 4),
            FontSize = 1,
        };

        return para;
    }

    /// <summary>
    /// Renders an HTML <c>table</c> as a WPF <see cref="Table"/>.
    /// Row/column counts are capped to limit FlowDocument cost on large reports.
    /// </summary>
    private static Table? ConvertTable(HtmlNode tableNode, FlowDocumentConversionOptions options)
    {
        var rows = CollectTableRows(tableNode);

        if (rows.Count == 0)
        {
            return null;
        }

        // The column count is the widest row's number of direct td and th children, capped at 8
        // below. For example, rows with 3, 5 and 12 cells give 8 columns, and the 12-cell row
        // keeps only its first 8 cells. Colspan plays no part in this count.
        var maxCols = rows.Max(r => r.ChildNodes.Count(c =>
            c.Name.Equals("td", StringComparison.OrdinalIgnoreCase) || c.Name.Equals("th", StringComparison.OrdinalIgnoreCase)));

        if (maxCols == 0)
        {
            return null;
        }

        maxCols = Math.Min(maxCols, 8);

        var table = new Table
        {
            CellSpacing = 0,
            Margin = new Thickness(0, 4, 0, 4),
        };

        for (var c = 0; c < maxCols; c++)
        {
            table.Columns.Add(new TableColumn());
        }

        var rowGroup = new TableRowGroup();
        foreach (var row in rows)
        {
            var tableRow = new TableRow();
            var cells = row.ChildNodes
                .Where(c => c.Name.Equals("td", StringComparison.OrdinalIgnoreCase)
                         || c.Name.Equals("th", StringComparison.OrdinalIgnoreCase))
                .Take(maxCols)
                .ToList();

            foreach (var cell in cells)
            {
                var isHeader = cell.Name.Equals("th", StringComparison.OrdinalIgnoreCase);
                // Cell content recurses through ConvertNodes, so nested tables, lists and
                // paragraphs keep their structure. An empty cell gets an empty paragraph, so the
                // row still holds that cell.
                var blocks = ConvertNodes(cell.ChildNodes, options).ToList();
                if (blocks.Count == 0)
                {
                    blocks.Add(new Paragraph());
                }

                // A missing or non-numeric colspan counts as 1. Values are capped at the column
                // count and raised to at least 1: "12" gives 8 when there are 8 columns, and "0"
                // or "-2" gives 1.
                var colspan = int.TryParse(cell.GetAttributeValue("colspan", "1"), out var cs) ? cs : 1;
                colspan = Math.Min(colspan, maxCols);

                var tableCell = new TableCell
                {
                    ColumnSpan = Math.Max(1, colspan),
                    Padding = new Thickness(2, 1, 2, 1),
                    BorderBrush = Brushes.DimGray,
                    BorderThickness = new Thickness(0, 0, 0.5, 0.5),
                };

                // Header cells are only made bold. They stay in the same row group as the body
                // rows.
                if (isHeader)
                {
                    tableCell.FontWeight = FontWeights.Bold;
                }

                foreach (var block in blocks)
                {
                    tableCell.Blocks.Add(block);
                }

                tableRow.Cells.Add(tableCell);
            }

            rowGroup.Rows.Add(tableRow);
        }

        table.RowGroups.Add(rowGroup);
        return table;
    }

    private static List<HtmlNode> CollectTableRows(HtmlNode tableNode)
    {
        // Collects direct tr children and tr children of thead, tbody and tfoot in source order,
        // so a tfoot written first stays first. Rows nested deeper, such as those in an inner
        // table, are not collected here. Only the first 48 rows are kept.
        var rows = new List<HtmlNode>();
        foreach (var child in tableNode.ChildNodes)
        {
            var name = child.Name.ToLowerInvariant();
            if (name == "tr")
            {
                rows.Add(child);
            }
            else if (name is "thead" or "tbody" or "tfoot")
            {
                rows.AddRange(child.ChildNodes.Where(c => c.Name.Equals("tr", StringComparison.OrdinalIgnoreCase)));
            }
        }

        return rows.Take(48).ToList();
    }

    private static List? ConvertList(HtmlNode node, bool isOrdered, FlowDocumentConversionOptions options)
    {
        // Items recurse through ConvertNodes, so their paragraphs, nested lists and tables stay
        // block-level. Children that are not li, including stray text between items, are ignored.
        var list = new List
        {
            MarkerStyle = isOrdered ? TextMarkerStyle.Decimal : TextMarkerStyle.Disc,
            Margin = new Thickness(0, 2, 0, 2),
        };
        var emitted = 0;
        foreach (var child in node.ChildNodes)
        {
            if (child.Name.Equals("li", StringComparison.OrdinalIgnoreCase))
            {
                // The counter is incremented before the check, so items 1 to 64 are kept and the
                // 65th ends the loop.
                if (++emitted > 64)
                {
                    break;
                }

                var blocks = ConvertNodes(child.ChildNodes, options).ToList();
                if (blocks.Count == 0)
                {
                    blocks.Add(new Paragraph());
                }

                var listItem = new ListItem();
                foreach (var block in blocks)
                {
                    listItem.Blocks.Add(block);
                }

                list.ListItems.Add(listItem);
            }
        }

        // A list with no li children returns null, and the caller yields nothing for it.
        return list.ListItems.Count > 0 ? list : null;
    }

    private static Inline WrapInSpan(List<Inline> inlines, Action<Span> configure)
    {
        // Moves the converted children into a new span, then lets the caller's delegate set the
        // formatting.
        var span = new Span();
        span.Inlines.AddRange(inlines);
        configure(span);
        return span;
    }

    private static void ApplyInlineStyle(Span span, HtmlNode node)
    {
        // Only four properties are read. Keys ignore case, but font-weight and font-style values
        // must be exactly bold and italic, so values such as 700 leave the span unchanged.
        var style = node.GetAttributeValue("style", null);
        if (style == null)
        {
            return;
        }

        var styles = ParseStyleProperties(style);

        if (styles.TryGetValue("font-weight", out var fw) && fw == "bold")
        {
            span.FontWeight = FontWeights.Bold;
        }

        if (styles.TryGetValue("font-style", out var fs) && fs == "italic")
        {
            span.FontStyle = FontStyles.Italic;
        }

        if (styles.TryGetValue("color", out var colorStr))
        {
            var brush = TryParseBrush(colorStr);
            if (brush != null)
            {
                span.Foreground = brush;
            }
        }

        // text-decoration is matched by substring, so "underline dotted" also underlines.
        if (styles.TryGetValue("text-decoration", out var td) && td.Contains("underline"))
        {
            span.TextDecorations = TextDecorations.Underline;
        }
    }

    private static Dictionary<string, string> ParseStyleProperties(string style)
    {
        // Keys compare without case, and a later duplicate overwrites an earlier one. For example,
        // "Color: red; font-weight:bold;;x" gives color=red and font-weight=bold: the split drops
        // the empty part, and x is skipped because it has no colon. A value keeps any later
        // colons, since only the first colon splits.
        var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        var parts = style.Split(';', StringSplitOptions.RemoveEmptyEntries);
        foreach (var part in parts)
        {
            var idx = part.IndexOf(':');
            if (idx > 0)
            {
                var key = part[..idx].Trim();
                var val = part[(idx + 1)..].Trim();
                result[key] = val;
            }
        }

        return result;
    }

    private static SolidColorBrush? TryParseBrush(string colorStr)
    {
        try
        {
            // Hex strings of four or more characters go through ColorConverter, e.g. #f00 or
            // #80ff0000. Any other string is looked up as a static Colors property ignoring case,
            // so "red" resolves, while rgb(...) finds no property and yields null. Invalid hex
            // makes the conversion throw, and the catch turns that into null.
            colorStr = colorStr.Trim();
            if (colorStr.StartsWith('#') && colorStr.Length >= 4)
            {
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString(colorStr));
            }

            var namedColor = typeof(Colors).GetProperty(colorStr, System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)?.GetValue(null);
            if (namedColor is Color color)
            {
                return new SolidColorBrush(color);
            }
        }
        catch
        {
            // ignore
        }

        return null;
    }

    private static bool IsHidden(HtmlNode node)
    {
        // Used at both conversion levels. display:none hides the node whatever the case of the
        // value; other hiding styles such as visibility are not checked.
        var style = node.GetAttributeValue("style", null);
        if (style == null)
        {
            return false;
        }

        var styles = ParseStyleProperties(style);
        return styles.TryGetValue("display", out var display) && display.Equals("none", StringComparison.OrdinalIgnoreCase);
    }

    private static string CollapseWhitespace(string text)
    {
        // Replaces each run of whitespace with one space without trimming, so spaces between
        // adjacent runs survive, as in "Hello <b>world</b>". Example: " a \n\t b" becomes " a b".
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        var sb = new StringBuilder(text.Length);
        var lastWasSpace = false;
        foreach (var ch in text)
        {
            if (char.IsWhiteSpace(ch))
            {
                if (!lastWasSpace)
                {
                    sb.Append(' ');
                }

                lastWasSpace = true;
            }
            else
            {
                sb.Append(ch);
                lastWasSpace = false;
            }
        }

        return sb.ToString();
    }
}

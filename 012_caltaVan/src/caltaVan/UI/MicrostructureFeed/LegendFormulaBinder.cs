/*
 * Renders a formula, given as a sequence of text-and-kind tokens, into a TextBlock as colored Runs
 * through an attached Tokens property. Setting the property triggers OnTokensChanged. That handler
 * clears the TextBlock's inlines and appends one Run per token, or a LineBreak for newline tokens.
 * Each Run is colored from a fixed set of frozen dark-theme brushes chosen by token kind.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace caltaVan.UI.MicrostructureFeed;

// Token kinds used to color formula text; tokens carry only text+kind.
public enum FormulaTokenKind
{
    Plain,
    Keyword,
    Ident,
    Number,
    Operator,
    Comment,
    NewLine
}

public readonly record struct FormulaToken(string Text, FormulaTokenKind Kind);

// Attached properties that paint a sequence of FormulaTokens into a TextBlock as
// colored Runs. Lets the XAML stay declarative:
//
//   <TextBlock caltaVan:LegendFormulaBinder.Tokens="{Binding Tokens}"/>
//
// Each new Tokens value triggers a full Inlines rebuild.
public static class LegendFormulaBinder
{
    /// <summary>
    /// The default is null, and the change callback is the only place where inlines are built. The
    /// text therefore updates only when a new Tokens value is assigned, not when an existing
    /// collection is mutated.
    /// </summary>
    public static readonly DependencyProperty TokensProperty =
        DependencyProperty.RegisterAttached(
            "Tokens",
            typeof(IEnumerable<FormulaToken>),
            typeof(LegendFormulaBinder),
            new PropertyMetadata(null, OnTokensChanged));

    public static void SetTokens(DependencyObject d, IEnumerable<FormulaToken> value)
        => d.SetValue(TokensProperty, value);

    public static IEnumerable<FormulaToken>? GetTokens(DependencyObject d)
        => (IEnumerable<FormulaToken>?)d.GetValue(TokensProperty);

    // Dark-theme palette.
    private static readonly Brush KeywordBrush   = Frozen(Color.FromRgb(0x56, 0x9C, 0xD6)); // #569CD6
    private static readonly Brush IdentBrush     = Frozen(Color.FromRgb(0x9C, 0xDC, 0xFE)); // #9CDCFE
    private static readonly Brush NumberBrush    = Frozen(Color.FromRgb(0xB5, 0xCE, 0xA8)); // #B5CEA8
    private static readonly Brush OperatorBrush  = Frozen(Color.FromRgb(0xD4, 0xD4, 0xD4)); // #D4D4D4
    private static readonly Brush CommentBrush   = Frozen(Color.FromRgb(0x6A, 0x99, 0x55)); // #6A9955
    private static readonly Brush PlainBrush     = Frozen(Color.FromRgb(0xD4, 0xD4, 0xD4));

    private static void OnTokensChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not TextBlock tb) return;

        // Inlines are cleared before the type check, so setting Tokens to null empties the
        // TextBlock instead of leaving the old formula.
        tb.Inlines.Clear();
        if (e.NewValue is not IEnumerable<FormulaToken> tokens) return;

        foreach (var tok in tokens)
        {
            // A NewLine token's Text is ignored; it contributes only a LineBreak.
            if (tok.Kind == FormulaTokenKind.NewLine)
            {
                tb.Inlines.Add(new LineBreak());
                continue;
            }

            var run = new Run(tok.Text) { Foreground = BrushFor(tok.Kind) };
            if (tok.Kind == FormulaTokenKind.Comment) run.FontStyle = FontStyles.Italic;
            tb.Inlines.Add(run);
        }
    }

    /// <summary>
    /// Plain, and any kind without its own arm, falls back to PlainBrush. That brush has the same
    /// color as OperatorBrush, so operators look like plain text.
    /// </summary>
    private static Brush BrushFor(FormulaTokenKind kind) => kind switch
    {
        FormulaTokenKind.Keyword  => KeywordBrush,
        FormulaTokenKind.Ident    => IdentBrush,
        FormulaTokenKind.Number   => NumberBrush,
        FormulaTokenKind.Operator => OperatorBrush,
        FormulaTokenKind.Comment  => CommentBrush,
        _                         => PlainBrush,
    };

    /// <summary>
    /// Freezing makes the brush unmodifiable, which lets WPF share one static instance across every
    /// Run and thread.
    /// </summary>
    private static Brush Frozen(Color color)
    {
        var b = new SolidColorBrush(color);
        b.Freeze();
        return b;
    }
}

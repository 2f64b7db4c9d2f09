namespace caltaVan.UI.MicrostructureFeed;

/// <summary>
/// Categorizes a lexed span of formula source for syntax highlighting.
/// </summary>
public enum FormulaTokenKind
{
    /// <summary>Fallback for an unrecognized character (rendered in the default text color).</summary>
    Plain,

    /// <summary>Identifiers that match the formula language built-ins.</summary>
    Keyword,

    /// <summary>User-defined identifiers.</summary>
    Ident,

    /// <summary>Numeric literals including integer / decimal / scientific notation.</summary>
    Number,

    /// <summary>Arithmetic and comparison operators.</summary>
    Operator,

    /// <summary>Comment bodies.</summary>
    Comment,

    /// <summary>Explicit newline token so the highlighter can preserve source formatting.</summary>
    NewLine,
}

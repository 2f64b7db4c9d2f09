/*
 * Describes one conditional-format rule as data: a field, a comparison, a value and the appearance
 * to show. Factory methods build the common sign checks against zero. WithPrefix rewrites the
 * field and any bracketed reference to it in the expression, so a rule declared on a nested type
 * can target a dotted path.
 */
namespace caltaVan.Core.FormatConditions;

/// <summary>
/// Toolkit-independent description of one DevExpress FormatCondition: compares <see cref="FieldName"/>
/// against <see cref="Value"/> using <see cref="Comparison"/>.
/// </summary>
public sealed class FormatConditionDefinition
{
    public required string FieldName { get; init; }

    public string? Expression { get; init; }

    public FormatComparison Comparison { get; init; }

    public object? Value { get; init; }

    /// <summary>Apply to the whole row.</summary>
    public bool ApplyToRow { get; init; }

    public FormatAppearance? Appearance { get; init; }

    public static FormatConditionDefinition GreaterThanZero(string fieldName, bool applyToRow = false)
        => Compare(fieldName, FormatComparison.Greater, 0, FormatAppearance.Positive, applyToRow);

    public static FormatConditionDefinition LessThanZero(string fieldName, bool applyToRow = false)
        => Compare(fieldName, FormatComparison.Less, 0, FormatAppearance.Negative, applyToRow);

    public static FormatConditionDefinition EqualToZero(string fieldName, bool applyToRow = false)
        => Compare(fieldName, FormatComparison.Equal, 0, FormatAppearance.Neutral, applyToRow);

    public static FormatConditionDefinition EqualTo(string fieldName, object value, FormatAppearance appearance, bool applyToRow = false)
        => Compare(fieldName, FormatComparison.Equal, value, appearance, applyToRow);

    /// <summary>
    /// Returns the positive rule and then the negative rule, plus the zero rule last when
    /// includeZero is set. A null or empty field name throws before any rule is built.
    /// </summary>
    public static IReadOnlyList<FormatConditionDefinition> Signed(string fieldName, bool includeZero = false, bool applyToRow = false)
    {
        ArgumentException.ThrowIfNullOrEmpty(fieldName);
        return includeZero
            ? [GreaterThanZero(fieldName, applyToRow), LessThanZero(fieldName, applyToRow), EqualToZero(fieldName, applyToRow)]
            : [GreaterThanZero(fieldName, applyToRow), LessThanZero(fieldName, applyToRow)];
    }

    /// <summary>
    /// Shared builder for the factories. It never sets Expression, so rules made here carry only a
    /// comparison.
    /// </summary>
    private static FormatConditionDefinition Compare(string fieldName, FormatComparison comparison, object? value, FormatAppearance appearance, bool applyToRow)
        => new() { FieldName = fieldName, Comparison = comparison, Value = value, Appearance = appearance, ApplyToRow = applyToRow };

    public FormatConditionDefinition WithPrefix(string? prefix)
    {
        // A null or empty prefix returns this same instance rather than a copy.
        if (string.IsNullOrEmpty(prefix))
        {
            return this;
        }

        string prefixed = prefix + "." + FieldName;
        string? expression = Expression;
        if (!string.IsNullOrEmpty(expression) && !string.IsNullOrEmpty(FieldName))
        {
            // Only exact, ordinal "[Field]" tokens are rewritten. With prefix "Pos" and field
            // "Qty", "[Qty] > 0" becomes "[Pos.Qty] > 0", while other bracketed fields stay as
            // they are.
            expression = expression.Replace("[" + FieldName + "]", "[" + prefixed + "]", StringComparison.Ordinal);
        }

        return new FormatConditionDefinition
        {
            FieldName = prefixed,
            Expression = expression,
            Comparison = Comparison,
            Value = Value,
            ApplyToRow = ApplyToRow,
            Appearance = Appearance
        };
    }
}

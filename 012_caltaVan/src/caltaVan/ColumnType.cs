/*
 * Lists the kinds of column content, from text and times to numeric, change and symbol values.
 */
namespace caltaVan;

public enum ColumnType
{
    Text,
    Time,
    Numeric,
    NumericChange,
    NumericPctChange,
    Default,
    Humanize,
    Enum,
    Number,
    Symbol,
    TakenTime,
    Integer,
    Int,
    Double,
    Decimal,
    DateTime
}

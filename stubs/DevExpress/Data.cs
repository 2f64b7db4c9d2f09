// Stands in for the DevExpress WPF library (data layer: DevExpress.Data and its TreeList/Helpers/Filtering
// namespaces, and DevExpress.XtraGrid): sort orders, unbound column info and the evaluator of unbound
// expressions. Written from the project's calls only.
using System;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending,
    }

    public enum UnboundColumnType
    {
        Bound,
        Integer,
        Decimal,
        DateTime,
        String,
        Boolean,
        Object,
    }

    /// <summary>Name, type and expression of a column whose values are computed, not read from the row.</summary>
    public class UnboundColumnInfo
    {
        public UnboundColumnInfo(string name, UnboundColumnType columnType, bool readOnly, string expression = null)
        {
            Name = name;
            ColumnType = columnType;
            ReadOnly = readOnly;
            Expression = expression;
        }

        public string Name { get; }
        public UnboundColumnType ColumnType { get; }
        public bool ReadOnly { get; }
        public string Expression { get; }
        public Type DataType { get; set; }
    }

    /// <summary>The value an unbound column shows when its expression yields nothing.</summary>
    public sealed class UnboundErrorObject
    {
        public static readonly UnboundErrorObject Value = new UnboundErrorObject();

        private UnboundErrorObject() { }

        public override string ToString() => "#Err";
    }

    /// <summary>
    /// Evaluates an unbound expression against a row. The expressions it reads are field
    /// references: "[Field]" or "Field", with dots for nested properties.
    /// </summary>
    public class ExpressionEvaluator
    {
        private readonly string _path;

        /// <summary>
        /// Unlike the DevExpress evaluator, which reads the full criteria language with its
        /// operators and functions, this stub only follows a property path: "[Order.Total]" trims
        /// to "Order.Total", and the result is null at any missing property or null link.
        /// </summary>
        public ExpressionEvaluator(string expression)
        {
            _path = expression?.Trim().TrimStart('[').TrimEnd(']');
        }

        public object Evaluate(object row)
        {
            if (row == null || string.IsNullOrEmpty(_path)) return null;
            object current = row;
            foreach (var part in _path.Split('.'))
            {
                if (current == null) return null;
                var property = TypeDescriptor.GetProperties(current)[part];
                if (property == null) return null;
                current = property.GetValue(current);
            }
            return current;
        }
    }
}

namespace DevExpress.Data.TreeList
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.Data.TreeList.DataHelpers
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.Data.Helpers
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.Data.Filtering
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text.RegularExpressions;

    /// <summary>
    /// A row filter written as text: comparisons "[Field] op value" (op one of = <> != > >= < <=,
    /// value a number, 'text', True/False or Null) joined by And / Or (And binds first).
    /// </summary>
    public sealed class CriteriaOperator
    {
        private static readonly Regex Comparison = new Regex(
            @"^\s*\[(?<field>[^\]]+)\]\s*(?<op><>|!=|>=|<=|=|>|<)\s*(?<value>'(?:[^']|'')*'|[^\s]+)\s*$", RegexOptions.Compiled);

        private readonly string _text;
        private readonly List<List<(string Field, string Op, object Value)>> _anyOf;

        private CriteriaOperator(string text, List<List<(string, string, object)>> anyOf)
        {
            _text = text;
            _anyOf = anyOf;
        }

        /// <summary>
        /// The DevExpress parser reads the whole criteria language, but this stub reads only
        /// "[Field] op value" comparisons split on Or and then on And. It strips parentheses from
        /// each comparison's ends instead of grouping by them, and it throws FormatException on
        /// anything else.
        /// </summary>
        public static CriteriaOperator Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            var anyOf = new List<List<(string, string, object)>>();
            foreach (var orPart in Regex.Split(text, @"\s+or\s+", RegexOptions.IgnoreCase))
            {
                var allOf = new List<(string, string, object)>();
                foreach (var andPart in Regex.Split(orPart, @"\s+and\s+", RegexOptions.IgnoreCase))
                {
                    var m = Comparison.Match(andPart.Trim().TrimStart('(').TrimEnd(')'));
                    if (!m.Success) throw new FormatException("Cannot read the filter part: " + andPart);
                    allOf.Add((m.Groups["field"].Value, m.Groups["op"].Value, ReadValue(m.Groups["value"].Value)));
                }
                anyOf.Add(allOf);
            }
            return new CriteriaOperator(text, anyOf);
        }

        private static object ReadValue(string text)
        {
            if (text.StartsWith("'")) return text.Substring(1, text.Length - 2).Replace("''", "'");
            if (string.Equals(text, "null", StringComparison.OrdinalIgnoreCase)) return null;
            if (bool.TryParse(text, out var b)) return b;
            if (decimal.TryParse(text.TrimEnd('m', 'M'), NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return d;
            return text;
        }

        /// <summary>Whether row passes the filter.</summary>
        public bool Fit(object row)
            => _anyOf.Any(allOf => allOf.All(c => Holds(new ExpressionEvaluator(c.Field).Evaluate(row), c.Op, c.Value)));

        private static bool Holds(object actual, string op, object expected)
        {
            int? cmp;
            if (actual == null || expected == null) cmp = actual == null && expected == null ? 0 : (int?)null;
            else if (expected is decimal e && actual is IConvertible && !(actual is string))
            {
                try { cmp = Convert.ToDecimal(actual, CultureInfo.InvariantCulture).CompareTo(e); }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException) { cmp = null; }
            }
            else cmp = string.Compare(Convert.ToString(actual, CultureInfo.InvariantCulture), Convert.ToString(expected, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
            return op switch
            {
                "=" => cmp == 0,
                "<>" or "!=" => cmp != 0,
                ">" => cmp > 0,
                ">=" => cmp >= 0,
                "<" => cmp < 0,
                "<=" => cmp <= 0,
                _ => false,
            };
        }

        public override string ToString() => _text;
    }
}

namespace DevExpress.XtraGrid
{
    internal static class NamespaceMarker { }
}

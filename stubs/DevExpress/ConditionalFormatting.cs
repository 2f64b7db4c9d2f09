// Stands in for the DevExpress WPF library (DevExpress.Xpf.Core.ConditionalFormatting and the
// appearance events of DevExpress.Xpf.Grid): format conditions a view applies to the cells or rows
// whose value compares as set. Written from the project's calls only.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using Brush = System.Windows.Media.Brush;
using FontStyle = System.Windows.FontStyle;

namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    /// <summary>The brushes and font a condition applies.</summary>
    public class Format : DependencyObject
    {
        public Brush Background { get; set; }
        public Brush Foreground { get; set; }
        public FontWeight? FontWeight { get; set; }
        public FontStyle? FontStyle { get; set; }
    }

    public enum ConditionRule
    {
        None,
        Equal,
        NotEqual,
        Between,
        NotBetween,
        Less,
        Greater,
        GreaterOrEqual,
        LessOrEqual,
        Expression,
    }

    /// <summary>Base of the conditions: which field it reads and whether it formats the whole row.</summary>
    public abstract class FormatConditionBase : DependencyObject
    {
        public string FieldName { get; set; }
        public bool ApplyToRow { get; set; }
        public Format Format { get; set; }
        public bool IsEnabled { get; set; } = true;

        /// <summary>Whether the condition holds for a cell's value in row.</summary>
        public abstract bool Matches(object value, object row);
    }

    /// <summary>Compares the field's value with Value1 (and Value2 for a range).</summary>
    public class FormatCondition : FormatConditionBase
    {
        public ConditionRule ValueRule { get; set; }
        public object Value1 { get; set; }
        public object Value2 { get; set; }
        public string Expression { get; set; }

        private string _parsedText;
        private DevExpress.Data.Filtering.CriteriaOperator _parsed;

        /// <summary>A non-blank Expression ("[Field] op value" criteria) decides alone; else the field's value is compared by ValueRule.</summary>
        public override bool Matches(object value, object row)
        {
            if (!IsEnabled) return false;
            if (!string.IsNullOrWhiteSpace(Expression))
            {
                if (_parsedText != Expression)
                {
                    _parsedText = Expression;
                    try { _parsed = DevExpress.Data.Filtering.CriteriaOperator.Parse(Expression); }
                    catch (FormatException) { _parsed = null; }
                }
                return _parsed != null && _parsed.Fit(row);
            }
            int? c1 = Compare(value, Value1), c2 = Compare(value, Value2);
            return ValueRule switch
            {
                ConditionRule.Equal => c1 == 0,
                ConditionRule.NotEqual => c1 != 0,
                ConditionRule.Less => c1 < 0,
                ConditionRule.Greater => c1 > 0,
                ConditionRule.GreaterOrEqual => c1 >= 0,
                ConditionRule.LessOrEqual => c1 <= 0,
                ConditionRule.Between => c1 >= 0 && c2 <= 0,
                ConditionRule.NotBetween => c1 < 0 || c2 > 0,
                _ => false,
            };
        }

        private static int? Compare(object value, object operand)
        {
            if (value == null || operand == null) return null;
            try
            {
                if (value is IConvertible && operand is IConvertible && !(value is string) && !(operand is string))
                    return Convert.ToDecimal(value).CompareTo(Convert.ToDecimal(operand));
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) { }
            return string.Compare(value.ToString(), operand.ToString(), StringComparison.CurrentCulture);
        }
    }

    public class FormatConditionCollection : ObservableCollection<FormatConditionBase>
    {
    }
}

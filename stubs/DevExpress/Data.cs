// Stands in for the DevExpress data library (DevExpress.Data and its TreeList/Helpers/Filtering
// namespaces, and DevExpress.XtraGrid): sort orders, unbound column info and the evaluator of unbound
// expressions. Written from the project's calls only.
using System;
using System.ComponentModel;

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
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraGrid
{
    internal static class NamespaceMarker { }
}

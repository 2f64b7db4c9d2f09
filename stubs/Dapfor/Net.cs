// Stand-in for Dapfor.Net (grid and data-binding library): the attributes that mark a business
// object's properties as grid fields, the cell formats (IFormat, Format, DoubleFormat) and the
// thread-safe binding list.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Dapfor.Net.Data
{
    /// <summary>
    /// A property shown as a grid column; the id is also the name raised in PropertyChanged.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class FieldAttribute : Attribute
    {
        public FieldAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }

    /// <summary>
    /// A property whose own fields are shown as the object's fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CompositeFieldAttribute : Attribute
    {
    }

    /// <summary>
    /// One field of one object: what a format reads and writes.
    /// </summary>
    public interface IDataField
    {
        string Id { get; }
        object Value { get; set; }
    }

    /// <summary>
    /// A binding list whose changes are made one at a time, whichever thread makes them.
    /// </summary>
    public class ThreadSafeBindingList<T> : BindingList<T>
    {
        private readonly object _lock = new();

        protected override void InsertItem(int index, T item) { lock (_lock) base.InsertItem(index, item); }
        protected override void SetItem(int index, T item) { lock (_lock) base.SetItem(index, item); }
        protected override void RemoveItem(int index) { lock (_lock) base.RemoveItem(index); }
        protected override void ClearItems() { lock (_lock) base.ClearItems(); }
    }
}

namespace Dapfor.Net.Formats
{
    using Dapfor.Net.Data;

    public interface IFormat
    {
        string Format(IDataField dataField);
        bool CanParse(string text, IDataField dataField);
        void Parse(string text, IDataField dataField);
    }

    /// <summary>
    /// The format of a field: an IFormat type to create, or a .NET format pattern such as "0.00".
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class FormatAttribute : Attribute
    {
        public FormatAttribute(Type formatType)
        {
            if (!typeof(IFormat).IsAssignableFrom(formatType))
                throw new ArgumentException($"{formatType} does not implement IFormat.", nameof(formatType));
            Format = (IFormat)Activator.CreateInstance(formatType);
        }

        public FormatAttribute(string pattern) : this(pattern, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// The prefix may hold one part per sign, "positive;negative;zero", like the pattern.
        /// </summary>
        public FormatAttribute(string pattern, string prefix, string suffix)
        {
            Format = new PatternFormat(pattern, prefix, suffix);
        }

        public IFormat Format { get; }

        private sealed class PatternFormat : IFormat
        {
            private readonly string _pattern;
            private readonly string[] _prefixes;
            private readonly string _suffix;

            public PatternFormat(string pattern, string prefix, string suffix)
            {
                _pattern = pattern;
                _prefixes = (prefix ?? string.Empty).Split(';');
                _suffix = suffix ?? string.Empty;
            }

            public string Format(IDataField dataField)
            {
                if (dataField.Value is not IFormattable value)
                    return Convert.ToString(dataField.Value, CultureInfo.CurrentCulture);

                var text = value.ToString(_pattern, CultureInfo.CurrentCulture);
                var sign = Math.Sign(Convert.ToDouble(dataField.Value, CultureInfo.InvariantCulture));
                var prefix = _prefixes.Length == 1 ? _prefixes[0] : _prefixes[sign > 0 ? 0 : sign < 0 ? 1 : Math.Min(2, _prefixes.Length - 1)];
                // A sign the pattern already writes is not written twice.
                if (!text.StartsWith(prefix, StringComparison.Ordinal))
                    text = prefix + text;
                return text + _suffix;
            }

            public bool CanParse(string text, IDataField dataField) => false;

            public void Parse(string text, IDataField dataField)
            {
            }
        }
    }

    /// <summary>
    /// Shows a number with Precision decimals; ShortForm drops trailing zeros of the decimals and
    /// ShowZero false shows zero as an empty cell. Typed text is parsed back as a number.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class DoubleFormatAttribute : Attribute, IFormat
    {
        public DoubleFormatAttribute()
        {
        }

        public DoubleFormatAttribute(int precision, bool shortForm, bool showZero)
        {
            Precision = precision;
            ShortForm = shortForm;
            ShowZero = showZero;
        }

        public int Precision { get; set; } = 2;
        public bool ShortForm { get; set; }
        public bool ShowZero { get; set; } = true;

        public string Format(IDataField dataField)
        {
            if (dataField.Value == null)
                return string.Empty;
            var value = Convert.ToDouble(dataField.Value, CultureInfo.InvariantCulture);
            if (value == 0 && !ShowZero)
                return string.Empty;
            var pattern = "#,##0." + new string(ShortForm ? '#' : '0', Math.Max(Precision, 0));
            return value.ToString(pattern.TrimEnd('.'), CultureInfo.CurrentCulture);
        }

        public bool CanParse(string text, IDataField dataField)
        {
            return string.IsNullOrWhiteSpace(text) || double.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out _);
        }

        public void Parse(string text, IDataField dataField)
        {
            var value = string.IsNullOrWhiteSpace(text) ? 0 : double.Parse(text, NumberStyles.Number, CultureInfo.CurrentCulture);
            dataField.Value = dataField.Value == null ? value : Convert.ChangeType(value, dataField.Value.GetType(), CultureInfo.InvariantCulture);
        }
    }
}

namespace Dapfor.Net.Events
{
    // The business objects import this namespace and use none of its types.
    internal static class NamespaceMarker
    {
    }
}

namespace Dapfor.Library
{
    // The price-feed proxies alias this namespace and use none of its types.
    internal static class NamespaceMarker
    {
    }
}

using System;

namespace BaseUtils.Visuals
{
    /// <summary>
    /// How a visual field's value is shown in a grid column.
    /// </summary>
    public enum FormatType
    {
        General = 0,
        StringVal,
        AlphaNumeric,
        Integer,
        Number,
        Price,
        Currency,
        Bool,
        Boolean,
        Time,
        DayTime,
        HMStoDot,
        DateYearMonthDay,
        TimeSpan,
        Elapsed,
    }

    /// <summary>
    /// Marks a class whose [VisualField] members can be shown in a grid.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SupportsVisualAttribute : Attribute
    {
    }

    /// <summary>
    /// A member shown as a grid column: its caption, format, decimals, whether it can be edited
    /// (or is shown at first) and its width.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class VisualFieldAttribute : Attribute
    {
        public VisualFieldAttribute(string name) : this(name, FormatType.General, 0, false, 0) { }
        public VisualFieldAttribute(string name, bool canEdit, int visualIndex) : this(name, FormatType.General, 0, canEdit, visualIndex) { }
        public VisualFieldAttribute(string name, FormatType formatType, bool canEdit = false, int visualIndex = 0) : this(name, formatType, 0, canEdit, visualIndex) { }
        public VisualFieldAttribute(string name, FormatType formatType, int decimals, bool canEdit, int visualIndex)
        {
            Name = name;
            FormatType = formatType;
            Decimals = decimals;
            CanEdit = canEdit;
            VisualIndex = visualIndex;
        }

        public string Name { get; }
        public FormatType FormatType { get; }
        public int Decimals { get; }
        public bool CanEdit { get; }
        public int VisualIndex { get; }
    }

    /// <summary>
    /// Grid column options of a visual field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ColumnOptionsAttribute : Attribute
    {
        public bool AllowEdit { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
        public int ColumnIndex { get; set; } = -1;
    }

    /// <summary>
    /// The column is summed in group rows.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class GroupSummaryAttribute : Attribute
    {
    }

    /// <summary>
    /// The column is summed in the grid's footer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class SummaryAttribute : Attribute
    {
    }
}

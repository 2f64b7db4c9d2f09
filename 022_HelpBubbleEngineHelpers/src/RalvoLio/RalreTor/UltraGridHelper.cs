/*
 * Builds and configures Infragistics grid columns, finds the grid row under a point, applies
 * grid-wide defaults, suppresses focus-rectangle drawing, and formats DateTime values for display.
 * CreateDataColumn appends a matched data column and grid column to lists the caller owns. The two
 * UpdateGridColumn overloads instead find or add a column in the grid's first band. All three
 * paths then apply the same settings: no editing unless editable, hidden unless visible, preferred
 * width, optional fixed width, cell appearance, and a number format chosen from the value type.
 * TimeFormatter is an IFormatProvider that hands its single inner ICustomFormatter to string
 * formatting calls.
 */
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using System;
using System.Collections.Generic;
using Appearance = Infragistics.Win.Appearance;
using AutoCompleteMode = Infragistics.Win.AutoCompleteMode;

namespace RalvoLio.RalreTor
{
    public static class UltraGridHelper
    {
        public static UltraGridColumn CreateDataColumn(List<UltraDataColumn> dataColumns, List<UltraGridColumn> gridColumns, string fieldName,
     string caption, Type type, out int colIndex,
     bool visible, int prefWidth, int width = 0, string format = null,
     Appearance appearance = null,
     bool editable = false,
     CellClickAction cellClickAction = CellClickAction.Default)
        {
            var dataCol = new UltraDataColumn(fieldName)
            {
                DataType = type
            };
            // The count before the add is the new data column's zero-based position: with three
            // existing columns colIndex is 3, and that value also becomes the grid column's
            // VisiblePosition below.
            colIndex = dataColumns.Count;
            dataColumns.Add(dataCol);

            // The grid column uses the same key as the data column, and a null or empty caption
            // falls back to fieldName.
            var gridCol = new UltraGridColumn(fieldName)
            {
                Header = { Caption = string.IsNullOrEmpty(caption) ? fieldName : caption },
                AutoCompleteMode = AutoCompleteMode.Suggest,
                CellDisplayStyle = CellDisplayStyle.FormattedText,
            };
            // CellActivation is set only to lock the column; when editable is true it is left at
            // whatever value it already has.
            if (!editable)
                gridCol.CellActivation = Activation.NoEdit;

            gridCol.Header.Editor = null;
            gridCol.Header.VisiblePosition = colIndex;
            gridCol.Hidden = !visible;
            // Only the preferred width is given; a height of 0 leaves the row height to the
            // layout.
            gridCol.RowLayoutColumnInfo.PreferredCellSize = new System.Drawing.Size(prefWidth, 0);

            // A width of 0 or less leaves the column width unchanged.
            if (width > 0)
                gridCol.Width = width;

            // Assigned even when null, so omitting appearance clears any cell appearance the
            // column had.
            gridCol.CellAppearance = appearance;

            // Format precedence is an explicit format, then two decimals for double, then zero
            // decimals for int or long. Types such as decimal, float or DateTime get no format
            // here.
            if (!string.IsNullOrEmpty(format))
                gridCol.Format = format;
            else if (type == typeof(double))
                gridCol.Format = Controls.GlobalOptions.GetNumberFormatString(2);
            else if (type == typeof(int) || type == typeof(long))
                gridCol.Format = Controls.GlobalOptions.GetNumberFormatString(0);

            gridCol.CellClickAction = cellClickAction;

            // The column is only added to the caller's list; attaching the lists to a grid or data
            // source happens elsewhere.
            gridColumns.Add(gridCol);
            return gridCol;
        }

        /// <summary>
        /// Finds or creates grid column for the data column.
        /// </summary>
        public static UltraGridColumn UpdateGridColumn(UltraGrid grid, UltraDataColumn srcDataColumn, string caption, bool visible, int prefWidth, int width = 0, string format = null, Appearance appearance = null, bool editable = false)
        {
            // An IndexOf result of -1 means band 0 has no column with this key. An existing column
            // keeps its current caption, because the caption is applied only when the column is
            // added.
            var gridCol = grid.DisplayLayout.Bands[0].Columns.IndexOf(srcDataColumn.Key) != -1 ? grid.DisplayLayout.Bands[0].Columns[srcDataColumn.Key] : null;
            if (gridCol == null)
                gridCol = grid.DisplayLayout.Bands[0].Columns.Add(srcDataColumn.Key, string.IsNullOrEmpty(caption) ? srcDataColumn.Key : caption);

            gridCol.AutoCompleteMode = AutoCompleteMode.Suggest;
            gridCol.CellDisplayStyle = CellDisplayStyle.FormattedText;
            if (!editable)
                gridCol.CellActivation = Activation.NoEdit;
            gridCol.Header.Editor = null;
            // Visible position follows the data column's index, so the grid shows columns in
            // data-source order.
            gridCol.Header.VisiblePosition = srcDataColumn.Index;
            gridCol.Hidden = !visible;
            gridCol.RowLayoutColumnInfo.PreferredCellSize = new System.Drawing.Size(prefWidth, 0);

            if (width > 0)
                gridCol.Width = width;

            gridCol.CellAppearance = appearance;

            if (!string.IsNullOrEmpty(format))
                gridCol.Format = format;
            else if (srcDataColumn.DataType == typeof(double))
                gridCol.Format = Controls.GlobalOptions.GetNumberFormatString(2);
            else if (srcDataColumn.DataType == typeof(int) || srcDataColumn.DataType == typeof(long))
                gridCol.Format = Controls.GlobalOptions.GetNumberFormatString(0);

            return gridCol;
        }

        /// <summary>
        /// Unlike the data-column overload, colIndex reports the grid column's index in band 0. The
        /// caption is overwritten only when non-empty, and CellDisplayStyle is not touched.
        /// </summary>
        public static UltraGridColumn UpdateGridColumn(UltraGrid grid, string fieldName, string caption, Type type, out int colIndex,
  bool visible, int prefWidth, int width = 0, string format = null, Appearance appearance = null, bool editable = false)
        {
            var band = grid.DisplayLayout.Bands[0];
            UltraGridColumn col = null;
            colIndex = band.Columns.IndexOf(fieldName);
            if (colIndex != -1)
                col = band.Columns[fieldName];
            else
            {
                // For a newly added column, colIndex is read back from the column rather than
                // assumed, so it can feed VisiblePosition.
                col = band.Columns.Add(fieldName);
                colIndex = col.Index;
            }

            if (!string.IsNullOrEmpty(caption))
                col.Header.Caption = caption;

            col.AutoCompleteMode = AutoCompleteMode.Suggest;
            if (!editable)
                col.CellActivation = Activation.NoEdit;
            col.Header.Editor = null;
            col.Header.VisiblePosition = colIndex;
            col.Hidden = !visible;
            col.RowLayoutColumnInfo.PreferredCellSize = new System.Drawing.Size(prefWidth, 0);

            if (width > 0)
                col.Width = width;

            col.CellAppearance = appearance;

            if (!string.IsNullOrEmpty(format))
                col.Format = format;
            else if (type == typeof(double))
                col.Format = Controls.GlobalOptions.GetNumberFormatString(2);
            else if (type == typeof(int) || type == typeof(long))
                col.Format = Controls.GlobalOptions.GetNumberFormatString(0);

            return col;
        }

        public static UltraGridRow GetRowFromPoint(UltraGrid grid, System.Drawing.Point p)
        {
            // p is later tested against element rectangles, so it must use the same coordinates as
            // Rect. A null result means the point hits no element.
            var inUIE = grid.DisplayLayout.UIElement.ElementFromPoint(p);
            if (inUIE == null)
                return null;
            // Climbs to the row/column region intersection element that holds the row elements.
            // Points over headers or scrollbars have no such ancestor and return null.
            var regionUie = inUIE.GetAncestor(typeof(RowColRegionIntersectionUIElement)) as RowColRegionIntersectionUIElement;
            if (regionUie == null)
                return null;
            // Only direct children are scanned, and the first row element whose rectangle contains
            // p wins. Empty space below the last row yields null.
            foreach (var uie in regionUie.ChildElements)
            {
                var rowUie = uie as RowUIElement;
                if (rowUie == null)
                    continue;
                if (!rowUie.Rect.Contains(p))
                    continue;
                return rowUie.Row;
            }
            return null;
        }

        public static void SetDefaults(UltraGrid grid, bool autoFilterRow)
        {
            // With autoFilterRow, filtering is shown as a filter row. Without it, filtering is
            // switched off and the filter UI stays at its default.
            grid.DisplayLayout.Override.AllowRowFiltering = autoFilterRow ? DefaultableBoolean.True : DefaultableBoolean.False;
            grid.DisplayLayout.Override.FilterUIType = autoFilterRow ? FilterUIType.FilterRow : FilterUIType.Default;
            grid.DisplayLayout.Override.GroupBySummaryDisplayStyle = GroupBySummaryDisplayStyle.SummaryCellsAlwaysBelowDescription;

            grid.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Solid;
            grid.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Solid;
        }
    }

    /// <summary>
    /// hides focus rect on grid and tabs
    /// </summary>
    public class NoFocusRect : IUIElementDrawFilter
    {
        #region IUIElementDrawFilter Members
        /// <summary>
        /// Returning true for the filtered phase marks that phase as handled, so the default focus
        /// rectangle is not drawn.
        /// </summary>
        public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
        { return true; }

        /// <summary>
        /// Only the after-focus phase is intercepted, for every element, so all other drawing
        /// proceeds normally.
        /// </summary>
        public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
        { return DrawPhase.AfterDrawFocus; }

        #endregion
    }

    /// <summary>
    /// yyyy/MM/dd HH:mm:ss, or HH:mm:ss for today or time only
    /// </summary>
    public class TimeFormatter : IFormatProvider
    {
        public const string CustomDateTimeFormat = "HH:mm:ss yyyy/MM/dd";

        internal class CustomTimeFormatter : ICustomFormatter
        {
            public bool OnlyTime { get; }

            public CustomTimeFormatter(bool onlyTime)
            {
                OnlyTime = onlyTime;
            }

            #region ICustomFormatter interface implementation 
            /// <summary>
            /// The format argument is ignored, and output is built field by field with zero
            /// padding. A time of 9:05:03 today gives 09:05:03, while the same time on another day
            /// is prefixed with a four-digit year and two-digit month and day.
            /// </summary>
            string ICustomFormatter.Format(string format, object value, IFormatProvider formatProvider)
            {
                if (value is DateTime time)
                {
                    // DateTime.MinValue is treated as an empty value and shows as blank text.
                    if (time == DateTime.MinValue)
                        return string.Empty;

                    var tradingTimeString = $"{time.Hour:D2}:{time.Minute:D2}:{time.Second:D2}";

                    // "Today" is judged against the local clock through DateTime.Now, and the
                    // value's Kind is not considered.
                    if (OnlyTime || time.Date == DateTime.Now.Date)
                        return tradingTimeString;

                    return $"{time.Year:D4}/{time.Month:D2}/{time.Day:D2} {tradingTimeString}";
                }
                else if (value == null)
                {
                    return string.Empty;
                }
                else
                {
                    // Any other non-null value falls back to its own ToString, again ignoring
                    // format.
                    return value.ToString();
                }
            }
            #endregion
        }

        /// <summary>
        /// One formatter instance is created in the constructor and returned for every request.
        /// </summary>
        private CustomTimeFormatter CustomMinuteFormatter { get; }

        public TimeFormatter(bool onlyTime = false)
        {
            CustomMinuteFormatter = new CustomTimeFormatter(onlyTime);
        }
        /// <summary>
        /// interface for custom formatter
        /// </summary>
        object IFormatProvider.GetFormat(Type formatType)
        {
            // The test is true for ICustomFormatter and for object. Other requests, such as number
            // or date format info, get null, so default culture formatting applies.
            if (formatType.IsAssignableFrom(typeof(ICustomFormatter)))
                return CustomMinuteFormatter;
            else
                return null;
        }
    }
}

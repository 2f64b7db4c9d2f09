// Stands in for the Infragistics library: the scroll bar control, the grid's custom summaries and
// scroll events, the tree's column sets, the color picker, the formatted-text editor for property
// grids, and the namespaces the windows import without calling anything in them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Infragistics.Win
{
    /// <summary>
    /// Imitates assorted Infragistics types with plain WinForms controls and data holders. A color
    /// button and a scroll bar are built on Button and VScrollBar. Grid summary and scroll-event
    /// contracts and tree column sets are included; tree cells read and write their values through
    /// the owning node. A property-grid text editor, toolbar settings and draw-filter types
    /// complete the set. The empty marker classes exist only so that imported namespaces exist.
    /// </summary>
    public enum TextAlignment { Default, Left, Center, Right }

    /// <summary>A color picker: a button showing the color, which opens the color dialog.</summary>
    public class TabbedColorPicker : Button
    {
        private Color _color = Color.Black;

        public event EventHandler ColorChanged;

        public Color Color
        {
            get => _color;
            set { if (_color == value) return; _color = value; BackColor = value; ColorChanged?.Invoke(this, EventArgs.Empty); }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using var dialog = new ColorDialog { Color = Color, FullOpen = true };
            if (dialog.ShowDialog(FindForm()) == DialogResult.OK) Color = dialog.Color;
        }
    }
}

namespace Infragistics.Win.UltraWinScrollBar
{
    public class UltraScrollBar : VScrollBar, UltraControlBase
    {
        /// <summary>
        /// Orientation is only stored: the control stays a VScrollBar and always shows vertically.
        /// In Infragistics, Horizontal lays the bar out horizontally.
        /// </summary>
        public new Orientation Orientation { get; set; } = Orientation.Vertical;
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance ButtonAppearance { get; set; } = new Appearance();
        public Appearance ThumbAppearance { get; set; } = new Appearance();
        public Appearance TrackAppearance { get; set; } = new Appearance();
        public DefaultableBoolean UseOsThemes { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public ScrollBarDisplayStyle ScrollBarDisplayStyle { get; set; }
    }
}

namespace Infragistics.Win.UltraWinGrid
{
    public enum ButtonStyle { Default }
    public enum FilterClearButtonLocation { Default, Hidden, Row, FilterCell, RowAndFilterCell }

    /// <summary>Works out a custom summary row by row.</summary>
    public interface ICustomSummaryCalculator
    {
        void BeginCustomSummary(SummarySettings summarySettings, RowsCollection rows);
        void AggregateCustomSummary(SummarySettings summarySettings, UltraGridRow row);
        object EndCustomSummary(SummarySettings summarySettings, RowsCollection rows);
    }

    public class RowScrollRegionEventArgs : EventArgs
    {
        public RowScrollRegionEventArgs(int firstRowIndex) { FirstRowIndex = firstRowIndex; }
        public int FirstRowIndex { get; }
    }

    public delegate void RowScrollRegionEventHandler(object sender, RowScrollRegionEventArgs e);
}

namespace Infragistics.Win.UltraWinTree
{
    public class UltraTreeNodeColumn
    {
        public UltraTreeNodeColumn() { }
        public UltraTreeNodeColumn(string key) { Key = key; }
        public ColumnLayoutInfo LayoutInfo { get; } = new ColumnLayoutInfo();
        public ButtonDisplayStyle ButtonDisplayStyle { get; set; }
        public Appearance CellAppearance { get; set; } = new Appearance();
        public bool Visible { get; set; } = true;
        public System.Collections.IComparer SortComparer { get; set; }
        public SortType SortType { get; set; }
        public string Key { get; set; }
        public string Text { get; set; }
        public int Width { get; set; } = 100;
        public Type DataType { get; set; } = typeof(string);
        public AllowCellEdit AllowCellEdit { get; set; }
        public Control EditorControl { get; set; }
        public object Tag { get; set; }
    }

    public class UltraTreeNodeColumnsCollection : Collection<UltraTreeNodeColumn>
    {
        public UltraTreeNodeColumn this[string key] => this.FirstOrDefault(c => c.Key == key);

        public UltraTreeNodeColumn Add(string key)
        {
            var c = new UltraTreeNodeColumn(key) { Text = key };
            Add(c);
            return c;
        }

        public bool Exists(string key) => this.Any(c => c.Key == key);
    }

    public class SelectedNodesCollection : Collection<UltraTreeNode> { }

    public class SelectEventArgs : EventArgs
    {
        public SelectEventArgs(SelectedNodesCollection newSelections) { NewSelections = newSelections; }
        public SelectedNodesCollection NewSelections { get; }
    }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(UltraTreeNode node) { TreeNode = node; }
        public UltraTreeNode TreeNode { get; }
    }

    public class ColumnSetGeneratedEventArgs : EventArgs
    {
        public ColumnSetGeneratedEventArgs(UltraTreeColumnSet columnSet) { ColumnSet = columnSet; }
        public UltraTreeColumnSet ColumnSet { get; }
    }

    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);
    public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);
    public delegate void AfterCellEnterEditModeEventHandler(object sender, AfterCellEnterEditModeEventArgs e);
    public delegate void AfterCellExitEditModeEventHandler(object sender, AfterCellExitEditModeEventArgs e);
    public delegate void ColumnSetGeneratedEventHandler(object sender, ColumnSetGeneratedEventArgs e);

    public class ColumnLayoutInfo
    {
        public Size PreferredCellSize { get; set; }
        public Size PreferredLabelSize { get; set; }
    }

    /// <summary>The columns a node's cells are shown in.</summary>
    public class UltraTreeColumnSet
    {
        public string Key { get; set; }
        public UltraTreeNodeColumnsCollection Columns { get; } = new UltraTreeNodeColumnsCollection();
    }

    public class CellEventArgs : EventArgs
    {
        public CellEventArgs(UltraTreeNodeCell cell) { Cell = cell; }
        public UltraTreeNodeCell Cell { get; }
        public UltraTreeNode Node => Cell.Node;
    }

    public class AfterCellEnterEditModeEventArgs : CellEventArgs
    {
        public AfterCellEnterEditModeEventArgs(UltraTreeNodeCell cell) : base(cell) { }
    }

    public class AfterCellExitEditModeEventArgs : CellEventArgs
    {
        public AfterCellExitEditModeEventArgs(UltraTreeNodeCell cell) : base(cell) { }
    }

    /// <summary>A node's value in one column.</summary>
    public class UltraTreeNodeCell
    {
        internal UltraTreeNodeCell(UltraTreeNode node, UltraTreeNodeColumn column) { Node = node; Column = column; }
        public UltraTreeNode Node { get; }
        public UltraTreeNodeColumn Column { get; }
        public string Key => Column.Key;
        public Appearance Appearance { get; set; } = new Appearance();
        public object Value { get => Node.GetCellValue(Column); set => Node.SetCellValue(Column, value); }
        public Control EditorControl => Column.EditorControl;
    }
}

namespace Infragistics.Win.FormattedLinkLabel.Design
{
    /// <summary>Lets a property grid edit a formatted-text property in a multi-line text box.</summary>
    public class FormattedTextUITypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.DropDown;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider?.GetService(typeof(IWindowsFormsEditorService)) is not IWindowsFormsEditorService service) return value;
            // Here the value is edited as its plain string in a multi-line box with no formatting
            // tools, which the Infragistics formatted-text editor provides.
            using var box = new TextBox { Multiline = true, Text = value as string ?? string.Empty, Size = new Size(300, 150), ScrollBars = ScrollBars.Vertical };
            service.DropDownControl(box);
            return box.Text;
        }
    }
}

// Namespaces the windows import without using anything of them.
namespace Infragistics.Shared.Serialization { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinTabbedMdi { internal static class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinChart { internal static class NamespaceMarker { } }
namespace Infragistics.UltraChart.Core.Layout { internal static class NamespaceMarker { } }
namespace Infragistics.UltraChart.Core.Primitives { internal static class NamespaceMarker { } }
namespace Infragistics.UltraChart.Data { internal static class NamespaceMarker { } }
namespace Infragistics.UltraChart.Data.Util { internal static class NamespaceMarker { } }
namespace Infragistics.UltraChart.Shared { internal static class NamespaceMarker { } }
namespace Infragistics.UltraChart.Shared.Events { internal static class NamespaceMarker { } }
namespace Infragistics.UltraChart.Shared.Styles { internal static class NamespaceMarker { } }
namespace Infragistics.UltraChart.Data.SeriesAxis { internal static class NamespaceMarker { } }
namespace Infragistics.UltraChart.Data.ChartAxis { internal static class NamespaceMarker { } }
namespace Infragistics.UltraChart.Data.Processing { internal static class NamespaceMarker { } }

namespace Infragistics.Win
{
    [Flags] public enum DrawPhase { None = 0, BeforeDrawElement = 1, AfterDrawElement = 2, BeforeDrawFocus = 4, AfterDrawFocus = 8 }

    /// <summary>What a draw filter is told about the part being drawn.</summary>
    public struct UIElementDrawParams
    {
        public UIElement Element { get; set; }
        public Graphics Graphics { get; set; }
    }

    /// <summary>Lets a program take over drawing phases of a control's parts.</summary>
    public interface IUIElementDrawFilter
    {
        DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);
        bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
    }
}

namespace Infragistics.Win.UltraWinGrid
{
    public enum RowSelectorNumberStyle { None, RowIndex, ListIndex, VisibleIndex }

    public class CheckedListSettings
    {
        public string CheckStateMember { get; set; }
    }
}

namespace Infragistics.Win.UltraWinToolbars
{
    public enum RibbonToolSize { Default, ImageOnly, Normal, Large }
    public enum DropDownArrowStyle { Default, None, Standard, Segmented }

    /// <summary>The menus' settings; the designer marks them to be written out.</summary>
    public class MenuSettings
    {
        public bool ForceSerialization { get; set; }
    }

    public class ToolbarSettings
    {
        public DefaultableBoolean AllowCustomize { get; set; }
        public DefaultableBoolean AllowFloating { get; set; }
        public DefaultableBoolean AllowDockTop { get; set; }
        public DefaultableBoolean AllowDockBottom { get; set; }
        public DefaultableBoolean AllowDockLeft { get; set; }
        public DefaultableBoolean AllowDockRight { get; set; }
        public int ToolSpacing { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance EditAppearance { get; set; } = new Appearance();
    }

    public class RibbonSettings
    {
        public bool Visible { get; set; }
        public Appearance CaptionAreaActiveAppearance { get; set; } = new Appearance();
    }
}

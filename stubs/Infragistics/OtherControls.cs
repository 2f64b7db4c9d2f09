// Stands in for the Infragistics library: Infragistics.Win.UltraWinStatusBar, .UltraWinListView,
// .UltraWinTree, .UltraWinProgressBar, .UltraWinMaskedEdit, .FormattedLinkLabel, .AppStyling and
// the grid's Excel exporter, each as the WinForms control or component it stands for.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinStatusBar
{
    /// <summary>
    /// The status bar, list view, tree, progress bar, masked editor, formatted label and editor,
    /// app stylist and grid exporter map onto WinForms controls or plain components. Their
    /// collection wrappers pass straight through to the base control's items, and most appearance,
    /// theme and scroll settings are only stored.
    /// </summary>
    public enum PanelStyle { Text, AutoStatusText, Button, StateButton, ControlContainer, Progress, Date, Time, KeyState, MDIList, Marquee }
    public enum PanelSizingMode { Default, Fixed, Automatic, Spring }

    public class UltraStatusPanel
    {
        private string _text;

        public UltraStatusPanel() { }
        public UltraStatusPanel(string key) { Key = key; }

        public string Key { get; set; }
        /// <summary>
        /// Any style other than ControlContainer is shown as a plain text label in this stub, so
        /// Progress, Date, Time, KeyState and the rest show only Text; the library draws a progress
        /// bar, the date, the time and so on.
        /// </summary>
        public PanelStyle Style { get; set; }
        public PanelSizingMode SizingMode { get; set; }
        public int Width { get; set; } = 100;
        public int MinWidth { get; set; }
        public bool Visible { get; set; } = true;
        public Control Control { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public string ToolTipText { get; set; }
        public UltraStatusBar StatusBar { get; internal set; }
        internal ToolStripItem Item { get; set; }

        public string Text
        {
            get => _text;
            set { _text = value; if (Item != null) Item.Text = value; }
        }
    }

    public class StatusPanelsCollection : Collection<UltraStatusPanel>
    {
        private readonly UltraStatusBar _bar;
        internal StatusPanelsCollection(UltraStatusBar bar) { _bar = bar; }

        public UltraStatusPanel this[string key] => this.FirstOrDefault(p => p.Key == key);
        /// <summary>True once the status bar holding the panels is disposed.</summary>
        public bool Disposed => _bar.IsDisposed;
        public bool Exists(string key) => this.Any(p => p.Key == key);
        public void AddRange(UltraStatusPanel[] panels) { foreach (var p in panels) Add(p); }

        public UltraStatusPanel Add(string key)
        {
            var p = new UltraStatusPanel(key);
            Add(p);
            return p;
        }

        protected override void InsertItem(int index, UltraStatusPanel item) { item.StatusBar = _bar; base.InsertItem(index, item); _bar.Rebuild(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); _bar.Rebuild(); }
    }

    /// <summary>A status strip with one item per panel: a label, or the panel's control.</summary>
    public class UltraStatusBar : StatusStrip, TakesDesignerInit
    {
        public UltraStatusBar() { Panels = new StatusPanelsCollection(this); }

        public StatusPanelsCollection Panels { get; }
        public Appearance Appearance { get; set; } = new Appearance();
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public bool WrapText { get; set; }

        internal void Rebuild()
        {
            Items.Clear();
            foreach (var p in Panels.Where(p => p.Visible))
            {
                ToolStripItem item = p.Style == PanelStyle.ControlContainer && p.Control != null
                    ? new ToolStripControlHost(p.Control)
                    : new ToolStripStatusLabel(p.Text) { Spring = p.SizingMode == PanelSizingMode.Spring };
                item.AutoSize = p.SizingMode != PanelSizingMode.Fixed;
                if (!item.AutoSize) item.Width = p.Width;
                item.ToolTipText = p.ToolTipText;
                p.Item = item;
                Items.Add(item);
            }
        }
    }
}

namespace Infragistics.Win.UltraWinListView
{
    public enum UltraListViewStyle { Details, List, Icons, LargeIcons, Thumbnails, Tiles }
    public enum SelectionType { Default, None, Single, Extended }

    public class UltraListViewItem : ListViewItem
    {
        public UltraListViewItem() { }
        public UltraListViewItem(object value) : base(value?.ToString()) { Value = value; }
        /// <summary>
        /// subItemValues is ignored in this stub, so no sub-item text appears in Details view; the
        /// library shows those values in the item's sub-item columns.
        /// </summary>
        public UltraListViewItem(object value, object[] subItemValues) : base(value?.ToString()) { Value = value; }
        public UltraListViewItem(object value, object[] subItemValues, object tag) : this(value, subItemValues) { Tag = tag; }

        public string Key { get => Name; set => Name = value; }
        private object _value;
        // The item shows its value.
        public object Value { get => _value; set { _value = value; Text = value?.ToString(); } }
        public Appearance Appearance { get; set; } = new Appearance();
        public bool IsSelected => Selected;
    }

    public class UltraListViewItemsCollection
    {
        private readonly UltraListView _view;
        internal UltraListViewItemsCollection(UltraListView view) { _view = view; }

        public int Count => _view.BaseItems.Count;
        public UltraListViewItem this[int index] => (UltraListViewItem)_view.BaseItems[index];
        public UltraListViewItem this[string key] => (UltraListViewItem)_view.BaseItems[key];

        public UltraListViewItem Add(string key, object value)
        {
            var item = new UltraListViewItem(value) { Key = key };
            _view.BaseItems.Add(item);
            return item;
        }

        public void Add(UltraListViewItem item) => _view.BaseItems.Add(item);
        public void AddRange(UltraListViewItem[] items) => _view.BaseItems.AddRange(items);
        public void Clear() => _view.BaseItems.Clear();
        public void Remove(UltraListViewItem item) => _view.BaseItems.Remove(item);
        public bool Exists(string key) => _view.BaseItems.ContainsKey(key);
        public IEnumerator<UltraListViewItem> GetEnumerator() => _view.BaseItems.Cast<UltraListViewItem>().GetEnumerator();
    }

    public class SelectedItemsCollection : IEnumerable<UltraListViewItem>
    {
        private readonly UltraListView _view;
        internal SelectedItemsCollection(UltraListView view) { _view = view; }
        public int Count => _view.BaseSelectedItems.Count;
        public UltraListViewItem this[int index] => (UltraListViewItem)_view.BaseSelectedItems[index];
        public void Clear() { foreach (ListViewItem i in _view.BaseSelectedItems.Cast<ListViewItem>().ToList()) i.Selected = false; }
        public void Add(UltraListViewItem item) => item.Selected = true;
        public void Add(UltraListViewItem item, bool clearExistingSelection) { if (clearExistingSelection) Clear(); Add(item); }
        public IEnumerator<UltraListViewItem> GetEnumerator() => _view.BaseSelectedItems.Cast<UltraListViewItem>().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class UltraListViewItemSettings
    {
        public DefaultableBoolean AllowEdit { get; set; }
        internal ListView View;
        /// <summary>False keeps the selected items shown selected while the list has no focus.</summary>
        public bool HideSelection { get => View.HideSelection; set => View.HideSelection = value; }
        /// <summary>Single lets only one item be selected at a time.</summary>
        public SelectionType SelectionType { get => _selectionType; set { _selectionType = value; View.MultiSelect = value != SelectionType.Single; } }
        private SelectionType _selectionType;
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance SelectedAppearance { get; set; } = new Appearance();
        public Appearance HotTrackAppearance { get; set; } = new Appearance();
    }

    /// <summary>
    /// ImageSize, ColumnWidth and MultiColumn are only stored in this stub and change nothing in
    /// the list; in the library they set the image size and the column layout of each view.
    /// </summary>
    public class ViewSettings
    {
        public Size ImageSize { get; set; }
        public int ColumnWidth { get; set; }
        public bool MultiColumn { get; set; } = true;
    }

    public class ItemSelectionChangedEventArgs : EventArgs
    {
        public ItemSelectionChangedEventArgs(SelectedItemsCollection selectedItems) { SelectedItems = selectedItems; }
        public SelectedItemsCollection SelectedItems { get; }
    }

    public delegate void ItemSelectionChangedEventHandler(object sender, ItemSelectionChangedEventArgs e);

    public class UltraListView : ListView, UltraControlBase
    {
        public UltraListView()
        {
            Items = new UltraListViewItemsCollection(this);
            SelectedItems = new SelectedItemsCollection(this);
            ItemSettings.View = this;
            base.View = System.Windows.Forms.View.Details;
        }

        public new event ItemSelectionChangedEventHandler ItemSelectionChanged;

        internal ListView.ListViewItemCollection BaseItems => base.Items;
        internal ListView.SelectedListViewItemCollection BaseSelectedItems => base.SelectedItems;

        public new UltraListViewItemsCollection Items { get; }
        public new SelectedItemsCollection SelectedItems { get; }
        public Appearance Appearance { get; set; } = new Appearance();
        public DefaultableBoolean UseOsThemes { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public new UIElementBorderStyle BorderStyle { get; set; }
        public UltraListViewItemSettings ItemSettings { get; } = new UltraListViewItemSettings();
        public ViewSettings ViewSettingsList { get; } = new ViewSettings();
        public ViewSettings ViewSettingsDetails { get; } = new ViewSettings();
        public ViewSettings ViewSettingsIcons { get; } = new ViewSettings();
        public Infragistics.Win.UltraWinScrollBar.ScrollBarLook ScrollBarLook { get; set; } = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();

        public new UltraListViewStyle View
        {
            get => base.View switch { System.Windows.Forms.View.List => UltraListViewStyle.List, System.Windows.Forms.View.SmallIcon => UltraListViewStyle.Icons, System.Windows.Forms.View.LargeIcon => UltraListViewStyle.LargeIcons, System.Windows.Forms.View.Tile => UltraListViewStyle.Tiles, _ => UltraListViewStyle.Details };
            set => base.View = value switch { UltraListViewStyle.List => System.Windows.Forms.View.List, UltraListViewStyle.Icons => System.Windows.Forms.View.SmallIcon, UltraListViewStyle.LargeIcons => System.Windows.Forms.View.LargeIcon, UltraListViewStyle.Thumbnails => System.Windows.Forms.View.LargeIcon, UltraListViewStyle.Tiles => System.Windows.Forms.View.Tile, _ => System.Windows.Forms.View.Details };
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            ItemSelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs(SelectedItems));
        }
    }
}

namespace Infragistics.Win.UltraWinTree
{
    public enum ViewStyle { Default, Standard, OutlookExpress, FreeForm, Grid }
    public enum AllowCellEdit { Default, Disabled, ReadOnly, Full }
    public enum ButtonDisplayStyle { Default, Always, OnMouseEnter, Never }
    public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }

    public enum NodeStyle { Default, Standard, CheckBox, CheckBoxTriState, OptionButton }
    public enum SortType { Default, None, Ascending, Descending }
    public enum CellClickAction { Default, ActivateCell, EditCell, SelectNodeOnly }

    public class Override
    {
        public SelectType SelectionType { get; set; }
        public NodeStyle NodeStyle { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public DefaultableBoolean ReserveCheckBoxSpace { get; set; }
    }

    /// <summary>The nodes under a tree or a node, as UltraTreeNodes.</summary>
    public class TreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly TreeNodeCollection _nodes;
        internal TreeNodesCollection(TreeNodeCollection nodes) { _nodes = nodes; }

        public int Count => _nodes.Count;
        public UltraTreeNode this[int index] => (UltraTreeNode)_nodes[index];
        public UltraTreeNode this[string key] => (UltraTreeNode)_nodes[key];
        public bool Exists(string key) => _nodes.ContainsKey(key);
        public void Clear() => _nodes.Clear();
        public void Remove(UltraTreeNode node) => _nodes.Remove(node);

        public UltraTreeNode Add(string text) => Add(null, text);

        public UltraTreeNode Add(string key, string text)
        {
            var node = new UltraTreeNode(key, text);
            _nodes.Add(node);
            return node;
        }

        public void Add(UltraTreeNode node) => _nodes.Add(node);
        public void AddRange(UltraTreeNode[] nodes) => _nodes.AddRange(nodes);

        public IEnumerator<UltraTreeNode> GetEnumerator() => _nodes.Cast<UltraTreeNode>().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class UltraTreeNodeCellsCollection
    {
        private readonly UltraTreeNode _node;
        internal UltraTreeNodeCellsCollection(UltraTreeNode node) { _node = node; }

        public UltraTreeNodeCell this[UltraTreeNodeColumn column] => new UltraTreeNodeCell(_node, column);
        public UltraTreeNodeCell this[string key] => this[_node.DisplayColumnSetResolved.Columns[key]];
        public UltraTreeNodeCell this[int index] => this[_node.DisplayColumnSetResolved.Columns[index]];
    }

    public class UltraTreeNode : TreeNode
    {
        private readonly Dictionary<UltraTreeNodeColumn, object> _cells = new Dictionary<UltraTreeNodeColumn, object>();

        public UltraTreeNode() { Nodes = new TreeNodesCollection(base.Nodes); Cells = new UltraTreeNodeCellsCollection(this); }
        public UltraTreeNode(string key, string text) : base(text) { Name = key; Nodes = new TreeNodesCollection(base.Nodes); Cells = new UltraTreeNodeCellsCollection(this); }

        public string Key { get => Name; set => Name = value; }
        public new TreeNodesCollection Nodes { get; }
        public UltraTreeNodeCellsCollection Cells { get; }
        public Override Override { get; } = new Override();
        public new UltraTreeNode Parent => base.Parent as UltraTreeNode;
        public bool Expanded { get => IsExpanded; set { if (value) Expand(); else Collapse(); } }
        /// <summary>
        /// Setting false leaves the node selected in this stub; the library takes it out of the
        /// selection.
        /// </summary>
        public bool Selected { get => IsSelected; set { if (value && TreeView != null) TreeView.SelectedNode = this; } }
        /// <summary>
        /// Indeterminate turns into unchecked here, because only Checked is kept; the library keeps
        /// a third, indeterminate state for tri-state nodes.
        /// </summary>
        public CheckState CheckedState { get => Checked ? CheckState.Checked : CheckState.Unchecked; set => Checked = value == CheckState.Checked; }

        /// <summary>The column set this node's cells are shown in: the tree's root set.</summary>
        public UltraTreeColumnSet DisplayColumnSetResolved => (TreeView as UltraTree)?.ColumnSettings.RootColumnSet ?? new UltraTreeColumnSet();

        public object GetCellValue(UltraTreeNodeColumn column) => _cells.TryGetValue(column, out var v) ? v : null;

        public void SetCellValue(UltraTreeNodeColumn column, object value)
        {
            _cells[column] = value;
            TreeView?.Invalidate();
        }
    }

    public enum NodeLayoutLabelPosition { Default, None, Top, Bottom, Left, Right, LabelOnly }

    public class ColumnSettings
    {
        public UltraTreeColumnSet RootColumnSet { get; set; } = new UltraTreeColumnSet();
        public NodeLayoutLabelPosition LabelPosition { get; set; }
        public Appearance CellAppearance { get; set; } = new Appearance();
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public AutoFitColumns AutoFitColumns { get; set; }
        public Appearance ColumnHeaderAppearance { get; set; } = new Appearance();
        public Appearance ActiveCellAppearance { get; set; } = new Appearance();
    }

    public enum AutoFitColumns { None, ResizeAllColumns, ExtendLastColumn }

    public class UltraTree : TreeView, UltraControlBase
    {
        private SelectedNodesCollection _selected = new SelectedNodesCollection();

        public UltraTree() { Nodes = new TreeNodesCollection(base.Nodes); DrawMode = TreeViewDrawMode.OwnerDrawText; }

        public new event AfterNodeSelectEventHandler AfterSelect;
        public new event AfterNodeChangedEventHandler AfterCheck;
        public event AfterNodeChangedEventHandler AfterActivate;
        public event AfterCellEnterEditModeEventHandler AfterCellEnterEditMode;
        public event AfterCellExitEditModeEventHandler AfterCellExitEditMode;
        public event ColumnSetGeneratedEventHandler ColumnSetGenerated;

        public new TreeNodesCollection Nodes { get; }
        public ColumnSettings ColumnSettings { get; } = new ColumnSettings();
        public Override Override { get; set; } = new Override();
        public ViewStyle ViewStyle { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Infragistics.Win.UltraWinScrollBar.ScrollBarLook ScrollBarLook { get; set; } = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
        public DefaultableBoolean UseOsThemes { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public new UIElementBorderStyle BorderStyle { get; set; }
        public Color ImageTransparentColor { get; set; }
        public Color NodeConnectorColor { get => LineColor; set => LineColor = value; }
        public SelectedNodesCollection SelectedNodes => _selected;
        public UltraTreeNode ActiveNode { get => SelectedNode as UltraTreeNode; set => SelectedNode = value; }

        /// <summary>The node of the key anywhere in the tree, or null.</summary>
        public UltraTreeNode GetNodeByKey(string key) => base.Nodes.Find(key, true).FirstOrDefault() as UltraTreeNode;

        /// <summary>Nodes of a tree whose SelectionType is None are not selected.</summary>
        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            if (Override.SelectionType == SelectType.None) e.Cancel = true;
        }

        /// <summary>The WinForms tree shows check boxes on all nodes or none: on all once a top-level node takes the CheckBox style; only such nodes can be checked.</summary>
        protected override void CreateHandle()
        {
            CheckBoxes |= base.Nodes.Cast<TreeNode>().Any(HasCheckBox);
            base.CreateHandle();
        }

        protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
        {
            base.OnBeforeCheck(e);
            if (!HasCheckBox(e.Node)) e.Cancel = true;
        }

        private bool HasCheckBox(TreeNode node) =>
            ((node as UltraTreeNode)?.Override.NodeStyle is { } style && style != NodeStyle.Default ? style : Override.NodeStyle) is NodeStyle.CheckBox or NodeStyle.CheckBoxTriState;

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            // The selection is rebuilt with only the node just selected, so SelectedNodes never
            // holds more than one node, even with Extended selection; the library keeps several
            // selected nodes.
            _selected = new SelectedNodesCollection();
            if (e.Node is UltraTreeNode n) _selected.Add(n);
            AfterSelect?.Invoke(this, new SelectEventArgs(_selected));
            if (e.Node is UltraTreeNode active) AfterActivate?.Invoke(this, new NodeEventArgs(active));
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            if (e.Node is UltraTreeNode n) AfterCheck?.Invoke(this, new NodeEventArgs(n));
        }

        private TextBox _editor;
        private UltraTreeNodeCell _editCell;

        private List<UltraTreeNodeColumn> VisibleColumns => ColumnSettings.RootColumnSet.Columns.Where(c => c.Visible).ToList();

        /// <summary>The visible columns share the client width evenly; the first starts at the node's indent.</summary>
        private Rectangle CellBounds(TreeNode node, int i, int count) =>
            Rectangle.FromLTRB(i == 0 ? node.Bounds.X : ClientSize.Width * i / count, node.Bounds.Y, ClientSize.Width * (i + 1) / count, node.Bounds.Bottom);

        /// <summary>A tree with columns shows each node's cells in them (a cell without a value stays blank); one without is drawn as a plain tree.</summary>
        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            base.OnDrawNode(e);
            var columns = VisibleColumns;
            if (columns.Count == 0 || e.Node is not UltraTreeNode node) { e.DrawDefault = true; return; }
            using (var back = new SolidBrush(BackColor)) e.Graphics.FillRectangle(back, Rectangle.FromLTRB(e.Bounds.X, e.Bounds.Y, ClientSize.Width, e.Bounds.Bottom));
            for (int i = 0; i < columns.Count; i++)
                TextRenderer.DrawText(e.Graphics, node.GetCellValue(columns[i])?.ToString(), Font, CellBounds(node, i, columns.Count), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        /// <summary>With CellClickAction.EditCell a click on a cell of a Full-edit column opens a text box over it.</summary>
        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            var columns = VisibleColumns;
            if (Override.CellClickAction != CellClickAction.EditCell || e.Button != MouseButtons.Left || columns.Count == 0 || e.Node is not UltraTreeNode node) return;
            int i = Math.Clamp(e.X * columns.Count / Math.Max(1, ClientSize.Width), 0, columns.Count - 1);
            if (columns[i].AllowCellEdit != AllowCellEdit.Full) return;
            _editCell = node.Cells[columns[i]];
            _editor = new TextBox { Bounds = CellBounds(node, i, columns.Count), Text = _editCell.Value?.ToString() ?? string.Empty, BorderStyle = System.Windows.Forms.BorderStyle.None, Font = Font };
            // Enter and Escape reach the text box rather than the dialog's OK/Cancel buttons.
            _editor.PreviewKeyDown += (s, k) => k.IsInputKey |= k.KeyCode == Keys.Enter || k.KeyCode == Keys.Escape;
            _editor.KeyDown += (s, k) =>
            {
                if (k.KeyCode == Keys.Enter || k.KeyCode == Keys.Escape) { ExitEditMode(k.KeyCode == Keys.Enter); k.SuppressKeyPress = true; }
            };
            _editor.LostFocus += (s, a) => ExitEditMode(true);
            Controls.Add(_editor);
            _editor.Focus();
            AfterCellEnterEditMode?.Invoke(this, new AfterCellEnterEditModeEventArgs(_editCell));
        }

        /// <summary>Closes the editor; unless cancelled (Escape) its text becomes the cell's value and AfterCellExitEditMode is raised.</summary>
        private void ExitEditMode(bool commit)
        {
            if (_editor == null) return;
            var editor = _editor;
            var cell = _editCell;
            var text = editor.Text;
            _editor = null;
            _editCell = null;
            Controls.Remove(editor);
            editor.Dispose();
            if (!commit) return;
            cell.Value = text;
            AfterCellExitEditMode?.Invoke(this, new AfterCellExitEditModeEventArgs(cell));
        }

    }
}

namespace Infragistics.Win.UltraWinProgressBar
{
    public enum ProgressBarStyle { Default, Continuous, Segmented, SegmentedPartial }

    public class UltraProgressBar : ProgressBar
    {

        public new UIElementBorderStyle BorderStyle { get; set; }

        public int SegmentWidth { get; set; }

        /// <summary>
        /// No text is drawn over the bar in this stub, whatever TextVisible says; the library shows
        /// the progress as text by default.
        /// </summary>
        public bool TextVisible { get; set; } = true;

        public DefaultableBoolean UseFlatMode { get; set; }
        private ProgressBarStyle _style;

        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance FillAppearance { get; set; } = new Appearance();
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public int Step { get => base.Step; set => base.Step = value; }
        public new ProgressBarStyle Style
        {
            get => _style;
            set { _style = value; base.Style = value == ProgressBarStyle.Continuous ? System.Windows.Forms.ProgressBarStyle.Continuous : System.Windows.Forms.ProgressBarStyle.Blocks; }
        }
    }
}

namespace Infragistics.Win.UltraWinMaskedEdit
{
    public enum MaskedEditTabNavigation { NextControl, NextSection, MaskFields }
    public enum MaskMode { Raw, IncludeLiterals, IncludePromptChars, IncludeBoth }

    public class UltraMaskedEdit : MaskedTextBox
    {

        public int NonAutoSizeHeight { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public MaskedEditTabNavigation TabNavigation { get; set; }
        public MaskMode DataMode { get; set; }
        public MaskMode DisplayMode { get; set; }

        /// <summary>The text as DataMode says: with or without the mask's literals.</summary>
        public object Value
        {
            // IncludePromptChars and IncludeBoth give the text with literals but without prompt
            // characters here; in the library they keep the prompt characters.
            get { TextMaskFormat = DataMode == MaskMode.Raw ? MaskFormat.ExcludePromptAndLiterals : MaskFormat.IncludeLiterals; return Text; }
            set => Text = value?.ToString() ?? string.Empty;
        }
    }
}

namespace Infragistics.Win.FormattedLinkLabel
{
    public enum TreatValueAs { Text, FormattedText, URL }

    /// <summary>Formatted text as the designer writes it: markup whose tags are dropped when shown as plain text.</summary>
    public class ParsedFormattedTextValue
    {
        public ParsedFormattedTextValue(string value) { Value = value; }
        public string Value { get; }
        public string PlainText
        {
            get
            {
                var s = Regex.Replace(Value ?? string.Empty, "<br\\s*/?>", "\n", RegexOptions.IgnoreCase);
                s = Regex.Replace(s, "<[^>]+>", string.Empty);
                return System.Net.WebUtility.HtmlDecode(s);
            }
        }
        public override string ToString() => Value;
    }

    /// <summary>A link label showing formatted text; the links in it are the &lt;a href&gt; tags.</summary>
    public class UltraFormattedLinkLabel : LinkLabel, UltraControlBase
    {
        public Infragistics.Win.UltraWinScrollBar.ScrollBarDisplayStyle ScrollBarDisplayStyle { get; set; }
        public bool ReadOnly { get; set; } = true;
        public DefaultableBoolean UseFlatMode { get; set; }
        private object _value;

        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance LinkAppearance { get; set; } = new Appearance();
        public Appearance VisitedLinkAppearance { get; set; } = new Appearance();
        public Appearance HotTrackLinkAppearance { get; set; } = new Appearance();
        public Appearance ActiveLinkAppearance { get; set; } = new Appearance();
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public TreatValueAs TreatValueAs { get; set; } = TreatValueAs.FormattedText;
        public bool WrapText { get; set; } = true;

        /// <summary>Space around the text, the same on both sides: Width left and right, Height top and bottom.</summary>
        public new Size Padding
        {
            get => new Size(base.Padding.Left, base.Padding.Top);
            set => base.Padding = new Padding(value.Width, value.Height, value.Width, value.Height);
        }

        public object Value
        {
            get => _value;
            set
            {
                _value = value;
                var raw = value?.ToString() ?? string.Empty;
                // Formatting such as bold or colour is dropped, and only the plain text and its
                // links are shown; the library renders the formatted text.
                Text = TreatValueAs == TreatValueAs.Text ? raw : new ParsedFormattedTextValue(raw).PlainText;
                Links.Clear();
                if (TreatValueAs != TreatValueAs.Text)
                {
                    foreach (Match m in Regex.Matches(raw, "<a[^>]*href=\"([^\"]*)\"[^>]*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
                    {
                        var linkText = new ParsedFormattedTextValue(m.Groups[2].Value).PlainText;
                        int at = Text.IndexOf(linkText, StringComparison.Ordinal);
                        if (at >= 0) Links.Add(at, linkText.Length, m.Groups[1].Value);
                    }
                }
                if (Links.Count == 0 && TreatValueAs == TreatValueAs.URL) Links.Add(0, Text.Length, raw);
                if (Links.Count == 0) LinkArea = new LinkArea(0, 0);
            }
        }
    }

    /// <summary>An editor of formatted text: a rich text box holding the markup.</summary>
    public abstract class UltraFormattedTextEditorBase : RichTextBox, UltraControlBase
    {
        public Appearance Appearance { get; set; } = new Appearance();
        public DefaultableBoolean UseOsThemes { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public bool UseAppStyling { get; set; } = true;
    }

    public class UltraFormattedTextEditor : UltraFormattedTextEditorBase
    {
        public new UIElementBorderStyle BorderStyle { get; set; }
        public TreatValueAs TreatValueAs { get; set; } = TreatValueAs.FormattedText;
        public bool WrapText { get => WordWrap; set => WordWrap = value; }

        public object Value
        {
            get => Text;
            // The markup becomes plain text when it is set, and the getter returns that plain
            // text, so formatting does not survive a round trip; the library keeps the formatted
            // value and renders it.
            set => Text = TreatValueAs == TreatValueAs.Text ? value?.ToString() : new ParsedFormattedTextValue(value?.ToString()).PlainText;
        }
    }
}

namespace Infragistics.Win.AppStyling.Runtime
{
    /// <summary>Holds the application style a program loads; without a style library nothing changes.</summary>
    public class AppStylistRuntime : Component
    {
        /// <summary>Would open the style editor; without a style library there is nothing to edit, so it says so.</summary>
        public void ShowRuntimeApplicationStylingEditor(IWin32Window owner, string caption) =>
        MessageBox.Show(owner, "No application style library is loaded.", caption);
        public AppStylistRuntime() { }
        public AppStylistRuntime(IContainer container) { container.Add(this); }
        public bool Enabled { get; set; } = true;
    }
}

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
    /// <summary>Writes a grid's visible rows to a spreadsheet file (XML Spreadsheet 2003).</summary>
    public class UltraGridExcelExporter : Component
    {
        public UltraGridExcelExporter() { }
        public UltraGridExcelExporter(IContainer container) { container.Add(this); }

        public void Export(UltraGrid grid, string fileName)
        {
            // Only the first band's columns and the rows in grid.Rows are written, so child rows
            // of other bands are left out; the library exports the whole row hierarchy.
            var columns = grid.DisplayLayout.Bands.Count > 0 ? grid.DisplayLayout.Bands[0].VisibleColumns : new List<UltraGridColumn>();
            var sb = new StringBuilder();
            sb.AppendLine("<?xml version=\"1.0\"?>");
            sb.AppendLine("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">");
            sb.AppendLine("<Worksheet ss:Name=\"Sheet1\"><Table>");
            sb.Append("<Row>");
            foreach (var c in columns) sb.Append("<Cell><Data ss:Type=\"String\">").Append(SecurityElement.Escape(c.Header.Caption)).Append("</Data></Cell>");
            sb.AppendLine("</Row>");
            foreach (var row in grid.Rows.Where(r => !r.Hidden))
            {
                sb.Append("<Row>");
                foreach (var c in columns)
                {
                    var v = row.Cells[c].Value;
                    bool number = v is sbyte || v is byte || v is short || v is ushort || v is int || v is uint || v is long || v is ulong || v is float || v is double || v is decimal;
                    var text = number ? Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture) : row.Cells[c].Text;
                    sb.Append("<Cell><Data ss:Type=\"").Append(number ? "Number" : "String").Append("\">").Append(SecurityElement.Escape(text)).Append("</Data></Cell>");
                }
                sb.AppendLine("</Row>");
            }
            sb.AppendLine("</Table></Worksheet></Workbook>");
            File.WriteAllText(fileName, sb.ToString(), Encoding.UTF8);
        }
    }
}

// Stands in for the Infragistics library: Infragistics.Win.UltraWinToolbars. The manager keeps the
// tools and toolbars; each dock area shows the toolbars docked on its side as WinForms ToolStrips,
// and clicking a tool there, or in a popup menu, raises the manager's ToolClick.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// Every change to the manager's tools or toolbars, and each EndInit or dock-area registration,
    /// rebuilds the strips of every registered dock area; the rebuild is skipped between BeginInit
    /// and EndInit. Items made for a strip write clicks and edits back into their tool, which
    /// raises ToolValueChanged on itself and then on the manager. Unlike Infragistics, which draws
    /// its own toolbars, ribbon and menus, this stub shows plain ToolStrip items. Style, ribbon,
    /// image, shortcut and most appearance settings are therefore stored but never shown.
    /// </summary>
    public enum DockedPosition { Top, Bottom, Left, Right, Floating }
    public enum FormDisplayStyle { Default, Standard, RoundedSizable, RoundedFixed }
    public enum ToolDisplayStyle { Default, ImageOnlyOnToolbars, ImageAndText, TextOnlyAlways, TextOnlyInMenus, ImageOnly, DefaultForToolType }
    public enum ToolbarStyle { Default, Office2000, OfficeXP, Office2003, Office2007, VisualStudio2005 }

    /// <summary>Settings of a tool shared by every place it is shown.</summary>
    public class SharedProps
    {
        public string Caption { get; set; }
        public string ToolTipText { get; set; }
        public string Category { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public ToolDisplayStyle DisplayStyle { get; set; }
        public Shortcut Shortcut { get; set; }
        public AppearancesHolder AppearancesSmall { get; } = new AppearancesHolder();
        public AppearancesHolder AppearancesLarge { get; } = new AppearancesHolder();
        public int Width { get; set; }
        public object Tag { get; set; }
    }

    public class AppearancesHolder
    {

        public AppearanceBase AppearanceOnToolbar { get; set; } = new Appearance();

        public AppearanceBase HotTrackAppearanceOnToolbar { get; set; } = new Appearance();

        public AppearanceBase PressedAppearance { get; set; } = new Appearance();
        public AppearanceBase Appearance { get; set; } = new Appearance();
    }

    public class InstanceProps
    {

        public RibbonToolSize MinimumSizeOnRibbon { get; set; }

        public RibbonToolSize PreferredSizeOnRibbon { get; set; }

        public ToolDisplayStyle DisplayStyle { get; set; }
        public bool IsFirstInGroup { get; set; }
        public string Caption { get; set; }
        public DefaultableBoolean Visible { get; set; } = DefaultableBoolean.Default;
    }

    public abstract class ToolBase
    {

        public Image CustomizedImage { get; set; }

        public DefaultableBoolean CustomizedVisible { get; set; }

        public string ForceApplyResources { get; set; }

        public SharedProps SharedPropsInternal => SharedProps;
        protected ToolBase(string key) { Key = key; }

        public event ToolEventHandler ToolValueChanged;

        public string Key { get; }
        public SharedProps SharedProps { get; } = new SharedProps();
        public InstanceProps InstanceProps { get; } = new InstanceProps();
        public object Tag { get; set; }
        public UltraToolbarsManager ToolbarsManager { get; internal set; }
        public string CaptionResolved => SharedProps.Caption ?? Key;

        /// <summary>Raised on the tool and then on its manager when the tool's value changes.</summary>
        protected void OnToolValueChanged()
        {
            ToolValueChanged?.Invoke(this, new ToolEventArgs(this));
            ToolbarsManager?.RaiseToolValueChanged(this);
        }

        /// <summary>The item of <see cref="CreateItem"/> in the colours and font set in the small appearance (a text
        /// or combo box takes its own): on a toolbar it follows their changes; a menu makes its items afresh at each opening.</summary>
        internal ToolStripItem CreateShownItem()
        {
            var item = CreateItem();
            var appearance = SharedProps.AppearancesSmall.Appearance;
            if (item is ToolStripControlHost) return item;
            void Show(object sender, EventArgs e)
            {
                if (sender != null && item.Owner?.Parent == null) { appearance.Changed -= Show; return; }
                if (!appearance.BackColor.IsEmpty) item.BackColor = appearance.BackColor;
                if (!appearance.ForeColor.IsEmpty) item.ForeColor = appearance.ForeColor;
                var font = appearance.FontData.ToFont(item.Font);
                if (!ReferenceEquals(font, item.Font)) item.Font = font;
            }
            appearance.Changed += Show;
            Show(null, EventArgs.Empty);
            return item;
        }

        /// <summary>The WinForms item that shows this tool.</summary>
        internal virtual ToolStripItem CreateItem()
        {
            var item = new ToolStripButton(CaptionResolved) { ToolTipText = SharedProps.ToolTipText, Enabled = SharedProps.Enabled, Visible = SharedProps.Visible, Tag = this };
            item.Click += (s, e) => ToolbarsManager?.RaiseToolClick(this);
            return item;
        }
    }

    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key) : base(key) { }
    }

    public class OptionSet
    {
        public OptionSet(string key) { Key = key; }
        public string Key { get; }
        public bool AllowAllUp { get; set; } = true;
        public List<StateButtonTool> Tools { get; } = new List<StateButtonTool>();
    }

    public class StateButtonTool : ToolBase
    {

        /// <summary>Sets Checked as loaded from the designer, without raising ToolValueChanged.</summary>

        public void InitializeChecked(bool isChecked) { _checked = isChecked; }
        private bool _checked;

        public StateButtonTool(string key) : base(key) { }
        public StateButtonTool(string key, string optionSetKey) : base(key) { OptionSetKey = optionSetKey; }

        public string OptionSetKey { get; set; }
        public OptionSet OptionSet => OptionSetKey == null ? null : ToolbarsManager?.OptionSets[OptionSetKey];

        /// <summary>Checking a tool of an option set unchecks the others of the set.</summary>
        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value) return;
                _checked = value;
                if (value && OptionSetKey != null && ToolbarsManager != null)
                    foreach (var other in ToolbarsManager.Tools.OfType<StateButtonTool>())
                        if (other != this && other.OptionSetKey == OptionSetKey) other.Checked = false;
                OnToolValueChanged();
            }
        }

        internal override ToolStripItem CreateItem()
        {
            var item = new ToolStripButton(CaptionResolved) { CheckOnClick = false, Checked = Checked, Tag = this, ToolTipText = SharedProps.ToolTipText };
            // A click on a tool of an option set always checks it, and OptionSet.AllowAllUp is
            // never read. The user therefore cannot uncheck the checked tool of a set, which
            // Infragistics allows when AllowAllUp is true.
            item.Click += (s, e) => { Checked = OptionSetKey != null ? true : !Checked; item.Checked = Checked; ToolbarsManager?.RaiseToolClick(this); };
            return item;
        }
    }

    public class PopupMenuTool : ToolBase
    {

        public DropDownArrowStyle DropDownArrowStyle { get; set; }
        public PopupMenuTool(string key) : base(key) { Tools = new ToolsCollection(null, this); }

        public event BeforeToolDropdownEventHandler BeforeToolDropdown;

        public ToolsCollection Tools { get; }

        /// <summary>False when a BeforeToolDropdown handler cancels the drop-down.</summary>
        internal bool RaiseBeforeToolDropdown()
        {
            var e = new BeforeToolDropdownEventArgs(this);
            BeforeToolDropdown?.Invoke(this, e);
            ToolbarsManager?.RaiseBeforeToolDropdown(e);
            return !e.Cancel;
        }

        internal override ToolStripItem CreateItem()
        {
            var item = new ToolStripDropDownButton(CaptionResolved) { Tag = this };
            item.DropDownOpening += (s, e) =>
            {
                item.DropDownItems.Clear();
                if (!RaiseBeforeToolDropdown()) return;
                foreach (var t in Tools) { t.ToolbarsManager = ToolbarsManager; item.DropDownItems.Add(t.CreateShownItem()); }
            };
            item.DropDownItems.Add(new ToolStripSeparator());
            return item;
        }

        /// <summary>Shows the menu's tools at the screen point.</summary>
        public void ShowPopup(Point screenPoint)
        {
            if (!RaiseBeforeToolDropdown()) return;
            var menu = new ContextMenuStrip();
            foreach (var t in Tools) { t.ToolbarsManager = ToolbarsManager; menu.Items.Add(t.CreateShownItem()); }
            menu.Show(screenPoint);
        }

        public void ShowPopup() => ShowPopup(Cursor.Position);
    }

    public class ComboBoxTool : ToolBase
    {
        private int _selectedIndex = -1;
        private ToolStripComboBox _shown;

        public ComboBoxTool(string key) : base(key) { }

        public ValueList ValueList { get; } = new ValueList();
        public DropDownStyle DropDownStyle { get; set; }
        /// <summary>
        /// This is a plain stored value in this stub, not tied to the shown box. Typing in the box
        /// does not change it, and setting it does not change the box. In Infragistics, Text is the
        /// text of the combo's edit portion.
        /// </summary>
        public string Text { get; set; }

        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                if (_selectedIndex == value) return;
                _selectedIndex = value;
                // The box on show follows a value set in code.
                if (_shown != null && value < _shown.Items.Count) _shown.SelectedIndex = value;
                OnToolValueChanged();
            }
        }

        public object Value
        {
            get => _selectedIndex >= 0 && _selectedIndex < ValueList.ValueListItems.Count ? ValueList.ValueListItems[_selectedIndex].DataValue : null;
            set { var item = ValueList.ValueListItems.ValueListItemFromDataValue(value); SelectedIndex = item?.Index ?? -1; }
        }

        public ValueListItem SelectedItem => _selectedIndex >= 0 && _selectedIndex < ValueList.ValueListItems.Count ? ValueList.ValueListItems[_selectedIndex] : null;

        internal override ToolStripItem CreateItem()
        {
            var box = new ToolStripComboBox { Tag = this, DropDownStyle = DropDownStyle == DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown };
            foreach (var i in ValueList.ValueListItems) box.Items.Add(i);
            if (_selectedIndex >= 0 && _selectedIndex < box.Items.Count) box.SelectedIndex = _selectedIndex;
            box.SelectedIndexChanged += (s, e) => SelectedIndex = box.SelectedIndex;
            _shown = box;
            return box;
        }
    }

    /// <summary>A text box on a toolbar.</summary>
    public class TextBoxTool : ToolBase
    {
        private string _text;

        public TextBoxTool(string key) : base(key) { }

        public Appearance EditAppearance { get; set; } = new Appearance();

        public CharacterCasing CharacterCasing { get; set; }

        public string Text
        {
            get => _text;
            set { if (_text == value) return; _text = value; OnToolValueChanged(); }
        }

        internal override ToolStripItem CreateItem()
        {
            var box = new ToolStripTextBox { Tag = this, Text = _text, ToolTipText = SharedProps.ToolTipText, Enabled = SharedProps.Enabled, CharacterCasing = CharacterCasing };
            if (!EditAppearance.BackColor.IsEmpty) box.BackColor = EditAppearance.BackColor;
            if (!EditAppearance.ForeColor.IsEmpty) box.ForeColor = EditAppearance.ForeColor;
            box.TextChanged += (s, e) => Text = box.Text;
            return box;
        }
    }

    /// <summary>A toolbar button that drops down a control of the program's own.</summary>
    public class PopupControlContainerTool : ToolBase
    {
        public PopupControlContainerTool(string key) : base(key) { }

        public Control Control { get; set; }

        internal override ToolStripItem CreateItem()
        {
            var item = new ToolStripDropDownButton(CaptionResolved) { Tag = this, ToolTipText = SharedProps.ToolTipText, Enabled = SharedProps.Enabled };
            if (Control != null) item.DropDownItems.Add(new ToolStripControlHost(Control));
            return item;
        }
    }

    /// <summary>A tool that lets the user pick a color from a drop-down.</summary>
    public class PopupColorPickerTool : ToolBase
    {
        private Color _selectedColor = Color.Black;

        public PopupColorPickerTool(string key) : base(key) { }

        public Color SelectedColor
        {
            get => _selectedColor;
            set { if (_selectedColor == value) return; _selectedColor = value; OnToolValueChanged(); }
        }

        internal override ToolStripItem CreateItem()
        {
            var item = new ToolStripButton(CaptionResolved) { Tag = this, BackColor = SelectedColor, ToolTipText = SharedProps.ToolTipText, Enabled = SharedProps.Enabled };
            item.Click += (s, e) =>
            {
                // This opens the standard Windows ColorDialog, where Infragistics drops down its
                // own color palette from the toolbar.
                using var dialog = new ColorDialog { Color = SelectedColor };
                if (dialog.ShowDialog() == DialogResult.OK) { SelectedColor = dialog.Color; item.BackColor = dialog.Color; }
                ToolbarsManager?.RaiseToolClick(this);
            };
            return item;
        }
    }

    public class ToolsCollection : Collection<ToolBase>
    {
        private readonly UltraToolbarsManager _manager;
        private readonly ToolBase _owner;
        internal ToolsCollection(UltraToolbarsManager manager, ToolBase owner = null) { _manager = manager; _owner = owner; }

        public ToolBase this[string key] => this.FirstOrDefault(t => t.Key == key) ?? throw new KeyNotFoundException(key);
        public bool Exists(string key) => this.Any(t => t.Key == key);
        public int IndexOf(string key) => this.ToList().FindIndex(t => t.Key == key);
        public ToolBase[] All => this.ToArray();

        public void AddRange(ToolBase[] tools) { foreach (var t in tools) Add(t); }

        /// <summary>Puts the manager's tool of the key into this collection (a menu's: the manager its menu tool belongs to).</summary>
        public ToolBase AddTool(string key)
        {
            var tool = (_manager ?? _owner?.ToolbarsManager)?.Tools[key] ?? throw new InvalidOperationException("No tools manager");
            Add(tool);
            return tool;
        }


        public void Remove(string key) { var i = IndexOf(key); if (i >= 0) RemoveAt(i); }

        protected override void InsertItem(int index, ToolBase item)
        {
            if (_manager != null) item.ToolbarsManager = _manager;
            base.InsertItem(index, item);
            _manager?.Refresh();
        }

        protected override void RemoveItem(int index) { base.RemoveItem(index); _manager?.Refresh(); }
    }

    /// <summary>The manager's own tools, which toolbars and menus take by key.</summary>
    public class RootToolsCollection : ToolsCollection
    {
        internal RootToolsCollection(UltraToolbarsManager manager) : base(manager) { }
    }

    public class UltraToolbar
    {

        public ToolbarSettings Settings { get; } = new ToolbarSettings();

        public ToolsCollection NonInheritedTools => Tools;

        public Appearance DockAreaAppearance { get; set; } = new Appearance();

        public RibbonSettings Ribbon { get; } = new RibbonSettings();
        private bool _visible = true;

        public UltraToolbar(string key) { Key = key; }

        public string Key { get; }
        public string Text { get; set; }
        public DockedPosition DockedPosition { get; set; }
        public int DockedRow { get; set; }
        public int DockedColumn { get; set; }
        public ToolsCollection Tools { get; internal set; } = new ToolsCollection(null);
        public bool Visible { get => _visible; set { _visible = value; Manager?.Refresh(); } }
        public UltraToolbarsManager Manager { get; internal set; }
    }

    public class ToolbarsCollection : Collection<UltraToolbar>
    {
        public new ToolbarEnumerator GetEnumerator() => new ToolbarEnumerator(this);

        /// <summary>Walks the toolbars in order.</summary>
        public sealed class ToolbarEnumerator : IEnumerator<UltraToolbar>
        {
            private readonly ToolbarsCollection _toolbars;
            private int _index = -1;
            internal ToolbarEnumerator(ToolbarsCollection toolbars) { _toolbars = toolbars; }
            public UltraToolbar Current => _toolbars[_index];
            object System.Collections.IEnumerator.Current => Current;
            public bool MoveNext() => ++_index < _toolbars.Count;
            public void Reset() => _index = -1;
            public void Dispose() { }
        }

        private readonly UltraToolbarsManager _manager;
        internal ToolbarsCollection(UltraToolbarsManager manager) { _manager = manager; }

        public UltraToolbar this[string key] => this.FirstOrDefault(t => t.Key == key);
        public bool Exists(string key) => this.Any(t => t.Key == key);

        public void AddRange(UltraToolbar[] toolbars) { foreach (var t in toolbars) Add(t); }


        protected override void InsertItem(int index, UltraToolbar item)
        {
            item.Manager = _manager;
            var tools = item.Tools.ToList();
            item.Tools = new ToolsCollection(_manager);
            foreach (var t in tools) item.Tools.Add(t);
            base.InsertItem(index, item);
            _manager.Refresh();
        }
    }

    public class OptionSetsCollection : Collection<OptionSet>
    {
        public OptionSet this[string key]
        {
            get
            {
                var set = this.FirstOrDefault(o => o.Key == key);
                if (set == null) { set = new OptionSet(key); Add(set); }
                return set;
            }
        }

        public bool Exists(string key) => this.Any(o => o.Key == key);
    }

    public class ToolClickEventArgs : EventArgs
    {
        public ToolClickEventArgs(ToolBase tool, object listToolItem) { Tool = tool; ListToolItem = listToolItem; }
        public ToolBase Tool { get; }
        public object ListToolItem { get; }
    }

    public class ToolEventArgs : EventArgs
    {
        public ToolEventArgs(ToolBase tool) { Tool = tool; }
        public ToolBase Tool { get; }
    }

    public class BeforeToolDropdownEventArgs : CancelEventArgs
    {
        public BeforeToolDropdownEventArgs(ToolBase tool) { Tool = tool; }
        public ToolBase Tool { get; }
    }

    public delegate void BeforeToolDropdownEventHandler(object sender, BeforeToolDropdownEventArgs e);
    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);
    public delegate void ToolEventHandler(object sender, ToolEventArgs e);

    public class UltraToolbarsManager : Component, ISupportInitialize
    {

        public bool MdiMergeable { get; set; } = true;

        public ToolbarSettings ToolbarSettings { get; } = new ToolbarSettings();
        public MenuSettings MenuSettings { get; } = new MenuSettings();

        public Appearance DockAreaAppearance { get; set; } = new Appearance();

        public Size ImageSizeSmall { get; set; } = new Size(16, 16);

        public Color ImageTransparentColor { get; set; }

        public RibbonSettings Ribbon { get; } = new RibbonSettings();

        public bool IsGlassSupported { get; set; }
        private readonly List<UltraToolbarsDockArea> _dockAreas = new List<UltraToolbarsDockArea>();
        private bool _initializing;

        public UltraToolbarsManager() { Tools = new RootToolsCollection(this); Toolbars = new ToolbarsCollection(this); }
        public UltraToolbarsManager(IContainer container) : this() { container.Add(this); }

        public event ToolClickEventHandler ToolClick;
        public event ToolEventHandler ToolValueChanged;
        public event BeforeToolDropdownEventHandler BeforeToolDropdown;

        public RootToolsCollection Tools { get; }
        public ToolbarsCollection Toolbars { get; }
        public OptionSetsCollection OptionSets { get; } = new OptionSetsCollection();
        public Control DockWithinContainer { get; set; }
        public Type DockWithinContainerBaseType { get; set; }
        public int ShowFullMenusDelay { get; set; }
        public int DesignerFlags { get; set; }
        public ToolbarStyle Style { get; set; }
        public FormDisplayStyle FormDisplayStyle { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public Appearance Appearance { get; set; } = new Appearance();

        public void BeginInit() => _initializing = true;
        public void EndInit() { _initializing = false; Refresh(); }

        internal void Register(UltraToolbarsDockArea area) { if (!_dockAreas.Contains(area)) _dockAreas.Add(area); Refresh(); }

        internal void Refresh()
        {
            if (_initializing) return;
            foreach (var a in _dockAreas) a.Rebuild();
        }

        internal void RaiseToolClick(ToolBase tool) => ToolClick?.Invoke(this, new ToolClickEventArgs(tool, null));
        internal void RaiseToolValueChanged(ToolBase tool) => ToolValueChanged?.Invoke(this, new ToolEventArgs(tool));
        internal void RaiseBeforeToolDropdown(BeforeToolDropdownEventArgs e) => BeforeToolDropdown?.Invoke(this, e);

        public void ShowPopup(string popupMenuKey) => (Tools[popupMenuKey] as PopupMenuTool)?.ShowPopup();

        /// <summary>The popup menu tool of the key opens where the control is right-clicked.</summary>
        public void SetContextMenuUltra(Control control, string popupMenuKey) =>
            control.MouseUp += (sender, e) => { if (e.Button == MouseButtons.Right) ShowPopup(popupMenuKey); };
        public void ShowPopup(string popupMenuKey, Control owner) => ShowPopup(popupMenuKey);
    }

    /// <summary>The strip along one side of the form that shows the toolbars docked there.</summary>
    public class UltraToolbarsDockArea : Panel
    {
        public int InitialResizeAreaExtent { get; set; }
        private UltraToolbarsManager _manager;

        public UltraToolbarsDockArea() { AutoSize = true; }

        public DockedPosition DockedPosition { get; set; }
        public UltraToolbarsManager ToolbarsManager
        {
            get => _manager;
            set { _manager = value; value?.Register(this); }
        }
        public Color BackColorInternal { get => BackColor; set => BackColor = value; }

        internal void Rebuild()
        {
            SuspendLayout();
            Controls.Clear();
            if (_manager != null)
            {
                // Each toolbar is made afresh as a plain ToolStrip, and DockedColumn is ignored.
                // Later changes to a tool's SharedProps, such as its caption or Enabled, reach a
                // shown item only at the next rebuild. Infragistics updates the shown tool at
                // once.
                foreach (var bar in _manager.Toolbars.Where(t => t.Visible && t.DockedPosition == DockedPosition).OrderByDescending(t => t.DockedRow))
                {
                    var strip = new ToolStrip { Dock = DockedPosition == DockedPosition.Left || DockedPosition == DockedPosition.Right ? DockStyle.Left : DockStyle.Top, Text = bar.Text };
                    foreach (var tool in bar.Tools.Where(t => t.SharedProps.Visible)) strip.Items.Add(tool.CreateShownItem());
                    Controls.Add(strip);
                }
            }
            ResumeLayout();
        }
    }
}

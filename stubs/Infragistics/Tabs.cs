// Stands in for the Infragistics library: Infragistics.Win.UltraWinTabControl and
// Infragistics.Win.UltraWinTabs. The tab control is a WinForms TabControl whose pages are the
// UltraTabPageControls its UltraTabs point at; the shared-controls page is kept aside.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabs
{
    public enum TabOrientation { Default, TopLeft, TopRight, BottomLeft, BottomRight, LeftTop, LeftBottom, RightTop, RightBottom }
    public enum TextOrientation { Default, Horizontal, HorizontalLeftAligned, Vertical }
    [Flags] public enum TabScrollButtons { None = 0, NextPagePrevPage = 1, FirstLast = 2, Default = 4 }
}

namespace Infragistics.Win.UltraWinTabControl
{
    public enum UltraTabControlStyle { Default, Flat, PropertyPage, Office2003, VisualStudio, Wizard }

    public class UltraTab : Infragistics.Shared.KeyedSubObjectBase
    {
        private string _text;
        private bool _visible = true;

        public UltraTab() { }
        public UltraTab(bool createTabPage) { if (createTabPage) TabPage = new UltraTabPageControl(); }

        /// <summary>
        /// A tab's own Appearance and SelectedAppearance are kept but never applied to its header
        /// in this stub, unlike Infragistics, which styles each tab header with them.
        /// </summary>
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance SelectedAppearance { get; set; } = new Appearance();
        public UltraTabControl TabControl { get; internal set; }
        public int Index => TabControl?.Tabs.IndexOf(this) ?? -1;

        private UltraTabPageControl _page;
        public UltraTabPageControl TabPage
        {
            get => _page;
            set { _page = value; if (value != null) { value.Tab = this; if (_text != null) value.Text = _text; } }
        }

        public string Text
        {
            get => _text;
            set { _text = value; if (_page != null) _page.Text = value; }
        }

        public bool Visible
        {
            get => _visible;
            set { _visible = value; TabControl?.SyncPages(); }
        }

        public bool Selected
        {
            get => TabControl?.SelectedTab == this;
            set { if (value && TabControl != null) TabControl.SelectedTab = this; }
        }

        public bool Active => Selected;
    }

    public class UltraTabsCollection : Collection<UltraTab>
    {
        private readonly UltraTabControl _owner;
        internal UltraTabsCollection(UltraTabControl owner) { _owner = owner; }

        public UltraTab this[string key] => this.FirstOrDefault(t => t.Key == key);
        public bool Exists(string key) => this.Any(t => t.Key == key);

        public UltraTab Add(string key, string text)
        {
            var tab = new UltraTab(true) { Key = key, Text = text };
            Add(tab);
            return tab;
        }

        public void AddRange(UltraTab[] tabs) { foreach (var t in tabs) Add(t); }

        protected override void InsertItem(int index, UltraTab item) { item.TabControl = _owner; base.InsertItem(index, item); _owner.SyncPages(); }
        protected override void RemoveItem(int index) { this[index].TabControl = null; base.RemoveItem(index); _owner.SyncPages(); }
        protected override void ClearItems() { foreach (var t in this) t.TabControl = null; base.ClearItems(); _owner.SyncPages(); }
    }

    public class UltraTabPageControl : TabPage
    {
        public UltraTab Tab { get; internal set; }
    }

    /// <summary>Holds the controls shown on every tab.</summary>
    public class UltraTabSharedControlsPage : Panel { }

    public class SelectedTabChangedEventArgs : EventArgs
    {
        public SelectedTabChangedEventArgs(UltraTab previousSelectedTab, UltraTab tab) { PreviousSelectedTab = previousSelectedTab; Tab = tab; }
        public UltraTab PreviousSelectedTab { get; }
        public UltraTab Tab { get; }
    }

    public class SelectedTabChangingEventArgs : CancelEventArgs
    {
        public SelectedTabChangingEventArgs(UltraTab tab) { Tab = tab; }
        public UltraTab Tab { get; }
    }

    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);
    public delegate void SelectedTabChangingEventHandler(object sender, SelectedTabChangingEventArgs e);

    /// <summary>What the tab control and the tab strip share: the looks of the tab headers.</summary>
    public abstract class UltraTabControlBase : TabControl, UltraControlBase
    {
        /// <summary>
        /// These appearances and the Use... flags are only stored: nothing in this stub reads them,
        /// so the tab headers keep the plain WinForms look, whereas Infragistics draws its tabs
        /// with them.
        /// </summary>
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance TabHeaderAreaAppearance { get; set; } = new Appearance();
        public Appearance SelectedTabAppearance { get; set; } = new Appearance();
        public Appearance HotTrackAppearance { get; set; } = new Appearance();
        public DefaultableBoolean UseOsThemes { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseHotTracking { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public UIElementButtonStyle TabButtonStyle { get; set; }
    }

    public class UltraTabControl : UltraTabControlBase
    {

        public bool AllowTabClosing { get; set; }
        private UltraTab _selected;
        private bool _syncing;

        public UltraTabControl() { Tabs = new UltraTabsCollection(this); }

        public event SelectedTabChangedEventHandler SelectedTabChanged;
        public event SelectedTabChangingEventHandler SelectedTabChanging;

        public UltraTabsCollection Tabs { get; }
        public UltraTabSharedControlsPage SharedControlsPage { get; set; }
        public Control.ControlCollection SharedControls => SharedControlsPage?.Controls;
        /// <summary>
        /// Style, TabOrientation, TextOrientation and ScrollButtons are only stored and never
        /// passed to the WinForms tab control, so the tabs stay at the top in the default style,
        /// unlike Infragistics, which lays out and draws the tabs by these settings.
        /// </summary>
        public UltraTabControlStyle Style { get; set; }
        public UltraWinTabs.TabOrientation TabOrientation { get; set; }
        public UltraWinTabs.TextOrientation TextOrientation { get; set; }
        public UltraWinTabs.TabScrollButtons ScrollButtons { get; set; }
        public TextRenderingMode TextRenderingMode { get; set; }

        public new UltraTab SelectedTab
        {
            get => _selected;
            set
            {
                if (value?.TabPage != null && TabPages.Contains(value.TabPage)) base.SelectedTab = value.TabPage;
                else SetSelected(value);
            }
        }

        public UltraTab ActiveTab { get => SelectedTab; set => SelectedTab = value; }

        protected override Control.ControlCollection CreateControlsInstance() => new TabControlControls(this);

        /// <summary>Puts the pages of the visible tabs in the WinForms tab control, in tab order.</summary>
        internal void SyncPages()
        {
            _syncing = true;
            try
            {
                var pages = Tabs.Where(t => t.Visible && t.TabPage != null).Select(t => (TabPage)t.TabPage).ToList();
                foreach (TabPage p in TabPages.Cast<TabPage>().ToList()) if (!pages.Contains(p)) TabPages.Remove(p);
                for (int i = 0; i < pages.Count; i++)
                {
                    if (i < TabPages.Count && TabPages[i] == pages[i]) continue;
                    if (TabPages.Contains(pages[i])) TabPages.Remove(pages[i]);
                    TabPages.Insert(i, pages[i]);
                }
            }
            finally { _syncing = false; }
            if (_selected == null && Tabs.Count > 0) SetSelected(base.SelectedTab is UltraTabPageControl p ? p.Tab : Tabs[0]);
        }

        private void SetSelected(UltraTab tab)
        {
            if (_selected == tab) return;
            var previous = _selected;
            _selected = tab;
            // The shared controls show on every tab: their page goes behind the selected page's own controls.
            if (SharedControlsPage != null && tab?.TabPage != null)
            {
                SharedControlsPage.BackColor = System.Drawing.Color.Transparent;
                SharedControlsPage.Dock = DockStyle.Fill;
                tab.TabPage.Controls.Add(SharedControlsPage);
                SharedControlsPage.SendToBack();
            }
            SelectedTabChanged?.Invoke(this, new SelectedTabChangedEventArgs(previous, tab));
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            if (_syncing || e.Cancel) return;
            var tab = (e.TabPage as UltraTabPageControl)?.Tab;
            var changing = new SelectedTabChangingEventArgs(tab);
            SelectedTabChanging?.Invoke(this, changing);
            e.Cancel = changing.Cancel;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!_syncing) SetSelected((base.SelectedTab as UltraTabPageControl)?.Tab);
        }

        private sealed class TabControlControls : TabControl.ControlCollection
        {
            private readonly UltraTabControl _owner;
            public TabControlControls(UltraTabControl owner) : base(owner) { _owner = owner; }

            /// <summary>The shared page is kept by the control rather than shown as a tab; pages come in through their tabs.</summary>
            public override void Add(Control value)
            {
                if (value is UltraTabSharedControlsPage shared) { _owner.SharedControlsPage = shared; return; }
                if (value is UltraTabPageControl page && page.Tab != null && !page.Tab.Visible) return;
                base.Add(value);
            }
        }
    }

    /// <summary>A tab strip: the tabs without pages of their own.</summary>
    public class UltraTabStripControl : UltraTabControl { }
}

// Stands in for the DevExpress WPF library (DevExpress.Xpf.Docking and its Base, VisualElements and
// Platform namespaces, and DevExpress.Xpf.Layout.Core): the dock layout manager, its layout items
// (panels, groups, tabbed groups, float groups) and the controller the project docks, activates and
// closes them through. Written from the project's calls only; the manager lays its groups out in
// rows/columns/tabs and shows each float group in a window of its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Documents;
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.Docking.Platform;
using DevExpress.Xpf.Layout.Core;
using Control = System.Windows.Controls.Control;
using Brush = System.Windows.Media.Brush;
using FontFamily = System.Windows.Media.FontFamily;
using Panel = System.Windows.Controls.Panel;
using Size = System.Windows.Size;
using Point = System.Windows.Point;
using Orientation = System.Windows.Controls.Orientation;
using Rect = System.Windows.Rect;
using Border = System.Windows.Controls.Border;
using DockPanel = System.Windows.Controls.DockPanel;
using Dock = System.Windows.Controls.Dock;

namespace DevExpress.Xpf.Layout.Core
{
    public enum DockType
    {
        None,
        Left,
        Top,
        Right,
        Bottom,
        Fill,
    }
}

namespace DevExpress.Xpf.Docking
{
    public enum AutoHideExpandMode
    {
        Default,
        MouseHover,
        MouseDown,
    }

    public enum FloatingMode
    {
        Window,
        Desktop,
    }

    public enum CaptionLocation
    {
        Default,
        Top,
        Bottom,
        Left,
        Right,
    }

    /// <summary>The look of an item's caption in one state.</summary>
    public class AppearanceObject : DependencyObject
    {
        public FontFamily FontFamily { get; set; }
        public Brush Background { get; set; }
        public Brush Foreground { get; set; }
        public FontWeight? FontWeight { get; set; }
    }

    /// <summary>The look of an item's caption when it is not active (Normal) and when it is (Active).</summary>
    public class Appearance : DependencyObject
    {
        public AppearanceObject Normal { get; set; }
        public AppearanceObject Active { get; set; }
    }

    /// <summary>Options read when a layout is restored into a manager.</summary>
    public static class RestoreLayoutOptions
    {
        public static readonly DependencyProperty AddNewPanelsProperty = DependencyProperty.RegisterAttached(
            "AddNewPanels", typeof(bool), typeof(RestoreLayoutOptions), new PropertyMetadata(false));

        public static readonly DependencyProperty RemoveOldPanelsProperty = DependencyProperty.RegisterAttached(
            "RemoveOldPanels", typeof(bool), typeof(RestoreLayoutOptions), new PropertyMetadata(true));

        public static bool GetAddNewPanels(DependencyObject d) => (bool)d.GetValue(AddNewPanelsProperty);
        public static void SetAddNewPanels(DependencyObject d, bool value) => d.SetValue(AddNewPanelsProperty, value);
        public static bool GetRemoveOldPanels(DependencyObject d) => (bool)d.GetValue(RemoveOldPanelsProperty);
        public static void SetRemoveOldPanels(DependencyObject d, bool value) => d.SetValue(RemoveOldPanelsProperty, value);
    }

    /// <summary>The context menu of a layout item's caption.</summary>
    public class ItemContextMenu : DevExpress.Xpf.Bars.PopupMenu
    {
        public BaseLayoutItem Item { get; internal set; }
    }

    public enum GroupBorderStyle
    {
        NoBorder,
        Group,
        GroupBox,
        Tabbed,
    }

    /// <summary>Base of everything the dock layout manager lays out.</summary>
    public abstract class BaseLayoutItem : Control
    {
        protected BaseLayoutItem()
        {
            // Elements inside the item inherit it, so they can find the item that hosts them.
            DockLayoutManager.SetLayoutItem(this, this);
        }

        /// <summary>Puts a header row (the caption, the control box at its right) above the body in the frame; gives the header.</summary>
        private protected static DockPanel AddHeader(DockPanel frame, ContentPresenter caption, ContentPresenter controlBox, UIElement body)
        {
            var header = new DockPanel();
            DockPanel.SetDock(controlBox, Dock.Right);
            header.Children.Add(controlBox);
            header.Children.Add(caption);
            DockPanel.SetDock(header, Dock.Top);
            frame.Children.Add(header);
            frame.Children.Add(body);
            return header;
        }

        /// <summary>Shows the item's caption and control box in their presenters, and their header while shown.</summary>
        private protected void ShowHeader(ContentPresenter caption, ContentPresenter controlBox, bool shown)
        {
            caption.Content = Caption;
            caption.ContentTemplate = CaptionTemplate;
            caption.ContentTemplateSelector = CaptionTemplateSelector;
            controlBox.Content = ControlBoxContent;
            controlBox.ContentTemplate = ControlBoxContentTemplate;
            controlBox.Visibility = ShowControlBox ? Visibility.Visible : Visibility.Collapsed;
            ((FrameworkElement)caption.Parent).Visibility = shown ? Visibility.Visible : Visibility.Collapsed;
        }

        private static DependencyProperty Reg<T>(string name, T defaultValue)
            => DependencyProperty.Register(name, typeof(T), typeof(BaseLayoutItem),
                new FrameworkPropertyMetadata(defaultValue, (d, e) => ((BaseLayoutItem)d).OnItemPropertyChanged(e)));

        public static readonly DependencyProperty CaptionProperty = Reg<object>(nameof(Caption), null);
        public static readonly DependencyProperty CaptionTemplateProperty = Reg<DataTemplate>(nameof(CaptionTemplate), null);
        public static readonly DependencyProperty CaptionTemplateSelectorProperty = Reg<DataTemplateSelector>(nameof(CaptionTemplateSelector), null);
        public static readonly DependencyProperty TabCaptionTemplateProperty = Reg<DataTemplate>(nameof(TabCaptionTemplate), null);
        public static readonly DependencyProperty TabCaptionTemplateSelectorProperty = Reg<DataTemplateSelector>(nameof(TabCaptionTemplateSelector), null);
        public static readonly DependencyProperty ShowCaptionProperty = Reg(nameof(ShowCaption), true);
        public static readonly DependencyProperty ShowControlBoxProperty = Reg(nameof(ShowControlBox), true);
        public static readonly DependencyProperty ControlBoxContentProperty = Reg<object>(nameof(ControlBoxContent), null);
        public static readonly DependencyProperty ControlBoxContentTemplateProperty = Reg<DataTemplate>(nameof(ControlBoxContentTemplate), null);
        public static readonly DependencyProperty AllowDragProperty = Reg(nameof(AllowDrag), true);
        public static readonly DependencyProperty AllowDockProperty = Reg(nameof(AllowDock), true);
        public static readonly DependencyProperty AllowDockToCurrentItemProperty = Reg(nameof(AllowDockToCurrentItem), true);
        public static readonly DependencyProperty AllowFloatProperty = Reg(nameof(AllowFloat), true);
        public static readonly DependencyProperty AllowHideProperty = Reg(nameof(AllowHide), true);
        public static readonly DependencyProperty AllowCloseProperty = Reg(nameof(AllowClose), true);
        public static readonly DependencyProperty AllowMoveProperty = Reg(nameof(AllowMove), true);
        public static readonly DependencyProperty AllowSizingProperty = Reg(nameof(AllowSizing), true);
        /// <summary>
        /// Nothing in this stub reads this property, so double-clicking a caption never floats the
        /// item. In DevExpress, a double-click on a docked item's caption floats it by default.
        /// </summary>
        public static readonly DependencyProperty FloatOnDoubleClickProperty = Reg(nameof(FloatOnDoubleClick), true);
        public static readonly DependencyProperty FloatSizeProperty = Reg(nameof(FloatSize), new Size(400, 300));
        public static readonly DependencyProperty IsClosedProperty = Reg(nameof(IsClosed), false);
        public static readonly DependencyProperty ClosedProperty = Reg(nameof(Closed), false);
        public static readonly DependencyProperty IsActiveProperty = Reg(nameof(IsActive), false);
        public static readonly DependencyProperty IsAutoHiddenProperty = Reg(nameof(IsAutoHidden), false);
        public static readonly DependencyProperty BindableNameProperty = Reg<string>(nameof(BindableName), null);
        public static readonly DependencyProperty ItemWidthProperty = Reg(nameof(ItemWidth), new GridLength(1, GridUnitType.Star));
        public static readonly DependencyProperty ItemHeightProperty = Reg(nameof(ItemHeight), new GridLength(1, GridUnitType.Star));
        public static readonly DependencyProperty GlyphProperty = Reg<ImageSource>(nameof(Glyph), null);
        public static readonly DependencyProperty CaptionImageProperty = Reg<ImageSource>(nameof(CaptionImage), null);
        public static readonly DependencyProperty AppearanceProperty = Reg<Appearance>(nameof(Appearance), null);
        public static readonly DependencyProperty LargeGlyphProperty = Reg<ImageSource>(nameof(LargeGlyph), null);

        public object Caption { get => GetValue(CaptionProperty); set => SetValue(CaptionProperty, value); }
        public DataTemplate CaptionTemplate { get => (DataTemplate)GetValue(CaptionTemplateProperty); set => SetValue(CaptionTemplateProperty, value); }
        public DataTemplateSelector CaptionTemplateSelector { get => (DataTemplateSelector)GetValue(CaptionTemplateSelectorProperty); set => SetValue(CaptionTemplateSelectorProperty, value); }
        public DataTemplate TabCaptionTemplate { get => (DataTemplate)GetValue(TabCaptionTemplateProperty); set => SetValue(TabCaptionTemplateProperty, value); }
        public DataTemplateSelector TabCaptionTemplateSelector { get => (DataTemplateSelector)GetValue(TabCaptionTemplateSelectorProperty); set => SetValue(TabCaptionTemplateSelectorProperty, value); }
        public bool ShowCaption { get => (bool)GetValue(ShowCaptionProperty); set => SetValue(ShowCaptionProperty, value); }
        public bool ShowControlBox { get => (bool)GetValue(ShowControlBoxProperty); set => SetValue(ShowControlBoxProperty, value); }
        public object ControlBoxContent { get => GetValue(ControlBoxContentProperty); set => SetValue(ControlBoxContentProperty, value); }
        public DataTemplate ControlBoxContentTemplate { get => (DataTemplate)GetValue(ControlBoxContentTemplateProperty); set => SetValue(ControlBoxContentTemplateProperty, value); }
        public bool AllowDrag { get => (bool)GetValue(AllowDragProperty); set => SetValue(AllowDragProperty, value); }
        public bool AllowDock { get => (bool)GetValue(AllowDockProperty); set => SetValue(AllowDockProperty, value); }
        public bool AllowDockToCurrentItem { get => (bool)GetValue(AllowDockToCurrentItemProperty); set => SetValue(AllowDockToCurrentItemProperty, value); }
        public bool AllowFloat { get => (bool)GetValue(AllowFloatProperty); set => SetValue(AllowFloatProperty, value); }
        public bool AllowHide { get => (bool)GetValue(AllowHideProperty); set => SetValue(AllowHideProperty, value); }
        public bool AllowClose { get => (bool)GetValue(AllowCloseProperty); set => SetValue(AllowCloseProperty, value); }
        public bool AllowMove { get => (bool)GetValue(AllowMoveProperty); set => SetValue(AllowMoveProperty, value); }
        public bool AllowSizing { get => (bool)GetValue(AllowSizingProperty); set => SetValue(AllowSizingProperty, value); }
        public bool FloatOnDoubleClick { get => (bool)GetValue(FloatOnDoubleClickProperty); set => SetValue(FloatOnDoubleClickProperty, value); }
        public Size FloatSize { get => (Size)GetValue(FloatSizeProperty); set => SetValue(FloatSizeProperty, value); }
        public bool IsClosed { get => (bool)GetValue(IsClosedProperty); internal set => SetValue(IsClosedProperty, value); }
        /// <summary>Set to close the item (it stays in its group, hidden) or to show it again.</summary>
        public bool Closed { get => (bool)GetValue(ClosedProperty); set => SetValue(ClosedProperty, value); }
        public bool IsActive { get => (bool)GetValue(IsActiveProperty); internal set => SetValue(IsActiveProperty, value); }
        public bool IsAutoHidden { get => (bool)GetValue(IsAutoHiddenProperty); internal set => SetValue(IsAutoHiddenProperty, value); }
        public string BindableName { get => (string)GetValue(BindableNameProperty); set => SetValue(BindableNameProperty, value); }
        public GridLength ItemWidth { get => (GridLength)GetValue(ItemWidthProperty); set => SetValue(ItemWidthProperty, value); }
        public GridLength ItemHeight { get => (GridLength)GetValue(ItemHeightProperty); set => SetValue(ItemHeightProperty, value); }
        /// <summary>
        /// This stub only stores the caption image; the header shows the caption alone. DevExpress
        /// draws the caption image beside the caption text.
        /// </summary>
        public ImageSource CaptionImage { get => (ImageSource)GetValue(CaptionImageProperty); set => SetValue(CaptionImageProperty, value); }
        public Appearance Appearance { get => (Appearance)GetValue(AppearanceProperty); set => SetValue(AppearanceProperty, value); }
        public ImageSource Glyph { get => (ImageSource)GetValue(GlyphProperty); set => SetValue(GlyphProperty, value); }
        public ImageSource LargeGlyph { get => (ImageSource)GetValue(LargeGlyphProperty); set => SetValue(LargeGlyphProperty, value); }

        /// <summary>The group that holds this item (null for a root or a closed item).</summary>
        public new LayoutGroup Parent { get; internal set; }

        /// <summary>The manager the item belongs to: found through its groups.</summary>
        public DockLayoutManager Manager
        {
            get
            {
                BaseLayoutItem item = this;
                while (item.Parent != null) item = item.Parent;
                return item.OwnerManager;
            }
        }

        internal DockLayoutManager OwnerManager { get; set; }

        internal virtual void OnItemPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == ClosedProperty) IsClosed = (bool)e.NewValue;
            if (e.Property == IsClosedProperty || e.Property == ClosedProperty) Parent?.Rebuild();
            if (e.Property == CaptionProperty || e.Property == ShowCaptionProperty || e.Property == CaptionTemplateProperty
                || e.Property == ItemWidthProperty || e.Property == ItemHeightProperty)
                Parent?.Rebuild();
        }

        /// <summary>The element that shows this item: the item itself, a derived item may wrap it.</summary>
        internal abstract FrameworkElement Presenter { get; }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => Presenter;

        protected override Size MeasureOverride(Size constraint)
        {
            Presenter.Measure(constraint);
            return Presenter.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            Presenter.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }
    }

    /// <summary>An item that shows one piece of content.</summary>
    [ContentProperty(nameof(Content))]
    public abstract class ContentItem : BaseLayoutItem
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            nameof(Content), typeof(object), typeof(ContentItem),
            new PropertyMetadata(null, (d, e) => ((ContentItem)d).OnContentChanged(e.OldValue, e.NewValue)));

        private readonly DockPanel _frame = new DockPanel();
        private readonly ContentPresenter _caption = new ContentPresenter();
        private readonly ContentPresenter _controlBox = new ContentPresenter();
        private readonly ContentPresenter _body = new ContentPresenter();

        protected ContentItem()
        {
            var header = AddHeader(_frame, _caption, _controlBox, _body);
            AddVisualChild(_frame);
            UpdateHeader();
            header.MouseLeftButtonDown += (_, e) =>
            {
                if (!AllowDrag) return;
                _dragStart = e.GetPosition(this);
                header.CaptureMouse();
            };
            header.MouseMove += (_, e) =>
            {
                if (_dragStart == null || e.LeftButton != System.Windows.Input.MouseButtonState.Pressed) return;
                var delta = e.GetPosition(this) - _dragStart.Value;
                if (!_dragging && Math.Abs(delta.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(delta.Y) < SystemParameters.MinimumVerticalDragDistance) return;
                _dragging = true;
                var dragging = new DockItemDraggingEventArgs(this, PointToScreen(e.GetPosition(this)));
                Manager?.RaiseDockItemDragging(dragging);
                if (dragging.Cancel) EndDrag(header);
            };
            header.MouseLeftButtonUp += (_, e) =>
            {
                var dropped = _dragging;
                EndDrag(header);
                if (dropped) Manager?.DropItem(this, PointToScreen(e.GetPosition(this)));
            };
        }

        private Point? _dragStart;
        private bool _dragging;

        private void EndDrag(UIElement header)
        {
            _dragStart = null;
            _dragging = false;
            if (header.IsMouseCaptured) header.ReleaseMouseCapture();
        }

        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        internal override FrameworkElement Presenter => _frame;

        protected override IEnumerator LogicalChildren =>
            Content == null ? Enumerable.Empty<object>().GetEnumerator() : new[] { Content }.GetEnumerator();

        protected virtual void OnContentChanged(object oldValue, object newValue)
        {
            if (oldValue != null) RemoveLogicalChild(oldValue);
            _body.Content = null;
            if (newValue != null) AddLogicalChild(newValue);
            _body.Content = newValue;
        }

        internal override void OnItemPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnItemPropertyChanged(e);
            UpdateHeader();
        }

        private void UpdateHeader()
        {
            // Only the chosen look's font family, foreground and background reach the header here,
            // and the look's FontWeight is ignored. In DevExpress, the appearance's font weight
            // also styles the caption.
            var look = IsActive ? Appearance?.Active ?? Appearance?.Normal : Appearance?.Normal;
            var header = (Panel)_caption.Parent;
            if (look?.FontFamily != null) TextElement.SetFontFamily(header, look.FontFamily); else header.ClearValue(TextElement.FontFamilyProperty);
            if (look?.Foreground != null) TextElement.SetForeground(header, look.Foreground); else header.ClearValue(TextElement.ForegroundProperty);
            header.Background = look?.Background;
            ShowHeader(_caption, _controlBox, ShowCaption);
        }
    }

    /// <summary>A dockable panel.</summary>
    public class LayoutPanel : ContentItem
    {
    }

    /// <summary>The items of a group.</summary>
    public class BaseLayoutItemCollection : ObservableCollection<BaseLayoutItem>
    {
    }

    /// <summary>A group of items laid out side by side (Orientation) or, for a tabbed group, one at a time.</summary>
    [ContentProperty(nameof(Items))]
    public class LayoutGroup : BaseLayoutItem
    {
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
            nameof(Orientation), typeof(Orientation), typeof(LayoutGroup),
            new PropertyMetadata(Orientation.Horizontal, (d, e) => ((LayoutGroup)d).Rebuild()));

        public static readonly DependencyProperty GroupBorderStyleProperty = DependencyProperty.Register(
            nameof(GroupBorderStyle), typeof(GroupBorderStyle), typeof(LayoutGroup),
            new PropertyMetadata(GroupBorderStyle.NoBorder, (d, e) => ((LayoutGroup)d).UpdateHeader()));

        public static readonly DependencyProperty SelectedTabIndexProperty = DependencyProperty.Register(
            nameof(SelectedTabIndex), typeof(int), typeof(LayoutGroup),
            new PropertyMetadata(0, (d, e) => ((LayoutGroup)d).Rebuild()));

        private readonly System.Windows.Controls.Grid _layout = new System.Windows.Controls.Grid();
        private readonly DockPanel _frame = new DockPanel();
        private readonly ContentPresenter _caption = new ContentPresenter();
        private readonly ContentPresenter _controlBox = new ContentPresenter();

        public LayoutGroup()
        {
            // A float group, or a group with a border, shows its caption and control box above its items.
            AddHeader(_frame, _caption, _controlBox, _layout);
            UpdateHeader();
            Items = new BaseLayoutItemCollection();
            Items.CollectionChanged += (_, e) =>
            {
                if (e.OldItems != null)
                    foreach (BaseLayoutItem item in e.OldItems)
                        if (item.Parent == this) item.Parent = null;
                if (e.NewItems != null)
                    foreach (BaseLayoutItem item in e.NewItems)
                    {
                        item.Parent?.Items.Remove(item);
                        item.Parent = this;
                        item.IsClosed = false;
                    }
                Rebuild();
            };
            AddLogicalChild(_frame);
            AddVisualChild(_frame);
        }

        public BaseLayoutItemCollection Items { get; }

        public Orientation Orientation
        {
            get => (Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public GroupBorderStyle GroupBorderStyle
        {
            get => (GroupBorderStyle)GetValue(GroupBorderStyleProperty);
            set => SetValue(GroupBorderStyleProperty, value);
        }

        /// <summary>
        /// This stub only stores the caption location, so a group's header always sits above its
        /// items. DevExpress puts the group's caption on the side this value names.
        /// </summary>
        public CaptionLocation CaptionLocation { get; set; }

        /// <summary>Whether the group is removed when its last child closes.</summary>
        public bool DestroyOnClosingChildren { get; set; } = true;

        public int SelectedTabIndex
        {
            get => (int)GetValue(SelectedTabIndexProperty);
            set => SetValue(SelectedTabIndexProperty, value);
        }

        public BaseLayoutItem SelectedItem
        {
            get => SelectedTabIndex >= 0 && SelectedTabIndex < Items.Count ? Items[SelectedTabIndex] : null;
            set => SelectedTabIndex = Items.IndexOf(value);
        }

        internal override FrameworkElement Presenter => _frame;

        internal override void OnItemPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnItemPropertyChanged(e);
            UpdateHeader();
        }

        private void UpdateHeader() => ShowHeader(_caption, _controlBox, ShowCaption && (this is FloatGroup || GroupBorderStyle != GroupBorderStyle.NoBorder));

        /// <summary>The panel that holds the shown items (their logical and visual parent).</summary>
        protected override IEnumerator LogicalChildren => new object[] { Presenter }.GetEnumerator();

        /// <summary>Every layout item below this group, depth first.</summary>
        internal IEnumerable<BaseLayoutItem> Descendants()
        {
            foreach (var item in Items)
            {
                yield return item;
                if (item is LayoutGroup group)
                    foreach (var inner in group.Descendants()) yield return inner;
            }
        }

        internal virtual void Rebuild()
        {
            _layout.Children.Clear();
            _layout.RowDefinitions.Clear();
            _layout.ColumnDefinitions.Clear();
            var horizontal = Orientation == Orientation.Horizontal;
            var shown = Items.Where(i => !i.IsClosed).ToList();
            for (int i = 0; i < shown.Count; i++)
            {
                var item = shown[i];
                if (horizontal)
                {
                    _layout.ColumnDefinitions.Add(new ColumnDefinition { Width = item.ItemWidth });
                    System.Windows.Controls.Grid.SetColumn(item, i);
                    System.Windows.Controls.Grid.SetRow(item, 0);
                }
                else
                {
                    _layout.RowDefinitions.Add(new RowDefinition { Height = item.ItemHeight });
                    System.Windows.Controls.Grid.SetRow(item, i);
                    System.Windows.Controls.Grid.SetColumn(item, 0);
                }
                _layout.Children.Add(item);
            }
        }
    }

    /// <summary>A group that shows one of its items at a time, with a tab strip to choose.</summary>
    public class TabbedGroup : LayoutGroup
    {
        private readonly DockPanel _frame = new DockPanel();
        private readonly StackPanel _tabs = new StackPanel { Orientation = Orientation.Horizontal };
        private readonly Border _body = new Border();

        public TabbedGroup()
        {
            DockPanel.SetDock(_tabs, Dock.Bottom);
            _frame.Children.Add(_tabs);
            _frame.Children.Add(_body);
            RemoveVisualChild(base.Presenter);
            RemoveLogicalChild(base.Presenter);
            AddLogicalChild(_frame);
            AddVisualChild(_frame);
        }

        internal override FrameworkElement Presenter => _frame ?? base.Presenter;

        internal override void Rebuild()
        {
            if (_frame == null) return;
            _body.Child = null;
            _tabs.Children.Clear();
            var shown = Items.Where(i => !i.IsClosed).ToList();
            // A closed selected tab (or none) gives the selection to the first shown tab.
            var selected = SelectedItem is { IsClosed: false } open ? open : shown.FirstOrDefault();
            foreach (var item in shown)
            {
                var tab = new ToggleButton
                {
                    Content = item.Caption,
                    ContentTemplate = item.TabCaptionTemplate ?? item.CaptionTemplate,
                    ContentTemplateSelector = item.TabCaptionTemplateSelector,
                    IsChecked = item == selected,
                };
                var target = item;
                tab.Click += (_, _) => { tab.IsChecked = true; SelectedItem = target; };
                _tabs.Children.Add(tab);
            }
            if (selected != null && !selected.IsClosed)
            {
                _body.Child = selected;
            }
        }
    }

    /// <summary>A tabbed group of documents.</summary>
    public class DocumentGroup : TabbedGroup
    {
    }

    /// <summary>Items the manager keeps hidden at its edges.</summary>
    public class AutoHideGroup : LayoutGroup
    {
    }

    /// <summary>A group shown in a window of its own, at FloatLocation (relative to the manager) with FloatSize.</summary>
    public class FloatGroup : LayoutGroup
    {
        public static readonly DependencyProperty FloatLocationProperty = DependencyProperty.Register(
            nameof(FloatLocation), typeof(Point), typeof(FloatGroup),
            new PropertyMetadata(new Point(), (d, e) => ((FloatGroup)d).MoveWindow()));

        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            nameof(IsOpen), typeof(bool), typeof(FloatGroup), new PropertyMetadata(false));

        public Point FloatLocation
        {
            get => (Point)GetValue(FloatLocationProperty);
            set => SetValue(FloatLocationProperty, value);
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            internal set => SetValue(IsOpenProperty, value);
        }

        internal FloatingPaneWindow Window { get; set; }

        internal override void OnItemPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnItemPropertyChanged(e);
            if (e.Property == FloatSizeProperty) MoveWindow();
        }

        private void MoveWindow()
        {
            if (Window == null) return;
            var screen = Manager.ToScreen(FloatLocation);
            Window.Left = screen.X;
            Window.Top = screen.Y;
            Window.Width = FloatSize.Width;
            Window.Height = FloatSize.Height;
        }
    }

    /// <summary>Docks, activates and closes the items of one manager.</summary>
    public class DockController
    {
        private readonly DockLayoutManager _manager;

        internal DockController(DockLayoutManager manager) { _manager = manager; }

        public bool Activate(BaseLayoutItem item)
        {
            if (item == null) return false;
            if (item.IsClosed) Restore(item);
            foreach (var other in _manager.AllItems()) other.IsActive = false;
            for (BaseLayoutItem current = item; current != null; current = current.Parent)
            {
                current.IsActive = true;
                if (current.Parent is TabbedGroup tabs) tabs.SelectedItem = current;
            }
            if (item.Manager is { } && FindFloatGroup(item)?.Window is { } window) window.Activate();
            item.Focus();
            _manager.RaiseDockOperationCompleted(item, DockOperation.Activate);
            return true;
        }

        public bool Close(BaseLayoutItem item)
        {
            if (item == null || item.IsClosed) return false;
            var closing = new ItemCancelEventArgs(item);
            _manager.RaiseDockItemClosing(closing);
            if (closing.Cancel) return false;
            var parent = item.Parent;
            RemoveFromParent(item);
            RemoveIfEmpty(parent);
            if (item is FloatGroup floatGroup) _manager.FloatGroups.Remove(floatGroup);
            else if (item is AutoHideGroup autoHide) _manager.AutoHideGroups.Remove(autoHide);
            item.IsClosed = true;
            item.IsActive = false;
            if (item is LayoutPanel panel && !_manager.ClosedPanels.Contains(panel)) _manager.ClosedPanels.Add(panel);
            _manager.RaiseDockItemClosed(item);
            _manager.RaiseDockOperationCompleted(item, DockOperation.Close);
            return true;
        }

        public bool RemovePanel(LayoutPanel panel)
        {
            if (panel == null) return false;
            RemoveFromParent(panel);
            _manager.ClosedPanels.Remove(panel);
            panel.IsClosed = true;
            _manager.RaiseDockOperationCompleted(panel, DockOperation.Close);
            return true;
        }

        public bool Restore(BaseLayoutItem item)
        {
            if (item == null || !item.IsClosed) return false;
            if (item is LayoutPanel panel) _manager.ClosedPanels.Remove(panel);
            item.IsClosed = false;
            if (item.Parent == null && item is not FloatGroup)
            {
                if (_manager.LayoutRoot == null) _manager.LayoutRoot = new LayoutGroup();
                _manager.LayoutRoot.Items.Add(item);
            }
            _manager.RaiseDockOperationCompleted(item, DockOperation.Restore);
            return true;
        }

        /// <summary>Docks item at the side of target (Fill makes them tabs of one group).</summary>
        public bool Dock(BaseLayoutItem item, BaseLayoutItem target, DockType type)
        {
            if (item == null || target == null || item == target) return false;
            var docking = new DockItemDockingEventArgs(item, target, type);
            _manager.RaiseDockItemDocking(docking);
            if (docking.Cancel) return false;
            var oldParent = item.Parent;
            RemoveFromParent(item);
            if (item is LayoutPanel closed) _manager.ClosedPanels.Remove(closed);
            item.IsClosed = false;
            if (type == DockType.Fill || type == DockType.None)
            {
                if (target is TabbedGroup tabs) tabs.Items.Add(item);
                else if (target is LayoutGroup group && target is not FloatGroup) group.Items.Add(item);
                else Wrap(target, new TabbedGroup(), target, item);
            }
            else
            {
                var orientation = type == DockType.Left || type == DockType.Right ? Orientation.Horizontal : Orientation.Vertical;
                var before = type == DockType.Left || type == DockType.Top;
                var parent = target.Parent;
                if (parent != null && parent is not TabbedGroup && parent.Orientation == orientation)
                {
                    var index = parent.Items.IndexOf(target);
                    parent.Items.Insert(before ? index : index + 1, item);
                }
                else
                {
                    var group = new LayoutGroup { Orientation = orientation };
                    if (before) Wrap(target, group, item, target);
                    else Wrap(target, group, target, item);
                }
            }
            RemoveIfEmpty(oldParent);
            _manager.RaiseDockItemEndDocking(new DockItemDockingEventArgs(item, target, type));
            _manager.RaiseDockOperationCompleted(item, DockOperation.Dock);
            return true;
        }

        /// <summary>Puts group where target stood (or in the float window / root), holding first and second.</summary>
        private void Wrap(BaseLayoutItem target, LayoutGroup group, BaseLayoutItem first, BaseLayoutItem second)
        {
            var parent = target.Parent;
            if (parent != null)
            {
                var index = parent.Items.IndexOf(target);
                parent.Items.RemoveAt(index);
                parent.Items.Insert(index, group);
            }
            else if (_manager.LayoutRoot == target)
            {
                _manager.LayoutRoot = group;
            }
            group.Items.Add(first);
            group.Items.Add(second);
        }

        private static void RemoveFromParent(BaseLayoutItem item) => item.Parent?.Items.Remove(item);

        /// <summary>Removes a group its last item left (and so on up); an emptied float group leaves the manager, closing its window.</summary>
        internal void RemoveIfEmpty(LayoutGroup group)
        {
            if (group == null || !group.DestroyOnClosingChildren || group.Items.Count > 0) return;
            var parent = group.Parent;
            if (group is FloatGroup floatGroup) _manager.FloatGroups.Remove(floatGroup);
            else if (parent != null) { RemoveFromParent(group); RemoveIfEmpty(parent); }
        }

        private static FloatGroup FindFloatGroup(BaseLayoutItem item)
        {
            while (item != null && item is not FloatGroup) item = item.Parent;
            return item as FloatGroup;
        }
    }

    /// <summary>Lays out the root group, shows the float groups in their windows and raises the docking events.</summary>
    [ContentProperty(nameof(LayoutRoot))]
    public class DockLayoutManager : Control
    {
        public static readonly DependencyProperty LayoutRootProperty = DependencyProperty.Register(
            nameof(LayoutRoot), typeof(LayoutGroup), typeof(DockLayoutManager),
            new PropertyMetadata(null, (d, e) => ((DockLayoutManager)d).OnLayoutRootChanged((LayoutGroup)e.OldValue, (LayoutGroup)e.NewValue)));

        /// <summary>
        /// Nothing in this stub reads this value, and the manager hosts only the root group, so
        /// auto-hide groups are never drawn or expanded. In DevExpress, this value decides whether
        /// pointing at or clicking an auto-hidden panel's header slides the panel out.
        /// </summary>
        public static readonly DependencyProperty AutoHideExpandModeProperty = DependencyProperty.Register(
            nameof(AutoHideExpandMode), typeof(AutoHideExpandMode), typeof(DockLayoutManager), new PropertyMetadata(AutoHideExpandMode.Default));

        public static readonly DependencyProperty LayoutItemProperty = DependencyProperty.RegisterAttached(
            "LayoutItem", typeof(BaseLayoutItem), typeof(DockLayoutManager),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static readonly DependencyProperty DockLayoutManagerProperty = DependencyProperty.RegisterAttached(
            "DockLayoutManager", typeof(DockLayoutManager), typeof(DockLayoutManager),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        private readonly Border _host = new Border();
        private int _updateDepth;

        public DockLayoutManager()
        {
            DockController = new DockController(this);
            FloatGroups = new ObservableCollection<FloatGroup>();
            AutoHideGroups = new ObservableCollection<AutoHideGroup>();
            ClosedPanels = new ObservableCollection<LayoutPanel>();
            FloatGroups.CollectionChanged += (_, e) =>
            {
                if (e.OldItems != null) foreach (FloatGroup group in e.OldItems) CloseWindow(group);
                if (e.NewItems != null) foreach (FloatGroup group in e.NewItems) { group.OwnerManager = this; if (IsLoaded) OpenWindow(group); }
            };
            AutoHideGroups.CollectionChanged += (_, e) =>
            {
                if (e.NewItems != null) foreach (AutoHideGroup group in e.NewItems) { group.OwnerManager = this; group.IsAutoHidden = true; }
            };
            SetDockLayoutManager(this, this);
            AddLogicalChild(_host);
            AddVisualChild(_host);
            AddHandler(PreviewMouseRightButtonUpEvent, new System.Windows.Input.MouseButtonEventHandler((_, e) =>
            {
                var item = GetLayoutItem(e.OriginalSource as DependencyObject) ?? FindItem(e.OriginalSource as DependencyObject);
                if (item != null && ShowItemMenu(item, e.OriginalSource as UIElement)) e.Handled = true;
            }));
            Loaded += (_, _) => { foreach (var group in FloatGroups) OpenWindow(group); };
            Unloaded += (_, _) => { foreach (var group in FloatGroups) CloseWindow(group); };
        }

        public LayoutGroup LayoutRoot
        {
            get => (LayoutGroup)GetValue(LayoutRootProperty);
            set => SetValue(LayoutRootProperty, value);
        }

        public AutoHideExpandMode AutoHideExpandMode
        {
            get => (AutoHideExpandMode)GetValue(AutoHideExpandModeProperty);
            set => SetValue(AutoHideExpandModeProperty, value);
        }

        public ObservableCollection<FloatGroup> FloatGroups { get; }
        public ObservableCollection<AutoHideGroup> AutoHideGroups { get; }
        public ObservableCollection<LayoutPanel> ClosedPanels { get; }
        public DockController DockController { get; }

        /// <summary>Window: float windows belong to the main window; Desktop: they are free top-level windows.</summary>
        public FloatingMode FloatingMode { get; set; }

        public bool OwnsFloatWindows { get; set; } = true;

        public bool ShowFloatWindowsInTaskbar { get; set; }

        /// <summary>Raises the float window that shows item above the others.</summary>
        public void BringToFront(BaseLayoutItem item)
        {
            for (var current = item; current != null; current = current.Parent)
                if (current is FloatGroup group && group.Window != null)
                {
                    group.Window.Activate();
                    return;
                }
        }

        public event DockItemCancelEventHandler DockItemClosing;
        public event DockItemClosedEventHandler DockItemClosed;
        public event DockItemDockingEventHandler DockItemDocking;
        public event DockItemDockingEventHandler DockItemEndDocking;
        public event DockItemDraggingEventHandler DockItemDragging;
        public event DockOperationCompletedEventHandler DockOperationCompleted;
        public event ShowingDockHintsEventHandler ShowingDockHints;
        public event ShowingMenuEventHandler ShowingMenu;

        public static BaseLayoutItem GetLayoutItem(DependencyObject element) => (BaseLayoutItem)element.GetValue(LayoutItemProperty);
        public static void SetLayoutItem(DependencyObject element, BaseLayoutItem value) => element.SetValue(LayoutItemProperty, value);
        public static DockLayoutManager GetDockLayoutManager(DependencyObject element) => (DockLayoutManager)element.GetValue(DockLayoutManagerProperty);
        public static void SetDockLayoutManager(DependencyObject element, DockLayoutManager value) => element.SetValue(DockLayoutManagerProperty, value);

        /// <summary>The root group, the float groups and the auto-hide groups, with every item below them.</summary>
        internal IEnumerable<BaseLayoutItem> AllItems()
        {
            var roots = new List<LayoutGroup>();
            if (LayoutRoot != null) roots.Add(LayoutRoot);
            roots.AddRange(FloatGroups);
            roots.AddRange(AutoHideGroups);
            foreach (var root in roots)
            {
                yield return root;
                foreach (var item in root.Descendants()) yield return item;
            }
        }

        /// <summary>Writes the layout (items by name, with their group, orientation and float placement).</summary>
        public void SaveLayoutToStream(Stream stream)
        {
            // This stub writes one tab-separated text line per item: type, name, parent name,
            // orientation and float placement. DevExpress instead saves the layout as XML that
            // covers many more item properties, so only this stub's RestoreLayoutFromStream can
            // read what this method writes.
            var writer = new StreamWriter(stream);
            var invariant = System.Globalization.CultureInfo.InvariantCulture;
            foreach (var item in AllItems())
            {
                // A group is named (if not yet) so the items it holds can be put back in it.
                if (item is LayoutGroup && string.IsNullOrEmpty(item.Name)) item.Name = "g" + Guid.NewGuid().ToString("N");
                // Each property is written only when no AllowProperty handler vetoes it.
                bool orientation = item is LayoutGroup && DevExpress.Xpf.Core.Serialization.DXSerializer.IsPropertyAllowed(this, LayoutGroup.OrientationProperty);
                bool placement = item is FloatGroup
                    && DevExpress.Xpf.Core.Serialization.DXSerializer.IsPropertyAllowed(this, FloatGroup.FloatLocationProperty)
                    && DevExpress.Xpf.Core.Serialization.DXSerializer.IsPropertyAllowed(this, BaseLayoutItem.FloatSizeProperty);
                var f = item as FloatGroup;
                writer.WriteLine(string.Join("\t", item.GetType().Name, item.Name, item.Parent?.Name ?? "",
                    orientation ? ((LayoutGroup)item).Orientation.ToString() : "",
                    placement ? string.Format(invariant, "{0},{1},{2},{3}", f.FloatLocation.X, f.FloatLocation.Y, f.FloatSize.Width, f.FloatSize.Height) : ""));
            }
            writer.Flush();
        }

        /// <summary>
        /// Reads a layout written by SaveLayoutToStream: items found by name (a float group also by a panel it held, a
        /// group docking made is made again) go back into their saved group and take its orientation and float placement.
        /// </summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            // RestoreLayoutOptions are not read here. Panels that are absent from the saved layout
            // stay where they are, and saved names that match no item and no group that can be
            // made again are skipped. In DevExpress, RemoveOldPanels and AddNewPanels decide
            // whether such panels are removed or added.
            var byName = AllItems().Where(i => !string.IsNullOrEmpty(i.Name)).GroupBy(i => i.Name).ToDictionary(g => g.Key, g => g.First());
            var lines = new StreamReader(stream).ReadToEnd().Split('\n').Select(l => l.TrimEnd('\r').Split('\t')).ToList();
            var savedParent = lines.Where(l => l.Length >= 5).GroupBy(l => l[1]).ToDictionary(g => g.Key, g => g.First()[2]);
            bool SavedBelow(string name, string group)
            {
                for (var p = savedParent.GetValueOrDefault(name); !string.IsNullOrEmpty(p); p = savedParent.GetValueOrDefault(p))
                    if (p == group) return true;
                return false;
            }
            // Lines come parents first, so a group is found or made again before the items saved in it.
            foreach (var parts in lines)
            {
                if (parts.Length < 5) continue;
                // A float group saved under a name no longer made (groups are named anew) is the one holding a panel saved in it;
                // a group docking made, gone since, is made again of its saved kind when its saved group is there.
                if (!byName.TryGetValue(parts[1], out var item) && parts[1].Length > 0)
                    byName[parts[1]] = item = parts[0] == nameof(FloatGroup)
                        ? lines.Where(l => l.Length > 2 && SavedBelow(l[1], parts[1])).Select(l => byName.GetValueOrDefault(l[1])?.Parent).OfType<FloatGroup>().FirstOrDefault()
                        : byName.GetValueOrDefault(parts[2]) is not LayoutGroup ? null
                        : parts[0] == nameof(TabbedGroup) ? new TabbedGroup()
                        : parts[0] == nameof(DocumentGroup) ? new DocumentGroup()
                        : parts[0] == nameof(LayoutGroup) ? new LayoutGroup() : null;
                if (item == null) continue;
                // An item saved in another group goes back into it; the group it left, if emptied, goes as after a dock.
                if (byName.GetValueOrDefault(parts[2]) is LayoutGroup target && item.Parent != target)
                {
                    var left = item.Parent;
                    target.Items.Add(item);
                    DockController.RemoveIfEmpty(left);
                }
                if (item is LayoutGroup group && Enum.TryParse(parts[3], out Orientation orientation)) group.Orientation = orientation;
                var placement = parts[4].Split(',');
                if (item is FloatGroup floatGroup && placement.Length == 4
                    && double.TryParse(placement[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var x)
                    && double.TryParse(placement[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var y)
                    && double.TryParse(placement[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var w)
                    && double.TryParse(placement[3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var h))
                {
                    floatGroup.FloatLocation = new Point(x, y);
                    floatGroup.FloatSize = new Size(w, h);
                }
            }
        }

        /// <summary>
        /// Docks a dragged item at the item under screenPoint: near an edge of the target it docks
        /// beside it, in the middle it joins it as a tab; ShowingDockHints handlers may hide either.
        /// </summary>
        internal void DropItem(BaseLayoutItem item, Point screenPoint)
        {
            if (!item.AllowDock || !IsLoaded) return;
            var local = PointFromScreen(screenPoint);
            var target = FindItem(InputHitTest(local) as DependencyObject);
            // A drop over no layout item, or outside the manager, does nothing, so dragging never
            // floats an item here. In DevExpress, dragging a panel out of its place turns it into
            // a floating panel.
            if (target == null || target == item || IsInside(target, item) || !target.AllowDockToCurrentItem) return;
            var bounds = target.TransformToAncestor(this).TransformBounds(new Rect(target.RenderSize));
            double fx = (local.X - bounds.Left) / Math.Max(1, bounds.Width), fy = (local.Y - bounds.Top) / Math.Max(1, bounds.Height);
            var (type, hint) = fx < 0.25 ? (DockType.Left, DockHint.GuideLeft)
                : fx > 0.75 ? (DockType.Right, DockHint.GuideRight)
                : fy < 0.25 ? (DockType.Top, DockHint.GuideTop)
                : fy > 0.75 ? (DockType.Bottom, DockHint.GuideBottom)
                : (DockType.Fill, DockHint.Center);
            var hints = new ShowingDockHintsEventArgs(item, target);
            // This stub raises ShowingDockHints once, at the drop, and draws no guides. DevExpress
            // shows the dock hints while the item is being dragged and raises this event as they
            // appear.
            RaiseShowingDockHints(hints);
            if (hints.IsHidden(hint)) return;
            DockController.Dock(item, target, type);
        }

        private static bool IsInside(BaseLayoutItem item, BaseLayoutItem group)
        {
            for (var current = item.Parent; current != null; current = current.Parent)
                if (current == group) return true;
            return false;
        }

        private static BaseLayoutItem FindItem(DependencyObject d)
        {
            // A text element (a Run the mouse is over) is no Visual: VisualTreeHelper throws for it, so it goes up its logical parent.
            while (d != null && d is not BaseLayoutItem) d = (d is Visual ? VisualTreeHelper.GetParent(d) : null) ?? LogicalTreeHelper.GetParent(d);
            return d as BaseLayoutItem;
        }

        /// <summary>Opens the item's context menu after ShowingMenu handlers had their say.</summary>
        internal bool ShowItemMenu(BaseLayoutItem item, UIElement target)
        {
            // The menu starts empty and opens only if ShowingMenu handlers add items to it.
            // DevExpress fills an item's caption menu with its own commands before the handlers
            // run.
            var menu = new ItemContextMenu { Item = item };
            var args = new ShowingMenuEventArgs(menu, item, target);
            RaiseShowingMenu(args);
            if (!args.Show) return false;
            foreach (var action in args.ActionList) action.Apply(menu);
            if (menu.ItemLinks.Count == 0) return false;
            menu.ShowPopup(target ?? this);
            return true;
        }

        internal void BeginUpdate() => _updateDepth++;

        internal void EndUpdate()
        {
            if (_updateDepth > 0 && --_updateDepth == 0) LayoutRoot?.Rebuild();
        }

        internal void RaiseDockItemClosing(ItemCancelEventArgs e) => DockItemClosing?.Invoke(this, e);
        internal void RaiseDockItemClosed(BaseLayoutItem item) => DockItemClosed?.Invoke(this, new DockItemClosedEventArgs(item));
        internal void RaiseDockItemDocking(DockItemDockingEventArgs e) => DockItemDocking?.Invoke(this, e);
        internal void RaiseDockItemEndDocking(DockItemDockingEventArgs e) => DockItemEndDocking?.Invoke(this, e);
        internal void RaiseDockItemDragging(DockItemDraggingEventArgs e) => DockItemDragging?.Invoke(this, e);
        internal void RaiseDockOperationCompleted(BaseLayoutItem item, DockOperation operation)
            => DockOperationCompleted?.Invoke(this, new DockOperationCompletedEventArgs(item, operation));
        internal void RaiseShowingDockHints(ShowingDockHintsEventArgs e) => ShowingDockHints?.Invoke(this, e);
        internal void RaiseShowingMenu(ShowingMenuEventArgs e) => ShowingMenu?.Invoke(this, e);

        private void OnLayoutRootChanged(LayoutGroup oldRoot, LayoutGroup newRoot)
        {
            if (oldRoot != null) oldRoot.OwnerManager = null;
            _host.Child = null;
            if (newRoot != null)
            {
                newRoot.Parent?.Items.Remove(newRoot);
                newRoot.OwnerManager = this;
                _host.Child = newRoot;
            }
        }

        private void OpenWindow(FloatGroup group)
        {
            if (group.Window != null) return;
            var screen = ToScreen(group.FloatLocation);
            var window = new FloatingPaneWindow
            {
                Owner = OwnsFloatWindows && FloatingMode == FloatingMode.Window ? Window.GetWindow(this) : null,
                Left = screen.X,
                Top = screen.Y,
                Width = group.FloatSize.Width,
                Height = group.FloatSize.Height,
                ShowInTaskbar = ShowFloatWindowsInTaskbar,
                Content = group,
            };
            SetDockLayoutManager(window, this);
            window.LocationChanged += (_, _) => group.FloatLocation = FromScreen(new Point(window.Left, window.Top));
            window.SizeChanged += (_, e) => group.FloatSize = e.NewSize;
            window.Closed += (_, _) =>
            {
                // A window CloseWindow took away (the manager unloaded, the group removed) leaves the group as it is.
                if (group.Window != window) return;
                group.Window = null;
                group.IsOpen = false;
                if (FloatGroups.Contains(group)) DockController.Close(group);
            };
            group.Window = window;
            group.IsOpen = true;
            window.Show();
        }

        /// <summary>A FloatLocation (relative to the manager) as a window position on the screen (DIPs), and back; unchanged while the manager is on no screen.</summary>
        internal Point ToScreen(Point point)
            => PresentationSource.FromVisual(this)?.CompositionTarget is { } target ? target.TransformFromDevice.Transform(PointToScreen(point)) : point;

        internal Point FromScreen(Point point)
            => PresentationSource.FromVisual(this)?.CompositionTarget is { } target ? PointFromScreen(target.TransformToDevice.Transform(point)) : point;

        private static void CloseWindow(FloatGroup group)
        {
            var window = group.Window;
            group.Window = null;
            group.IsOpen = false;
            if (window != null)
            {
                window.Content = null;
                window.Close();
            }
        }

        protected override IEnumerator LogicalChildren => new object[] { _host }.GetEnumerator();

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _host;

        protected override Size MeasureOverride(Size constraint)
        {
            _host.Measure(constraint);
            return _host.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            _host.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }
    }

    /// <summary>Holds back relayout of a manager while several changes are made.</summary>
    public static class DockLayoutManagerExtension
    {
        public static void BeginUpdate(DockLayoutManager manager) => manager?.BeginUpdate();

        public static void EndUpdate(DockLayoutManager manager) => manager?.EndUpdate();
    }
}

namespace DevExpress.Xpf.Docking.Base
{
    public enum DockOperation
    {
        Dock,
        Float,
        Close,
        Restore,
        Activate,
        Move,
        Resize,
    }

    public class ItemEventArgs : RoutedEventArgs
    {
        public ItemEventArgs(BaseLayoutItem item) { Item = item; }

        public BaseLayoutItem Item { get; }
    }

    public class ItemCancelEventArgs : ItemEventArgs
    {
        public ItemCancelEventArgs(BaseLayoutItem item) : base(item) { }

        public bool Cancel { get; set; }
    }

    public delegate void DockItemCancelEventHandler(object sender, ItemCancelEventArgs e);

    public class DockItemClosedEventArgs : ItemEventArgs
    {
        public DockItemClosedEventArgs(BaseLayoutItem item) : base(item) { }
    }

    public delegate void DockItemClosedEventHandler(object sender, DockItemClosedEventArgs e);

    public class DockItemDockingEventArgs : ItemCancelEventArgs
    {
        public DockItemDockingEventArgs(BaseLayoutItem item, BaseLayoutItem dockTarget, DockType dockType) : base(item)
        {
            DockTarget = dockTarget;
            DockType = dockType;
        }

        public BaseLayoutItem DockTarget { get; }
        public DockType DockType { get; }
        public bool IsHiding { get; set; }
    }

    public delegate void DockItemDockingEventHandler(object sender, DockItemDockingEventArgs e);

    public class DockItemDraggingEventArgs : ItemCancelEventArgs
    {
        public DockItemDraggingEventArgs(BaseLayoutItem item, Point screenPoint) : base(item) { ScreenPoint = screenPoint; }

        public Point ScreenPoint { get; }
    }

    public delegate void DockItemDraggingEventHandler(object sender, DockItemDraggingEventArgs e);

    public class DockOperationCompletedEventArgs : ItemEventArgs
    {
        public DockOperationCompletedEventArgs(BaseLayoutItem item, DockOperation operation) : base(item) { DockOperation = operation; }

        public DockOperation DockOperation { get; }
    }

    public delegate void DockOperationCompletedEventHandler(object sender, DockOperationCompletedEventArgs e);

    public class ShowingDockHintsEventArgs : RoutedEventArgs
    {
        private readonly HashSet<DockHint> _hidden = new HashSet<DockHint>();

        public ShowingDockHintsEventArgs(BaseLayoutItem draggingSource, BaseLayoutItem draggingTarget)
        {
            DraggingSource = draggingSource;
            DraggingTarget = draggingTarget;
        }

        public BaseLayoutItem DraggingSource { get; }
        public BaseLayoutItem DraggingTarget { get; }
        public bool AllHidden { get; private set; }

        public void Hide(DockHint hint) => _hidden.Add(hint);
        public void Show(DockHint hint) => _hidden.Remove(hint);
        public void HideAll() { AllHidden = true; _hidden.Clear(); }
        internal bool IsHidden(DockHint hint) => AllHidden || _hidden.Contains(hint);
    }

    public delegate void ShowingDockHintsEventHandler(object sender, ShowingDockHintsEventArgs e);

    public enum DockHint
    {
        GuideLeft,
        GuideTop,
        GuideRight,
        GuideBottom,
        Center,
        AutoHideLeft,
        AutoHideTop,
        AutoHideRight,
        AutoHideBottom,
    }

    public class ShowingMenuEventArgs : RoutedEventArgs
    {
        public ShowingMenuEventArgs(DevExpress.Xpf.Bars.PopupMenu menu, BaseLayoutItem item, UIElement targetElement)
        {
            Menu = menu;
            Item = item;
            TargetElement = targetElement;
        }

        public DevExpress.Xpf.Bars.PopupMenu Menu { get; }
        public BaseLayoutItem Item { get; }
        public UIElement TargetElement { get; }

        /// <summary>False keeps the menu closed.</summary>
        public bool Show { get; set; } = true;

        /// <summary>Items to add and changes to make to the menu, applied in order.</summary>
        public List<DevExpress.Xpf.Bars.IControllerAction> ActionList { get; } = new List<DevExpress.Xpf.Bars.IControllerAction>();
    }

    public delegate void ShowingMenuEventHandler(object sender, ShowingMenuEventArgs e);
}

namespace DevExpress.Xpf.Docking.VisualElements
{
    /// <summary>The border and title bar drawn around a floating group.</summary>
    public class FormBorderControl : ContentControl
    {
        public static readonly DependencyProperty BorderStyleProperty = DependencyProperty.Register(
            nameof(BorderStyle), typeof(FloatGroupBorderStyle), typeof(FormBorderControl), new PropertyMetadata(FloatGroupBorderStyle.Form));

        public FloatGroupBorderStyle BorderStyle
        {
            get => (FloatGroupBorderStyle)GetValue(BorderStyleProperty);
            set => SetValue(BorderStyleProperty, value);
        }
    }

    public enum FloatGroupBorderStyle
    {
        Form,
        Empty,
    }

    /// <summary>The tab header of a panel in a tabbed group.</summary>
    public class TabbedPaneItem : ContentControl
    {
    }

    /// <summary>Lays out the items of a split group side by side.</summary>
    public class DockingSplitLayoutPanel : StackPanel
    {
    }

    /// <summary>The strip at a manager's edge that holds the auto-hidden panels' headers.</summary>
    public class AutoHidePane : StackPanel
    {
    }

    /// <summary>The header of one auto-hidden panel.</summary>
    public class AutoHidePaneHeaderItem : ContentControl
    {
        public BaseLayoutItem LayoutItem { get; internal set; }
    }
}

namespace DevExpress.Xpf.Docking.Platform
{
    /// <summary>The window a floating group is shown in.</summary>
    public class FloatingPaneWindow : Window
    {
        public FloatingPaneWindow()
        {
            WindowStyle = WindowStyle.ToolWindow;
        }
    }
}

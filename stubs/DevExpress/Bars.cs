// Stands in for the DevExpress WPF library (DevExpress.Xpf.Bars): the bar manager with its toolbars,
// bar items (buttons, check items, sub menus, edit items), their links, popup menus and the gallery
// controls. Written from the project's calls only; a bar is shown as a WPF ToolBar and a popup menu
// as a WPF ContextMenu.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using DevExpress.Xpf.Editors.Settings;
using Orientation = System.Windows.Controls.Orientation;
using ToolBar = System.Windows.Controls.ToolBar;
using ContextMenu = System.Windows.Controls.ContextMenu;
using ListBox = System.Windows.Controls.ListBox;
using TextBox = System.Windows.Controls.TextBox;
using Image = System.Windows.Controls.Image;
using Button = System.Windows.Controls.Button;
using MenuItem = System.Windows.Controls.MenuItem;
using DockPanel = System.Windows.Controls.DockPanel;
using Dock = System.Windows.Controls.Dock;
using Brush = System.Windows.Media.Brush;
using Control = System.Windows.Controls.Control;

namespace DevExpress.Xpf.Bars
{
    public enum BarContainerType
    {
        None,
        Top,
        Bottom,
        Left,
        Right,
        Floating,
    }

    public enum BarItemDisplayMode
    {
        Default,
        Content,
        ContentAndGlyph,
    }

    /// <summary>Where a bar is docked.</summary>
    public class BarDockInfo
    {
        internal Bar Bar { get; set; }
        private BarContainerType _containerType = BarContainerType.Top;

        /// <summary>The row within the container (bars of a lower row come first).</summary>
        public int Row
        {
            get => _row;
            set { _row = value; Bar?.Manager?.Relayout(); }
        }

        private int _row;

        public BarContainerType ContainerType
        {
            get => _containerType;
            set { _containerType = value; Bar?.Manager?.Relayout(); }
        }
    }

    /// <summary>Something a handler asks a menu to do: add an item, remove one.</summary>
    public interface IControllerAction
    {
        void Apply(PopupMenu menu);
    }

    public enum ElementMergingBehavior
    {
        Undefined,
        None,
        InternalWithInternal,
        InternalWithExternal,
        All,
    }

    /// <summary>Whether an element's bars and menus are merged with those of its host.</summary>
    public static class MergingProperties
    {
        /// <summary>
        /// Unlike DevExpress, where this value decides how an element's bars and menus merge with
        /// its host's, this stub only stores and inherits it and performs no merging.
        /// </summary>
        public static readonly DependencyProperty ElementMergingBehaviorProperty = DependencyProperty.RegisterAttached(
            "ElementMergingBehavior", typeof(ElementMergingBehavior), typeof(MergingProperties),
            new FrameworkPropertyMetadata(ElementMergingBehavior.Undefined, FrameworkPropertyMetadataOptions.Inherits));

        public static ElementMergingBehavior GetElementMergingBehavior(DependencyObject d) => (ElementMergingBehavior)d.GetValue(ElementMergingBehaviorProperty);
        public static void SetElementMergingBehavior(DependencyObject d, ElementMergingBehavior value) => d.SetValue(ElementMergingBehaviorProperty, value);
    }

    public class ItemClickEventArgs : RoutedEventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLinkBase link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; }
        public BarItemLinkBase Link { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>A command of a bar: shown wherever a link to it is placed.</summary>
    public abstract class BarItem : FrameworkContentElement, IControllerAction
    {
        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register(nameof(Background), typeof(Brush), typeof(BarItem), new PropertyMetadata(null, OnShownChanged));
        public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register(nameof(Foreground), typeof(Brush), typeof(BarItem), new PropertyMetadata(null, OnShownChanged));
        public static readonly DependencyProperty ContentTemplateProperty = DependencyProperty.Register(nameof(ContentTemplate), typeof(DataTemplate), typeof(BarItem), new PropertyMetadata(null, OnShownChanged));

        public Brush Background { get => (Brush)GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }
        public Brush Foreground { get => (Brush)GetValue(ForegroundProperty); set => SetValue(ForegroundProperty, value); }
        public DataTemplate ContentTemplate { get => (DataTemplate)GetValue(ContentTemplateProperty); set => SetValue(ContentTemplateProperty, value); }

        /// <summary>As an action: adds a link to the item at its ItemLinkIndex (or at the end).</summary>
        public void Apply(PopupMenu menu)
        {
            int index = BarItemLinkActionBase.GetItemLinkIndex(this);
            var link = CreateLink();
            if (index >= 0 && index <= menu.ItemLinks.Count) menu.ItemLinks.Insert(index, link);
            else menu.ItemLinks.Add(link);
        }

        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(nameof(Content), typeof(object), typeof(BarItem), new PropertyMetadata(null, OnShownChanged));
        public static readonly DependencyProperty GlyphProperty = DependencyProperty.Register(nameof(Glyph), typeof(ImageSource), typeof(BarItem), new PropertyMetadata(null, OnShownChanged));
        public static readonly DependencyProperty LargeGlyphProperty = DependencyProperty.Register(nameof(LargeGlyph), typeof(ImageSource), typeof(BarItem), new PropertyMetadata(null, OnShownChanged));
        public static readonly DependencyProperty HintProperty = DependencyProperty.Register(nameof(Hint), typeof(object), typeof(BarItem), new PropertyMetadata(null, OnShownChanged));
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register(nameof(IsVisible), typeof(bool), typeof(BarItem), new PropertyMetadata(true, OnShownChanged));
        public static readonly DependencyProperty IsEnabledItemProperty = DependencyProperty.Register("IsItemEnabled", typeof(bool), typeof(BarItem), new PropertyMetadata(true, OnShownChanged));
        public static readonly DependencyProperty BarItemDisplayModeProperty = DependencyProperty.Register(nameof(BarItemDisplayMode), typeof(BarItemDisplayMode), typeof(BarItem), new PropertyMetadata(BarItemDisplayMode.Default, OnShownChanged));
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(BarItem));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(BarItem));

        private protected readonly List<BarItemLinkBase> _links = new List<BarItemLinkBase>();

        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public ImageSource Glyph { get => (ImageSource)GetValue(GlyphProperty); set => SetValue(GlyphProperty, value); }
        /// <summary>
        /// LargeGlyph is stored but never drawn here, whereas DevExpress shows it when an item is
        /// displayed with large glyphs.
        /// </summary>
        public ImageSource LargeGlyph { get => (ImageSource)GetValue(LargeGlyphProperty); set => SetValue(LargeGlyphProperty, value); }
        public object Hint { get => GetValue(HintProperty); set => SetValue(HintProperty, value); }
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public new bool IsEnabled { get => (bool)GetValue(IsEnabledItemProperty); set => SetValue(IsEnabledItemProperty, value); }
        public BarItemDisplayMode BarItemDisplayMode { get => (BarItemDisplayMode)GetValue(BarItemDisplayModeProperty); set => SetValue(BarItemDisplayModeProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        public event ItemClickEventHandler ItemClick;

        public BarItemLink CreateLink()
        {
            var link = new BarItemLink(this);
            _links.Add(link);
            return link;
        }

        /// <summary>Runs the item as a click on it through link.</summary>
        public virtual void PerformClick(BarItemLinkBase link = null)
        {
            OnClick();
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, link));
            if (Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);
        }

        protected virtual void OnClick() { }

        internal abstract FrameworkElement CreateElement(BarItemLinkBase link, bool inMenu);

        internal void UpdateLinks()
        {
            foreach (var link in _links) link.Refresh();
        }

        private static void OnShownChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((BarItem)d).UpdateLinks();

        internal object ShownContent()
        {
            if (Glyph == null || BarItemDisplayMode == BarItemDisplayMode.Content) return Content;
            var image = new Image { Source = Glyph, Width = 16, Height = 16 };
            if (Content == null) return image;
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(image);
            panel.Children.Add(new ContentPresenter { Content = Content, Margin = new Thickness(4, 0, 0, 0) });
            return panel;
        }

        internal void Decorate(FrameworkElement element)
        {
            if (element is Control control)
            {
                if (Background != null) control.Background = Background;
                if (Foreground != null) control.Foreground = Foreground;
            }
            element.ToolTip = Hint;
            element.Visibility = IsVisible ? Visibility.Visible : Visibility.Collapsed;
            element.IsEnabled = IsEnabled;
            element.Tag = Tag;
        }
    }

    public class BarButtonItem : BarItem
    {
        internal override FrameworkElement CreateElement(BarItemLinkBase link, bool inMenu)
        {
            FrameworkElement element;
            if (inMenu)
            {
                var menuItem = new MenuItem { Header = Content, HeaderTemplate = ContentTemplate, Icon = Glyph == null ? null : new Image { Source = Glyph, Width = 16, Height = 16 } };
                menuItem.Click += (_, e) => { e.Handled = true; PerformClick(link); };
                element = menuItem;
            }
            else
            {
                var button = new Button { Content = ContentTemplate != null ? Content : ShownContent(), ContentTemplate = ContentTemplate };
                button.Click += (_, _) => PerformClick(link);
                element = button;
            }
            Decorate(element);
            return element;
        }
    }

    public class BarCheckItem : BarItem
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
            nameof(IsChecked), typeof(bool?), typeof(BarCheckItem),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((BarCheckItem)d).OnIsCheckedChanged()));

        public static readonly DependencyProperty GroupIndexProperty = DependencyProperty.Register(
            nameof(GroupIndex), typeof(int), typeof(BarCheckItem), new PropertyMetadata(-1));

        public bool? IsChecked
        {
            get => (bool?)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public int GroupIndex
        {
            get => (int)GetValue(GroupIndexProperty);
            set => SetValue(GroupIndexProperty, value);
        }

        public event ItemClickEventHandler CheckedChanged;

        /// <summary>A click checks an item of a group (GroupIndex set); it toggles any other.</summary>
        protected override void OnClick() => IsChecked = GroupIndex >= 0 || IsChecked != true;

        /// <summary>A checked item of a group unchecks the other items of its group beside its links.</summary>
        private void OnIsCheckedChanged()
        {
            if (IsChecked == true && GroupIndex >= 0)
                foreach (var other in _links.Where(l => l.Owner != null).SelectMany(l => l.Owner).Select(l => l.Item).OfType<BarCheckItem>())
                    if (other != this && other.GroupIndex == GroupIndex) other.IsChecked = false;
            UpdateLinks();
            CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null));
        }

        internal override FrameworkElement CreateElement(BarItemLinkBase link, bool inMenu)
        {
            FrameworkElement element;
            if (inMenu)
            {
                var menuItem = new MenuItem { Header = Content, IsCheckable = false, IsChecked = IsChecked == true };
                menuItem.Click += (_, e) => { e.Handled = true; PerformClick(link); };
                element = menuItem;
            }
            else
            {
                var toggle = new ToggleButton { Content = ShownContent(), IsChecked = IsChecked };
                toggle.Click += (_, _) => PerformClick(link);
                element = toggle;
            }
            Decorate(element);
            return element;
        }
    }

    /// <summary>A sub menu: its links drop down when it is clicked (Popup is raised first, so its handlers can fill them).</summary>
    public class BarSubItem : BarItem
    {
        public BarSubItem()
        {
            ItemLinks = new BarItemLinkCollection();
            ItemLinks.CollectionChanged += (_, _) => UpdateLinks();
        }

        public BarItemLinkCollection ItemLinks { get; }

        public event EventHandler Popup;

        internal override FrameworkElement CreateElement(BarItemLinkBase link, bool inMenu)
        {
            // This stub raises Popup while building the menu that holds the sub item, whereas
            // DevExpress raises it when the sub menu itself is about to open.
            if (inMenu)
            {
                // Raised as the menu holding it is built, before its own entries are: a sub menu left without links never opens.
                Popup?.Invoke(this, EventArgs.Empty);
                var menuItem = new MenuItem { Header = Content };
                foreach (var child in ItemLinks.Where(l => l.Item != null)) menuItem.Items.Add(child.Item.CreateElement(child, true));
                Decorate(menuItem);
                return menuItem;
            }
            var button = new Button { Content = ShownContent() };
            button.Click += (_, _) =>
            {
                Popup?.Invoke(this, EventArgs.Empty);
                var menu = new ContextMenu { PlacementTarget = button, Placement = PlacementMode.Bottom };
                foreach (var child in ItemLinks.Where(l => l.Item != null)) menu.Items.Add(child.Item.CreateElement(child, true));
                menu.IsOpen = true;
                PerformClick(link);
            };
            Decorate(button);
            return button;
        }
    }

    /// <summary>An item that shows an editor (combo box, color picker, text) for EditValue.</summary>
    public class BarEditItem : BarItem
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            nameof(EditValue), typeof(object), typeof(BarEditItem),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((BarEditItem)d).EditValueChanged?.Invoke(d, new RoutedEventArgs())));

        public static readonly DependencyProperty EditSettingsProperty = DependencyProperty.Register(
            nameof(EditSettings), typeof(BaseEditSettings), typeof(BarEditItem), new PropertyMetadata(null));

        public static readonly DependencyProperty EditWidthProperty = DependencyProperty.Register(
            nameof(EditWidth), typeof(double), typeof(BarEditItem), new PropertyMetadata(double.NaN));

        public object EditValue { get => GetValue(EditValueProperty); set => SetValue(EditValueProperty, value); }
        public BaseEditSettings EditSettings { get => (BaseEditSettings)GetValue(EditSettingsProperty); set => SetValue(EditSettingsProperty, value); }
        public double EditWidth { get => (double)GetValue(EditWidthProperty); set => SetValue(EditWidthProperty, value); }

        public event RoutedEventHandler EditValueChanged;

        internal override FrameworkElement CreateElement(BarItemLinkBase link, bool inMenu)
        {
            var editor = EditSettings?.CreateEditor() ?? new TextBox();
            editor.SetBinding(EditSettings?.ValueProperty(editor) ?? TextBox.TextProperty,
                new System.Windows.Data.Binding(nameof(EditValue)) { Source = this, Mode = System.Windows.Data.BindingMode.TwoWay });
            if (!double.IsNaN(EditWidth)) editor.Width = EditWidth;
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            if (Content != null) panel.Children.Add(new ContentPresenter { Content = Content, VerticalAlignment = VerticalAlignment.Center });
            panel.Children.Add(editor);
            Decorate(panel);
            return panel;
        }
    }

    /// <summary>A place where an item is shown (in a bar, a sub menu or a popup menu).</summary>
    public abstract class BarItemLinkBase : FrameworkContentElement
    {
        public BarItem Item { get; protected set; }

        private bool _isVisible = true;

        /// <summary>Hides this link only (other links to the item stay).</summary>
        public bool IsVisible
        {
            get => _isVisible;
            set { _isVisible = value; if (Element != null) Element.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        internal FrameworkElement Element { get; set; }
        internal Action Changed { get; set; }
        internal BarItemLinkCollection Owner { get; set; }

        internal void Refresh() => Changed?.Invoke();
    }

    public class BarItemLink : BarItemLinkBase
    {
        public BarItemLink(BarItem item) { Item = item; }
    }

    public class BarItemLinkCollection : ObservableCollection<BarItemLinkBase>
    {
        protected override void InsertItem(int index, BarItemLinkBase item)
        {
            item.Owner = this;
            base.InsertItem(index, item);
        }
    }

    /// <summary>A toolbar: its links in a row.</summary>
    public class Bar : FrameworkContentElement
    {
        public Bar()
        {
            DockInfo = new BarDockInfo { Bar = this };
            ItemLinks = new BarItemLinkCollection();
            ItemLinks.CollectionChanged += (_, _) => Manager?.Relayout();
        }

        /// <summary>
        /// Caption is never shown by this stub, whereas DevExpress shows it, for example as the
        /// title of a floating bar.
        /// </summary>
        public string Caption { get; set; }
        public BarDockInfo DockInfo { get; }
        public BarItemLinkCollection ItemLinks { get; }
        /// <summary>
        /// These customization and layout options are stored but ignored here, whereas DevExpress
        /// uses them for bar customization, hiding and row layout.
        /// </summary>
        public DevExpress.Utils.DefaultBoolean UseWholeRow { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
        public DevExpress.Utils.DefaultBoolean AllowQuickCustomization { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
        public DevExpress.Utils.DefaultBoolean AllowHide { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
        public bool AllowCustomizationMenu { get; set; } = true;
        public bool AllowRemove { get; set; } = true;

        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register(
            nameof(Visible), typeof(bool), typeof(Bar), new PropertyMetadata(true, (d, e) => ((Bar)d).Manager?.Relayout()));

        public bool Visible { get => (bool)GetValue(VisibleProperty); set => SetValue(VisibleProperty, value); }

        internal BarManager Manager { get; set; }

        internal ToolBar CreateToolBar()
        {
            var toolBar = new ToolBar { Visibility = Visible ? Visibility.Visible : Visibility.Collapsed };
            foreach (var link in ItemLinks.OfType<BarItemLink>())
            {
                var element = link.Item.CreateElement(link, false);
                if (!link.IsVisible) element.Visibility = Visibility.Collapsed;
                link.Element = element;
                link.Changed = () => Manager?.Relayout();
                toolBar.Items.Add(element);
            }
            return toolBar;
        }
    }

    /// <summary>Shows its bars docked around its content.</summary>
    [ContentProperty(nameof(Child))]
    public class BarManager : ContentControl
    {
        public static readonly DependencyProperty BarManagerProperty = DependencyProperty.RegisterAttached(
            "BarManager", typeof(BarManager), typeof(BarManager), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        private readonly DockPanel _layout = new DockPanel { LastChildFill = true };
        private readonly ContentPresenter _child = new ContentPresenter();
        private bool _relayoutQueued;

        public BarManager()
        {
            Bars = new ObservableCollection<Bar>();
            Items = new ObservableCollection<BarItem>();
            Bars.CollectionChanged += (_, e) =>
            {
                if (e.NewItems != null) foreach (Bar bar in e.NewItems) bar.Manager = this;
                Relayout();
            };
            base.Content = _layout;
            SetBarManager(this, this);
            Relayout();
        }

        public ObservableCollection<Bar> Bars { get; }
        public ObservableCollection<BarItem> Items { get; }

        /// <summary>What the bars are docked around.</summary>
        public object Child
        {
            get => _child.Content;
            set => _child.Content = value;
        }

        public static BarManager GetBarManager(DependencyObject element) => (BarManager)element.GetValue(BarManagerProperty);

        public static void SetBarManager(DependencyObject element, BarManager value) => element.SetValue(BarManagerProperty, value);

        internal void Relayout()
        {
            if (_relayoutQueued) return;
            _relayoutQueued = true;
            Dispatcher.BeginInvoke(new Action(() =>
            {
                _relayoutQueued = false;
                _layout.Children.Clear();
                foreach (var bar in Bars.OrderBy(b => b.DockInfo.Row))
                {
                    var toolBar = bar.CreateToolBar();
                    // Floating and None bars are docked at the top here, whereas DevExpress shows
                    // a floating bar in its own floating window.
                    DockPanel.SetDock(toolBar, bar.DockInfo.ContainerType switch
                    {
                        BarContainerType.Bottom => Dock.Bottom,
                        BarContainerType.Left => Dock.Left,
                        BarContainerType.Right => Dock.Right,
                        _ => Dock.Top,
                    });
                    _layout.Children.Add(toolBar);
                }
                _layout.Children.Add(_child);
            }));
        }
    }

    /// <summary>A base of the popups that show bar items.</summary>
    public abstract class BarPopupBase : ContextMenu
    {
    }

    /// <summary>A context menu made of bar item links.</summary>
    public class PopupMenu : BarPopupBase
    {
        public PopupMenu()
        {
            ItemLinks = new BarItemLinkCollection();
            Opened += (_, _) =>
            {
                var opening = new System.ComponentModel.CancelEventArgs();
                Opening?.Invoke(this, opening);
                if (opening.Cancel)
                {
                    IsOpen = false;
                    return;
                }
                Fill();
            };
        }

        public BarItemLinkCollection ItemLinks { get; }

        /// <summary>Raised as the menu opens; Cancel closes it again.</summary>
        public event System.ComponentModel.CancelEventHandler Opening;

        public void ShowPopup(UIElement placementTarget)
        {
            PlacementTarget = placementTarget;
            if (Placement != PlacementMode.Mouse) Placement = PlacementMode.MousePoint;
            IsOpen = true;
        }

        public void ClosePopup() => IsOpen = false;

        private void Fill()
        {
            Items.Clear();
            foreach (var link in ItemLinks.OfType<BarItemLink>().Where(l => l.IsVisible))
                Items.Add(link.Item.CreateElement(link, true));
        }
    }

    /// <summary>One entry of a gallery.</summary>
    public class GalleryItem : FrameworkContentElement
    {
        public object Caption { get; set; }
        public object Description { get; set; }
        public ImageSource Glyph { get; set; }
    }

    /// <summary>Shows its gallery items in a wrapping, scrollable list.</summary>
    public class GalleryControl : ListBox
    {
        public GalleryControl()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)));
        }

        protected override DependencyObject GetContainerForItemOverride() => new GalleryItemControl();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is GalleryItemControl;

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            ((GalleryItemControl)element).Item = item as GalleryItem;
        }
    }

    /// <summary>The element that shows one gallery item.</summary>
    public class GalleryItemControl : ListBoxItem
    {
        public GalleryItem Item { get; internal set; }
    }
}

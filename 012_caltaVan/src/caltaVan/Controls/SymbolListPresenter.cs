/*
 * Displays a symbol collection in compact form by deriving HasAny, FirstSymbol, MoreCount and
 * HasMore from Symbols. These are recomputed when Symbols is replaced and, if the collection
 * raises CollectionChanged, after each change to it. When there are more symbols than the first,
 * hovering PART_MoreBorder asks the SymbolListPresenterMorePopup that TryGetFor finds to show the
 * list anchored at PART_MoreText, and leaving the border notifies that popup. Command changes and
 * collection replacement are forwarded to the popup, and it is hidden if this presenter owns it
 * when the list becomes empty or the control unloads.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using caltaVan.Core.SymbolHoverPopup;

namespace caltaVan.Controls {

    [TemplatePart(Name = PartMoreBorder, Type = typeof(Border))]
    [TemplatePart(Name = PartMoreText, Type = typeof(FrameworkElement))]
    public class SymbolListPresenter : Control {
        public const string PartMoreBorder = "PART_MoreBorder";
        public const string PartMoreText = "PART_MoreText";

        /// <summary>
        /// Holds the collection currently subscribed to, so that its handler can be removed when
        /// Symbols is replaced.
        /// </summary>
        private INotifyCollectionChanged? _notifyCollection;

        private Border? _moreBorder;
        private FrameworkElement? _moreText;

        public static readonly DependencyProperty SymbolsProperty = DependencyProperty.Register(
        nameof(Symbols), typeof(ICollection<string>), typeof(SymbolListPresenter),
        new PropertyMetadata(null,
        (d, e) => ((SymbolListPresenter)d).OnSymbolsChanged(e.OldValue, e.NewValue)));

        public static readonly DependencyProperty SelectSymbolCommandProperty =
        DependencyProperty.Register(
        nameof(SelectSymbolCommand),
        typeof(ICommand),
        typeof(SymbolListPresenter),
        new PropertyMetadata(null, (d, _) => ((SymbolListPresenter)d).OnSelectSymbolCommandChanged()));

        public static readonly DependencyProperty FocusSymbolCommandProperty =
        DependencyProperty.Register(
        nameof(FocusSymbolCommand),
        typeof(ICommand),
        typeof(SymbolListPresenter),
        new PropertyMetadata(null, (d, _) => ((SymbolListPresenter)d).OnFocusSymbolCommandChanged()));

        /// <summary>
        /// Read-only keys: only this class can set these values, while templates read them through
        /// the public properties.
        /// </summary>
        private static readonly DependencyPropertyKey HasFocusSymbolCommandPropertyKey =
        DependencyProperty.RegisterReadOnly(nameof(HasFocusSymbolCommand), typeof(bool), typeof(SymbolListPresenter),
        new PropertyMetadata(false));

        public static readonly DependencyProperty HasFocusSymbolCommandProperty =
        HasFocusSymbolCommandPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey HasAnyPropertyKey =
        DependencyProperty.RegisterReadOnly(nameof(HasAny), typeof(bool), typeof(SymbolListPresenter),
        new PropertyMetadata(false));

        public static readonly DependencyProperty HasAnyProperty = HasAnyPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey HasMorePropertyKey =
        DependencyProperty.RegisterReadOnly(nameof(HasMore), typeof(bool), typeof(SymbolListPresenter),
        new PropertyMetadata(false));

        public static readonly DependencyProperty HasMoreProperty = HasMorePropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey FirstSymbolPropertyKey =
        DependencyProperty.RegisterReadOnly(nameof(FirstSymbol), typeof(string), typeof(SymbolListPresenter),
        new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty FirstSymbolProperty =
        FirstSymbolPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey MoreCountPropertyKey =
        DependencyProperty.RegisterReadOnly(nameof(MoreCount), typeof(int), typeof(SymbolListPresenter),
        new PropertyMetadata(0));

        public static readonly DependencyProperty MoreCountProperty = MoreCountPropertyKey.DependencyProperty;

        /// <summary>
        /// Defaults to Unknown; this class stores the value but does not read it.
        /// </summary>
        public static readonly DependencyProperty SymbolHoverSourceWindowProperty =
        DependencyProperty.Register(nameof(SymbolHoverSourceWindow), typeof(SymbolHoverSourceWindow),
        typeof(SymbolListPresenter), new PropertyMetadata(SymbolHoverSourceWindow.Unknown));

        static SymbolListPresenter() {
        var dependencyPropertyType = typeof(SymbolListPresenter);
        DefaultStyleKeyProperty.OverrideMetadata(dependencyPropertyType,
            new FrameworkPropertyMetadata(dependencyPropertyType));
        }

        public ICollection<string>? Symbols {
            get => (ICollection<string>?)GetValue(SymbolsProperty);
            set => SetValue(SymbolsProperty, value);
        }

        public ICommand? SelectSymbolCommand {
            get => (ICommand?)GetValue(SelectSymbolCommandProperty);
            set => SetValue(SelectSymbolCommandProperty, value);
        }

        public ICommand? FocusSymbolCommand {
            get => (ICommand?)GetValue(FocusSymbolCommandProperty);
            set => SetValue(FocusSymbolCommandProperty, value);
        }

        public bool HasFocusSymbolCommand {
            get => (bool)GetValue(HasFocusSymbolCommandProperty);

            private set => SetValue(HasFocusSymbolCommandPropertyKey, value);
        }

        public bool HasAny {
            get => (bool)GetValue(HasAnyProperty);

            private set => SetValue(HasAnyPropertyKey, value);
        }

        public bool HasMore {
            get => (bool)GetValue(HasMoreProperty);

            private set => SetValue(HasMorePropertyKey, value);
        }

        public string FirstSymbol {
            get => (string)GetValue(FirstSymbolProperty);

            private set => SetValue(FirstSymbolPropertyKey, value);
        }

        public int MoreCount {
            get => (int)GetValue(MoreCountProperty);

            private set => SetValue(MoreCountPropertyKey, value);
        }

        public SymbolHoverSourceWindow SymbolHoverSourceWindow {
            get => (SymbolHoverSourceWindow)GetValue(SymbolHoverSourceWindowProperty);
            set => SetValue(SymbolHoverSourceWindowProperty, value);
        }

        public SymbolListPresenter() {
            // Unloaded detaches the mouse handlers and gives up the popup, and Loaded attaches the
            // handlers again when the control comes back into the tree.
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        public override void OnApplyTemplate() {
            // Handlers must be removed from the old border before the field is overwritten,
            // because after that the old reference is lost.
            DetachMoreBorderHandlers();
            base.OnApplyTemplate();
            _moreBorder = GetTemplateChild(PartMoreBorder) as Border;
            _moreText = GetTemplateChild(PartMoreText) as FrameworkElement;
            AttachMoreBorderHandlers();
        }

        private void OnLoaded(object sender, RoutedEventArgs e) {
            AttachMoreBorderHandlers();
        }

        protected void OnUnloaded(object sender, RoutedEventArgs e) {
            // Hides the popup only if this presenter owns it, so a popup shown for another
            // presenter stays open.
            GetSharedPopup()?.HideIfOwnedBy(this);
            DetachMoreBorderHandlers();
        }

        private void OnSymbolsChanged(object? oldValue, object? newValue) {
            // Unsubscribing stops a replaced collection from triggering Recompute and from holding
            // a reference to this control through its event.
            if (_notifyCollection != null) {
                _notifyCollection.CollectionChanged -= NotifyCollectionOnCollectionChanged;
            }

            // A collection without INotifyCollectionChanged, such as a plain List, is recomputed
            // only when the Symbols property itself is replaced.
            _notifyCollection = newValue as INotifyCollectionChanged;
            if (_notifyCollection != null) {
                _notifyCollection.CollectionChanged += NotifyCollectionOnCollectionChanged;
            }

            Recompute();
            // The shared popup also receives the new list, so an open popup this control owns shows
            // the replaced collection. Later in-place changes run only Recompute and do not
            // refresh it.
            GetSharedPopup()?.RefreshSymbols(this, Symbols);
        }

        private void OnSelectSymbolCommandChanged() {
            GetSharedPopup()?.RefreshOwner(this);
        }

        private void OnFocusSymbolCommandChanged() {
            // Mirrors whether a focus command is set, so that bindings can react to it.
            HasFocusSymbolCommand = FocusSymbolCommand != null;
            GetSharedPopup()?.RefreshOwner(this);
        }

        private void NotifyCollectionOnCollectionChanged(object? sender,
            NotifyCollectionChangedEventArgs e) {
            Recompute();
        }

        private void Recompute() {
            var src = Symbols;
            // A null or empty list resets all four derived values to their defaults and hides the
            // popup if this presenter owns it.
            if (src == null || src.Count == 0) {
                HasAny = false;
                HasMore = false;
                FirstSymbol = string.Empty;
                MoreCount = 0;
                GetSharedPopup()?.HideIfOwnedBy(this);

                return;
            }

            HasAny = true;

            // An IList<string> is read through its indexer; any other collection uses its first
            // enumerated item.
            var first = src is IList<string> list ? list.Count > 0 ? list[0] : null : src.FirstOrDefault();
            FirstSymbol = first ?? string.Empty;
            // For example, with 3 symbols FirstSymbol is the first one, MoreCount is 2 and HasMore
            // is true; with 1 symbol MoreCount is 0 and HasMore is false.
            MoreCount = Math.Max(0, src.Count - 1);
            HasMore = MoreCount > 0;
        }

        private void AttachMoreBorderHandlers() {
            if (_moreBorder == null) {
                return;
            }

            _moreBorder.MouseEnter += MoreBorderOnMouseEnter;
            _moreBorder.MouseLeave += MoreBorderOnMouseLeave;
        }

        private void DetachMoreBorderHandlers() {
            if (_moreBorder == null) {
                return;
            }

            _moreBorder.MouseEnter -= MoreBorderOnMouseEnter;
            _moreBorder.MouseLeave -= MoreBorderOnMouseLeave;
        }

        private void MoreBorderOnMouseEnter(object sender, MouseEventArgs e) {
            // With a single symbol, or with no anchor element in the template, there is nothing to
            // show.
            if (HasMore == false || _moreText == null) {
                return;
            }

            // Passes this presenter as the owner and _moreText as the anchor. If TryGetFor finds
            // no popup, hovering does nothing.
            SymbolListPresenterMorePopup.TryGetFor(this)
            ?.OnAnchorMouseEnter(this, _moreText, Symbols);
        }

        private void MoreBorderOnMouseLeave(object sender, MouseEventArgs e) {
            // Unlike mouse enter, this does not check HasMore and notifies the popup
            // unconditionally.
            GetSharedPopup()?.OnAnchorMouseLeave();
        }

        private SymbolListPresenterMorePopup? GetSharedPopup() {
            return SymbolListPresenterMorePopup.TryGetFor(this);
        }
    }
}

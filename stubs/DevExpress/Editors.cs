// Stands in for the DevExpress WPF library (DevExpress.Xpf.Editors and .Settings): the color picker
// and text editor the views show, and the edit settings grid columns and bar items create their
// editors from. Written from the project's calls only; editors are plain WPF controls.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using Control = System.Windows.Controls.Control;
using Size = System.Windows.Size;
using Color = System.Windows.Media.Color;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using TextBox = System.Windows.Controls.TextBox;
using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using CheckBox = System.Windows.Controls.CheckBox;
using Brushes = System.Windows.Media.Brushes;
using Colors = System.Windows.Media.Colors;
using Rect = System.Windows.Rect;
using Border = System.Windows.Controls.Border;
using ToolTip = System.Windows.Controls.ToolTip;

namespace DevExpress.Xpf.Editors
{
    public enum MaskType
    {
        None,
        Simple,
        Regular,
        RegEx,
        Numeric,
        DateTime,
    }

    /// <summary>A text editor.</summary>
    public class TextEdit : TextBox
    {
        /// <summary>
        /// EditValue only pushes into Text here, so typing changes Text but leaves EditValue
        /// unchanged. In the DevExpress TextEdit, what the user types flows back into EditValue.
        /// </summary>
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            nameof(EditValue), typeof(object), typeof(TextEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((TextEdit)d).Text = e.NewValue?.ToString() ?? string.Empty));

        public object EditValue
        {
            get => GetValue(EditValueProperty);
            set => SetValue(EditValueProperty, value);
        }
    }

    /// <summary>A color swatch whose popup offers a palette of colors to pick from.</summary>
    public class PopupColorEdit : Control
    {
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(
            nameof(Color), typeof(Color), typeof(PopupColorEdit),
            new FrameworkPropertyMetadata(Colors.Transparent, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((PopupColorEdit)d).OnColorChanged((Color)e.NewValue)));

        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            nameof(EditValue), typeof(object), typeof(PopupColorEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => { if (e.NewValue is Color c) ((PopupColorEdit)d).Color = c; }));

        /// <summary>
        /// The popup offers only this fixed set of fully opaque named WPF colors, with no way to
        /// choose any other color, unlike the DevExpress popup.
        /// </summary>
        private static readonly Color[] Palette = typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static)
            .Select(p => (Color)p.GetValue(null)).Where(c => c.A == 255).Distinct().ToArray();

        private readonly Border _swatch = new Border { Width = 24, Height = 16, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1) };
        private readonly Popup _popup = new Popup { StaysOpen = false };

        public PopupColorEdit()
        {
            var palette = new WrapPanel { Width = 16 * 12, Background = Brushes.White };
            foreach (var color in Palette)
            {
                var button = new Button { Width = 16, Height = 16, Background = new SolidColorBrush(color), ToolTip = color.ToString() };
                button.Click += (_, _) => { Color = color; ClosePopup(); };
                palette.Children.Add(button);
            }
            _popup.Child = new Border { BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1), Child = palette };
            _popup.PlacementTarget = this;
            _popup.Opened += (_, _) => PopupOpened?.Invoke(this, EventArgs.Empty);
            _popup.Closed += (_, _) => PopupClosed?.Invoke(this, EventArgs.Empty);
            _swatch.MouseLeftButtonUp += (_, _) => ShowPopup();
            AddVisualChild(_swatch);
            AddLogicalChild(_popup);
            OnColorChanged(Color);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public object EditValue
        {
            get => GetValue(EditValueProperty);
            set => SetValue(EditValueProperty, value);
        }

        public bool IsPopupOpen => _popup.IsOpen;

        public event EventHandler PopupOpened;
        public event EventHandler PopupClosed;
        public event RoutedEventHandler ColorChanged;

        public void ShowPopup() => _popup.IsOpen = true;

        public void ClosePopup() => _popup.IsOpen = false;

        private void OnColorChanged(Color color)
        {
            _swatch.Background = new SolidColorBrush(color);
            EditValue = color;
            ColorChanged?.Invoke(this, new RoutedEventArgs());
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _swatch;

        protected override Size MeasureOverride(Size constraint)
        {
            _swatch.Measure(constraint);
            return _swatch.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            _swatch.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }
    }
}

namespace DevExpress.Xpf.Editors.Settings
{
    using DevExpress.Xpf.Editors;

    public enum EditSettingsHorizontalAlignment
    {
        Default,
        Left,
        Center,
        Right,
        Stretch,
    }

    /// <summary>How a column or bar item edits its value: which editor it creates and how it shows the value.</summary>
    public abstract class BaseEditSettings : FrameworkContentElement
    {
        /// <summary>A change redraws the grid of the column that holds these settings (its logical parent).</summary>
        public static readonly DependencyProperty DisplayFormatProperty = DependencyProperty.Register(nameof(DisplayFormat), typeof(string), typeof(BaseEditSettings),
            new PropertyMetadata(null, (d, e) => (((BaseEditSettings)d).Parent as DevExpress.Xpf.Grid.ColumnBase)?.Owner?.View?.RefreshColumns()));
        public string DisplayFormat { get => (string)GetValue(DisplayFormatProperty); set => SetValue(DisplayFormatProperty, value); }
        public EditSettingsHorizontalAlignment HorizontalContentAlignment { get; set; }

        internal abstract FrameworkElement CreateEditor();

        internal virtual DependencyProperty ValueProperty(FrameworkElement editor) => TextBox.TextProperty;

        protected HorizontalAlignment Alignment => HorizontalContentAlignment switch
        {
            EditSettingsHorizontalAlignment.Left => HorizontalAlignment.Left,
            EditSettingsHorizontalAlignment.Center => HorizontalAlignment.Center,
            EditSettingsHorizontalAlignment.Right => HorizontalAlignment.Right,
            _ => HorizontalAlignment.Stretch,
        };
    }

    public class TextEditSettings : BaseEditSettings
    {
        public MaskType MaskType { get; set; }
        public string Mask { get; set; }
        public bool MaskUseAsDisplayFormat { get; set; }
        public bool AllowNullInput { get; set; } = true;
        public bool ShowTooltipForTrimmedText { get; set; } = true;
        public TextWrapping TextWrapping { get; set; }

        /// <summary>
        /// The editor ignores Mask, MaskType, MaskUseAsDisplayFormat, AllowNullInput,
        /// ShowTooltipForTrimmedText and DisplayFormat, which the DevExpress editor applies to
        /// input and to the shown text.
        /// </summary>
        internal override FrameworkElement CreateEditor() => new TextEdit { HorizontalContentAlignment = Alignment, TextWrapping = TextWrapping };
    }

    public class ComboBoxEditSettings : BaseEditSettings
    {
        public IEnumerable ItemsSource { get; set; }
        public string ValueMember { get; set; }
        public string DisplayMember { get; set; }
        public bool IsTextEditable { get; set; } = true;
        public bool ApplyItemTemplateToSelectedItem { get; set; }
        public DataTemplate ItemTemplate { get; set; }

        /// <summary>
        /// ApplyItemTemplateToSelectedItem is read by nothing here, whereas in DevExpress it makes
        /// the edit box show the selected item through ItemTemplate.
        /// </summary>
        internal override FrameworkElement CreateEditor() => new ComboBox
        {
            ItemsSource = ItemsSource,
            SelectedValuePath = ValueMember,
            DisplayMemberPath = ItemTemplate == null ? DisplayMember : null,
            ItemTemplate = ItemTemplate,
            IsEditable = IsTextEditable,
            HorizontalContentAlignment = Alignment,
        };

        internal override DependencyProperty ValueProperty(FrameworkElement editor)
            => string.IsNullOrEmpty(ValueMember) ? Selector.SelectedItemProperty : Selector.SelectedValueProperty;
    }

    public class CheckEditSettings : BaseEditSettings
    {
        public bool IsThreeState { get; set; }

        internal override FrameworkElement CreateEditor() => new CheckBox { IsThreeState = IsThreeState, HorizontalAlignment = Alignment };

        internal override DependencyProperty ValueProperty(FrameworkElement editor) => ToggleButton.IsCheckedProperty;
    }

    public class PopupColorEditSettings : BaseEditSettings
    {
        internal override FrameworkElement CreateEditor() => new PopupColorEdit();

        internal override DependencyProperty ValueProperty(FrameworkElement editor) => PopupColorEdit.EditValueProperty;
    }
}

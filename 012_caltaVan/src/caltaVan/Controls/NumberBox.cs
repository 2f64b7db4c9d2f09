/*
 * Numeric entry control built around a templated TextBox. OnApplyTemplate finds the TextBox named
 * PART_TextBox, binds its Text two-way to Value through a NumberBoxValueConverter that updates on
 * every keystroke, and attaches the focus, mouse and key handlers. The preview key handler blocks
 * letters and most symbol keys, and once a decimal separator is present it turns that key into a
 * jump between the integer and fractional parts. The base class carries the spin commands and the
 * modifier-key step multipliers, and IntNumberBox and DecimalNumberBox set the number type.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using caltaVan.Core.Utils;

namespace caltaVan.Controls;

using Binding = System.Windows.Data.Binding;

/// <summary>
/// Without a TextBox of this name in the template, OnApplyTemplate binds nothing and no key or
/// focus handling takes place.
/// </summary>
[TemplatePart(Name = PartTextBox, Type = typeof(TextBox))]
public abstract class NumberBoxBase : Control
{
    public const string PartTextBox = "PART_TextBox";
    /// <summary>
    /// Routed commands a template can bind to spin buttons; CalculateRepeats picks one of the
    /// multipliers below from the modifier key held.
    /// </summary>
    public static readonly RoutedUICommand SpinUpCommand = new("Spin Up", "SpinUpCommand", typeof(NumberBoxBase));
    public static readonly RoutedUICommand SpinDownCommand = new("Spin Down", "SpinDownCommand", typeof(NumberBoxBase));

    /// <summary>
    /// Each multiplier defaults to 1, so a modifier changes nothing until it is set;
    /// CalculateRepeats also treats 0 as 1.
    /// </summary>
    public static readonly DependencyProperty StepMultiplierViaShiftProperty =
        DependencyProperty.Register(nameof(StepMultiplierViaShift), typeof(uint), typeof(NumberBoxBase),
            new PropertyMetadata(1U));
    public uint StepMultiplierViaShift
    {
        get => (uint)GetValue(StepMultiplierViaShiftProperty);
        set => SetValue(StepMultiplierViaShiftProperty, value);
    }
    public static readonly DependencyProperty StepMultiplierViaControlProperty =
        DependencyProperty.Register(nameof(StepMultiplierViaControl), typeof(uint), typeof(NumberBoxBase),
            new PropertyMetadata(1U));
    public uint StepMultiplierViaControl
    {
        get => (uint)GetValue(StepMultiplierViaControlProperty);
        set => SetValue(StepMultiplierViaControlProperty, value);
    }
    public static readonly DependencyProperty StepMultiplierViaAltProperty =
        DependencyProperty.Register(nameof(StepMultiplierViaAlt), typeof(uint), typeof(NumberBoxBase),
            new PropertyMetadata(1U));
    public uint StepMultiplierViaAlt
    {
        get => (uint)GetValue(StepMultiplierViaAltProperty);
        set => SetValue(StepMultiplierViaAltProperty, value);
    }

    /// <summary>
    /// Content for the template to place before the spin buttons.
    /// </summary>
    public static readonly DependencyProperty ContentBeforeButtonsProperty =
        DependencyProperty.Register(nameof(ContentBeforeButtons), typeof(object), typeof(NumberBoxBase),
            new PropertyMetadata(null));
    public object? ContentBeforeButtons 
    {
        get => GetValue(ContentBeforeButtonsProperty);
        set => SetValue(ContentBeforeButtonsProperty, value);
    }
}

public partial class NumberBox<T> : NumberBoxBase where T : INumber<T>, IMinMaxValue<T>, IMultiplyOperators<T, T, T>
{
    /// <summary>
    /// The current template TextBox; it is replaced on each OnApplyTemplate after the old one's
    /// binding and handlers are removed.
    /// </summary>
    private TextBox? _textBox;
    private readonly Binding? _textBoxBinding;
    /// <summary>
    /// Whether T is a floating-point type; when false the decimal separator key is swallowed.
    /// </summary>
    private readonly bool _supportsDecimals;
    /// <summary>
    /// Registered once per closed generic type, so NumberBox&lt;int&gt; and
    /// NumberBox&lt;decimal&gt; each own a separate Value property; the callback raises
    /// ValueChanged for every change, whether from the binding, from code or from typing.
    /// </summary>
    public static readonly DependencyProperty ValueProperty = 
        DependencyProperty.Register(nameof(Value), typeof(T), typeof(NumberBox<T>), 
            new PropertyMetadata(default(T), OnValuePropertyChangedCallback));
    public event EventHandler<EventArgs>? ValueChanged;

    private static void OnValuePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((NumberBox<T>)d).OnValueChanged();
    }
    public T Value { 
        get => (T)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    /// <summary>
    /// The MinValue and MaxValue defaults span the full range of T, for example int.MinValue to
    /// int.MaxValue.
    /// </summary>
    public static readonly DependencyProperty MaxValueProperty =
        DependencyProperty.Register(nameof(MaxValue), typeof(T), typeof(NumberBox<T>),
            new PropertyMetadata(T.MaxValue));
    public T MaxValue
    {
        get => (T)GetValue(MaxValueProperty);
        set => SetValue(MaxValueProperty, value);
    }
    public static readonly DependencyProperty MinValueProperty =
        DependencyProperty.Register(nameof(MinValue), typeof(T), typeof(NumberBox<T>),
            new PropertyMetadata(T.MinValue));
    public T MinValue
    {
        get => (T)GetValue(MinValueProperty);
        set => SetValue(MinValueProperty, value);
    }
    public static readonly DependencyProperty StepProperty =
        DependencyProperty.Register(nameof(Step), typeof(T), typeof(NumberBox<T>), 
            new PropertyMetadata(T.One));
    public T Step
    {
        get => (T)GetValue(StepProperty);
        set => SetValue(StepProperty, value);
    }
    /// <summary>
    /// Changes are pushed into the existing converter, so its fallback stays in step without
    /// rebuilding the binding.
    /// </summary>
    public static readonly DependencyProperty FallBackValueProperty =
        DependencyProperty.Register(nameof(FallBackValue), typeof(T), typeof(NumberBox<T>),
            new PropertyMetadata(T.Zero, OnFallBackValueChanged));
    public T FallBackValue
    {
        get => (T)GetValue(FallBackValueProperty);
        set => SetValue(FallBackValueProperty, value);
    }

    private static void OnFallBackValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (((NumberBox<T>)d)._textBoxBinding?.Converter is NumberBoxValueConverter<T> converter)
        { 
            converter.FallBack = (T)e.NewValue;
        }
    }

    /// <summary>
    /// UpdateSourceTrigger.PropertyChanged sends each edit through the converter to Value as it is
    /// typed, not on focus loss; subclasses extend the binding, as DecimalNumberBox adds a format.
    /// </summary>
    protected virtual Binding CreateTextBoxBinding()
    {
        return new Binding(nameof(Value))
        {
            Source = this,
            Mode = BindingMode.TwoWay,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            Converter = new NumberBoxValueConverter<T>()
            {
                FallBack = FallBackValue
            }
        };
    }

    /// <summary>
    /// Looks for IFloatingPoint&lt;&gt; among T's interfaces through reflection: decimal implements
    /// IFloatingPoint&lt;decimal&gt; and yields true, while int yields false.
    /// </summary>
    private static bool CheckIfSupportsDecimals()
    {
        var checked_type = typeof(IFloatingPoint<>);
        foreach (Type interface_type in typeof(T).GetInterfaces())
        {
            if (interface_type.IsGenericType && interface_type.GetGenericTypeDefinition() == checked_type)
            {
                return true;
            }
        }
        return false;
    }

    public override void OnApplyTemplate()
    {
        // A template can be applied more than once, so the previous TextBox loses its binding and
        // handlers before the new one is looked up.
        if (_textBox != null)
        {
            BindingOperations.ClearBinding(_textBox, TextBox.TextProperty);
            _textBox.GotFocus -= TextBoxOnGotFocus;
            _textBox.LostFocus -= TextBoxOnLostFocus;
            _textBox.RemoveHandler(PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(TextBoxMouseButtonEventHandler));
            _textBox.RemoveHandler(PreviewKeyDownEvent, new KeyEventHandler(OnTextBoxPreviewKeyDown));
        }

        base.OnApplyTemplate();
        _textBox = Template.FindName(PartTextBox, this) as TextBox;

        if (_textBox != null)
        {
            BindingOperations.SetBinding(_textBox, TextBox.TextProperty, _textBoxBinding);
            _textBox.GotFocus += TextBoxOnGotFocus;
            _textBox.LostFocus += TextBoxOnLostFocus;
            _textBox.AddHandler(PreviewKeyDownEvent, new KeyEventHandler(OnTextBoxPreviewKeyDown));
            _textBox.AddHandler(KeyDownEvent, new KeyEventHandler(OnTextBoxKeyDown), true);
            _textBox.AddHandler(PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(TextBoxMouseButtonEventHandler));
        }
    }

    private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
    {
    }

    private void TextBoxOnGotFocus(object sender, RoutedEventArgs e)
    {
        // Defer selection until WPF finishes its focus-driven hit-test / caret placement.
        // Selecting synchronously here gets clobbered; doing it on the next tick (and bailing
        // out if the user already clicked somewhere else) reliably selects the whole text on
        // Tab-in and on any mouse click that focuses the box.
        Dispatcher.BeginInvoke(() =>
        {
            if (_textBox != null && _textBox.IsKeyboardFocused)
            {
                _textBox.SelectAll();
            }
        }, System.Windows.Threading.DispatcherPriority.Input);
    }

    /// <summary>
    /// Re-reads Value into the text when focus leaves, so leftover partial text such as a lone
    /// minus sign gives way to the current Value in the binding's format.
    /// </summary>
    private void TextBoxOnLostFocus(object sender, RoutedEventArgs e)
    {
        if (sender is not TextBox textbox)
            return;

        BindingExpression? binding_expression = BindingOperations.GetBindingExpression(textbox, TextBox.TextProperty);
        binding_expression?.UpdateTarget();
    }

    /// <summary>
    /// Runs before the TextBox handles the click. On the first click into an unfocused box, marking
    /// the event handled stops caret placement from undoing the select-all; later clicks place the
    /// caret normally.
    /// </summary>
    private void TextBoxMouseButtonEventHandler(object sender, MouseButtonEventArgs e)
    {
        var textbox = (TextBox)sender;
        if (textbox.IsKeyboardFocusWithin)
            return;

        // If the textbox is not yet focused then focus it and select the value.
        e.Handled = true;
        textbox.Focus();
        textbox.SelectAll();
    }

    private void OnValueChanged()
    {
        ValueChanged?.Invoke(this, EventArgs.Empty);
    }

    private void OnTextBoxPreviewKeyDown(object sender, KeyEventArgs e)
    {
        var culture = CultureInfo.CurrentUICulture;
        var textbox = (TextBox)sender;

        // Separator keys are checked first because OemComma also appears in the blocked list below
        // and must stay usable where comma is the decimal separator.
        if (IsDecimalSeparatorKey(e.Key, culture))
        {
            HandleDecimalSeparatorKey(textbox, e, culture);
            return;
        }

        // True means the key is suppressed: space, letters, keypad operators, OemPlus, OemComma
        // and the Key values from OemQuestion through OemBackslash. A minus is allowed only at
        // caret position 0 with no '-' already in the text, so typing it at the end of "12" is
        // blocked.
        var handled = e.Key switch
        {
            Key.Space => true,
            >= Key.A and <= Key.Z => true,
            Key.Multiply or Key.Add or Key.Separator or Key.Divide => true,
            Key.OemPlus or Key.OemComma => true,
            >= Key.OemQuestion and <= Key.OemBackslash => true,
            Key.Subtract or Key.OemMinus => textbox.CaretIndex != 0 || textbox.Text.Contains('-'),
            _ => false
        };

        // With Ctrl or Alt held, keys pass through so shortcuts such as Ctrl+A or Ctrl+C keep
        // working.
        if (!handled || IsPressedControlOrAlt())
            return;

        e.Handled = true;
    }

    /// <summary>
    /// True for the period key and the numeric keypad decimal key, and for the comma key
    /// where the culture uses a comma as decimal separator.
    /// </summary>
    private static bool IsDecimalSeparatorKey(Key key, CultureInfo culture)
    {
        if (key == Key.OemPeriod || key == Key.Decimal)
            return true;

        // OemComma on comma-decimal layouts; do not treat OemComma as "." when culture uses ".".
        return key == Key.OemComma && culture.NumberFormat.NumberDecimalSeparator == ",";
    }

    private void HandleDecimalSeparatorKey(TextBox textbox, KeyEventArgs e, CultureInfo culture)
    {
        if (IsPressedControlOrAlt())
            return;

        // Integer types swallow the separator, so it can never be typed.
        if (!_supportsDecimals)
        {
            e.Handled = true;
            return;
        }

        // The separator comes from CurrentUICulture, the same culture IsDecimalSeparatorKey was
        // given.
        var decimalSeparator = culture.NumberFormat.NumberDecimalSeparator;
        var text = textbox.Text ?? "";
        // With no separator in the text yet, the key is left unhandled and types the first one;
        // once one exists the key selects a part instead, so a second separator cannot be typed
        // this way.
        if (string.IsNullOrEmpty(decimalSeparator) || !text.Contains(decimalSeparator, StringComparison.Ordinal))
            return;

        // Shift+. selects the integer part, . alone selects the fractional part.
        if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
        {
            SelectIntegerPortion(textbox, decimalSeparator);
        }
        else
        {
            SelectFractionalPortion(textbox, decimalSeparator);
        }

        e.Handled = true;
    }

    /// <summary>
    /// Selects every character after the first decimal separator.
    /// </summary>
    private static void SelectFractionalPortion(TextBox textBox, string separator)
    {
        var text = textBox.Text ?? "";
        var index = text.IndexOf(separator, StringComparison.Ordinal);
        if (index < 0)
            return;

        // Example with "12.345": index 2, start 3, length 3 selects "345"; for "12." the length is
        // 0 and the caret sits at the end.
        var start = index + separator.Length;
        textBox.SelectionStart = start;
        textBox.SelectionLength = Math.Max(0, text.Length - start);
    }

    /// <summary>
    /// Selects every character before the first decimal separator (without any sign).
    /// </summary>
    private static void SelectIntegerPortion(TextBox textBox, string separator)
    {
        var text = textBox.Text ?? "";
        var index = text.IndexOf(separator, StringComparison.Ordinal);
        if (index < 0)
        {
            textBox.SelectAll();
            return;
        }

        // Example with "-12.5" and "-" as negative sign: start 1, index 3, length 2 selects "12".
        var start = 0;
        var negativeSign = CultureInfo.CurrentUICulture.NumberFormat.NegativeSign;
        if (!string.IsNullOrEmpty(negativeSign) && text.StartsWith(negativeSign, StringComparison.Ordinal))
            start = negativeSign.Length;

        textBox.SelectionStart = start;
        textBox.SelectionLength = Math.Max(0, index - start);
    }

    private static bool IsPressedControlOrAlt()
    {
        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            return true;

        if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            return true;

        return false;
    }

    private void SpinUp(object sender, ExecutedRoutedEventArgs e)
    {
        SpinUp();
    }

    private void SpinDown(object sender, ExecutedRoutedEventArgs e)
    {
        SpinDown();
    }

    /// <summary>
    /// Shift wins over Ctrl, and Ctrl over Alt, when several are held; a multiplier of 0 is raised
    /// to 1.
    /// </summary>
    private uint CalculateRepeats()
    {
        if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            return Math.Max(1U, StepMultiplierViaShift);

        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            return Math.Max(1U, StepMultiplierViaControl);

        if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            return Math.Max(1U, StepMultiplierViaAlt);

        return 1U;
    }

    /// <summary>
    /// Get-only, so it can be set only during construction; IntNumberBox and DecimalNumberBox each
    /// hand a provider to the base constructor.
    /// </summary>
    protected INumberRoundingProvider<T> RoundingProvider { get; }
}

public class IntNumberBox : NumberBox<int>
{
    public IntNumberBox()
        : base(new IntNumberRoundingProvider(), 100)
    { }
}

public class DecimalNumberBox : NumberBox<decimal>
{
    public DecimalNumberBox()
        : base(new DecimalNumberRoundingProvider(), 1M)
    { }

    /// <summary>
    /// Adds a fixed three-decimal format, so a Value of 1.5 shows as 1.500.
    /// </summary>
    protected override Binding CreateTextBoxBinding()
    {
        var binding =  base.CreateTextBoxBinding();
        binding.StringFormat = "0.000";
        return binding;
    }
}

/*
 * Attaches to a UI element and turns arrow keys into spin steps on an order ticket's numeric
 * boxes. Left and Right step the quantity down and up, while Up and Down step whichever price box
 * matches the current OrderType. The boxes, the order type and an on/off switch all arrive as
 * dependency properties, and any box may be null, in which case its step is simply skipped. Keys
 * are caught in the tunnelling preview phase and marked handled, so the focused child never
 * receives them. Up and Down are let through untouched when focus sits in a combo box or in one of
 * several listed boxes.
 */
using caltaVan.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.UI.Ticket;

public class QuantityKeyboardBehavior : Behavior<UIElement>
{
    public static readonly DependencyProperty QuantityControlProperty =
        DependencyProperty.Register("QuantityControl", typeof(IntNumberBox), typeof(QuantityKeyboardBehavior),
            new PropertyMetadata(null));

    public static readonly DependencyProperty DisplayQtyControlProperty =
        DependencyProperty.Register("DisplayQtyControl", typeof(IntNumberBox), typeof(QuantityKeyboardBehavior),
            new PropertyMetadata(null));

    public static readonly DependencyProperty PriceControlProperty =
        DependencyProperty.Register("PriceControl", typeof(DecimalNumberBox), typeof(QuantityKeyboardBehavior),
            new PropertyMetadata(null));

    public static readonly DependencyProperty StopPriceControlProperty =
        DependencyProperty.Register("StopPriceControl", typeof(DecimalNumberBox), typeof(QuantityKeyboardBehavior),
            new PropertyMetadata(null));

    public static readonly DependencyProperty TrailPriceControlProperty =
        DependencyProperty.Register("TrailPriceControl", typeof(DecimalNumberBox), typeof(QuantityKeyboardBehavior),
            new PropertyMetadata(null));
    public static readonly DependencyProperty TrailPercentControlProperty =
        DependencyProperty.Register("TrailPercentControl", typeof(DecimalNumberBox), typeof(QuantityKeyboardBehavior),
            new PropertyMetadata(null));

    public static readonly DependencyProperty LowPriceControlProperty =
        DependencyProperty.Register("LowPriceControl", typeof(DecimalNumberBox), typeof(QuantityKeyboardBehavior),
            new PropertyMetadata(null));

    public static readonly DependencyProperty HighPriceControlProperty =
        DependencyProperty.Register("HighPriceControl", typeof(DecimalNumberBox), typeof(QuantityKeyboardBehavior),
            new PropertyMetadata(null));

    public static readonly DependencyProperty PegOffsetControlProperty =
        DependencyProperty.Register("PegOffsetControl", typeof(DecimalNumberBox), typeof(QuantityKeyboardBehavior),
            new PropertyMetadata(null));

    /// <summary>
    /// Defaults to true, so the behavior acts unless it is switched off. It is read on every key
    /// press, which means it can be toggled while the behavior stays attached.
    /// </summary>
    public static readonly DependencyProperty EnableBehaviorProperty =
        DependencyProperty.Register("EnableBehavior", typeof(bool), typeof(QuantityKeyboardBehavior),
            new PropertyMetadata(true));

    /// <summary>
    /// Chooses which price box Up and Down step. Any value not named in the inner switches falls to
    /// PriceControl.
    /// </summary>
    public static readonly DependencyProperty OrderTypeProperty =
        DependencyProperty.Register("OrderType", typeof(FixOrderType), typeof(QuantityKeyboardBehavior),
            new PropertyMetadata(default(FixOrderType)));

    public IntNumberBox QuantityControl
    {
        get => (IntNumberBox)GetValue(QuantityControlProperty);
        set => SetValue(QuantityControlProperty, value);
    }

    public IntNumberBox DisplayQtyControl
    {
        get => (IntNumberBox)GetValue(DisplayQtyControlProperty);
        set => SetValue(DisplayQtyControlProperty, value);
    }

    public DecimalNumberBox PriceControl
    {
        get => (DecimalNumberBox)GetValue(PriceControlProperty);
        set => SetValue(PriceControlProperty, value);
    }

    public DecimalNumberBox StopPriceControl
    {
        get => (DecimalNumberBox)GetValue(StopPriceControlProperty);
        set => SetValue(StopPriceControlProperty, value);
    }

    public DecimalNumberBox TrailPriceControl
    {
        get => (DecimalNumberBox)GetValue(TrailPriceControlProperty);
        set => SetValue(TrailPriceControlProperty, value);
    }

    public DecimalNumberBox TrailPercentControl
    {
        get => (DecimalNumberBox)GetValue(TrailPercentControlProperty);
        set => SetValue(TrailPercentControlProperty, value);
    }

    public DecimalNumberBox LowPriceControl
    {
        get => (DecimalNumberBox)GetValue(LowPriceControlProperty);
        set => SetValue(LowPriceControlProperty, value);
    }

    public DecimalNumberBox HighPriceControl
    {
        get => (DecimalNumberBox)GetValue(HighPriceControlProperty);
        set => SetValue(HighPriceControlProperty, value);
    }

    public DecimalNumberBox PegOffsetControl
    {
        get => (DecimalNumberBox)GetValue(PegOffsetControlProperty);
        set => SetValue(PegOffsetControlProperty, value);
    }

    public bool EnableBehavior
    {
        get => (bool)GetValue(EnableBehaviorProperty);
        set => SetValue(EnableBehaviorProperty, value);
    }

    public FixOrderType OrderType
    {
        get => (FixOrderType)GetValue(OrderTypeProperty);
        set => SetValue(OrderTypeProperty, value);
    }

    protected override void OnAttached()
    {
        base.OnAttached();
        // Passing true makes the handler run even when an earlier handler has already marked the
        // event handled. Because PreviewKeyDown tunnels downward, the associated element sees the
        // key before any of its descendants.
        AssociatedObject.AddHandler(UIElement.PreviewKeyDownEvent, new KeyEventHandler(OnKeyDown), true);
    }

    protected override void OnDetaching()
    {
        // Handler removal matches on target and method, so this fresh delegate removes the one
        // added in OnAttached.
        AssociatedObject.RemoveHandler(UIElement.PreviewKeyDownEvent, new KeyEventHandler(OnKeyDown));
        base.OnDetaching();
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        if (!EnableBehavior)
        {
            return;
        }

        // Up and Down return here so a focused combo box keeps its own item navigation. Left and
        // Right still change the quantity even inside a combo box.
        if (IsKeyboardFocusWithinComboBox())
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                return;
            }
        }

        // In these boxes Up and Down return unhandled and continue on to the focused box.
        // QuantityControl, PriceControl and the two trail boxes are not listed, so Up and Down
        // typed there still step a price.
        if (e.Key == Key.Up || e.Key == Key.Down)
        {
            if (
                DisplayQtyControl?.IsKeyboardFocusWithin == true ||
                StopPriceControl?.IsKeyboardFocusWithin == true ||
                LowPriceControl?.IsKeyboardFocusWithin == true ||
                HighPriceControl?.IsKeyboardFocusWithin == true ||
                PegOffsetControl?.IsKeyboardFocusWithin == true
            )
            {
                return;
            }
        }

        // Keys other than the four arrows match no case and stay unhandled.
        switch (e.Key)
        {
            case Key.Left:
                QuantityControl?.SpinDown();
                // The key is consumed even when QuantityControl is null.
                e.Handled = true;
                break;
            case Key.Right:
                QuantityControl?.SpinUp();
                e.Handled = true;
                break;
            case Key.Up:
                switch (OrderType)
                {
                    case FixOrderType.Stop: StopPriceControl?.SpinUp(); break;
                    case FixOrderType.TrailingStop:
                        // The trail price box steps only while focus is inside it. Otherwise the
                        // percent box steps: for example, with focus in the quantity box and a
                        // TrailingStop order, Up raises TrailPercentControl.
                        if (TrailPriceControl?.IsKeyboardFocusWithin == true)
                        {
                            TrailPriceControl?.SpinUp();
                        }
                        else
                        {
                            TrailPercentControl?.SpinUp();
                        }
                        break;
                    // Both auction bounds move together, so one key press shifts the low and high
                    // prices by one step each; the ticket's Range order has the same two boxes.
                    case FixOrderType.Range:
                    case FixOrderType.AuctionLimitCross:
                        LowPriceControl?.SpinUp();
                        HighPriceControl?.SpinUp();
                        break;
                    default:
                        PriceControl?.SpinUp();
                        break;
                }
                // Marked handled even when the chosen box is null, so Up never reaches the focused
                // control.
                e.Handled = true;
                break;
            case Key.Down:
                switch (OrderType)
                {
                    case FixOrderType.Stop: StopPriceControl?.SpinDown(); break;
                    // Mirrors the Up branch, choosing the same box for each order type but
                    // stepping it down.
                    case FixOrderType.TrailingStop: 
                        if (TrailPriceControl?.IsKeyboardFocusWithin == true)
                        {
                            TrailPriceControl?.SpinDown();
                        }
                        else
                        {
                            TrailPercentControl?.SpinDown();
                        }
                        break;
                    case FixOrderType.Range:
                    case FixOrderType.AuctionLimitCross:
                        LowPriceControl?.SpinDown();
                        HighPriceControl?.SpinDown();
                        break;
                    default:
                        PriceControl?.SpinDown();
                        break;
                }
                e.Handled = true;
                break;
        }
    }

    /// <summary>
    /// Starts from the global keyboard focus, not from the associated element, and climbs parent by
    /// parent. It returns true for any ComboBox ancestor, such as the one that owns the text box
    /// focused inside an editable ComboBox. The climb ends with false once the root's parent comes
    /// back null.
    /// </summary>
    private static bool IsKeyboardFocusWithinComboBox()
    {
        DependencyObject? focused = Keyboard.FocusedElement as DependencyObject;
        while (focused != null)
        {
            if (focused is ComboBox)
                return true;

            focused = GetParent(focused);
        }

        return false;
    }

    private static DependencyObject? GetParent(DependencyObject current)
    {
        // Visual elements use the visual tree. Other objects, such as content elements that
        // VisualTreeHelper.GetParent would reject, fall back to the logical tree.
        return current is System.Windows.Media.Visual
            ? System.Windows.Media.VisualTreeHelper.GetParent(current)
            : System.Windows.LogicalTreeHelper.GetParent(current);
    }
}

using System.Numerics;
using System.Windows.Input;
using caltaVan.Core.Utils;

namespace caltaVan.Controls;

public partial class NumberBox<T>
{
    /// <summary>
    /// The rounding provider moves the value to the next or previous multiple of
    /// <see cref="Step"/>; <paramref name="step"/> is the box's default step.
    /// </summary>
    protected NumberBox(INumberRoundingProvider<T> roundingProvider, T step)
    {
        // Keyed by the box's own type (IntNumberBox, DecimalNumberBox): markup cannot name a
        // closed generic type, so no theme could hold a style keyed NumberBox<T>.
        DefaultStyleKey = GetType();
        RoundingProvider = roundingProvider;
        Step = step;
        _supportsDecimals = CheckIfSupportsDecimals();
        _textBoxBinding = CreateTextBoxBinding();

        CommandBindings.Add(new CommandBinding(SpinUpCommand, SpinUp));
        CommandBindings.Add(new CommandBinding(SpinDownCommand, SpinDown));
    }

    /// <summary>Moves the value up one step (more with Shift, Ctrl or Alt held), at most to MaxValue.</summary>
    public void SpinUp() => Spin(RoundingProvider.CalculateNext);

    /// <summary>Moves the value down one step (more with Shift, Ctrl or Alt held), at least to MinValue.</summary>
    public void SpinDown() => Spin(RoundingProvider.CalculatePrev);

    private void Spin(System.Func<T, T, T> move)
    {
        var value = Value;
        for (var i = CalculateRepeats(); i > 0; i--)
            value = move(value, Step);

        Value = T.Clamp(value, MinValue, MaxValue);
    }
}

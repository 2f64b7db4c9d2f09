using System;
using System.Windows.Controls.Primitives;
using BaseUtils.Interfaces;

namespace CybeVio.WpfControl;

/// <summary>
/// Integer scroll model on top of WPF <see cref="ScrollBar"/>: <see cref="Minimum"/>/<see cref="Maximum"/>/<see cref="Value"/>
/// are chart bar indices — <see cref="Maximum"/> matches <see cref="CybeVio.ChartControl.ChartModel.TotalBarCount"/>; <see cref="LargeChange"/> is the number of visible bars.
/// </summary>
public sealed class WpfChartScrollBar : IChartScrollBar
{
    /// <summary>
    /// The WPF control holds only the reachable range; the logical maximum and page size live here
    /// so the getters never read back WPF's own values.
    /// </summary>
    private readonly ScrollBar _scrollBar;
    private int _minimum;
    private int _logicalMaximum = 100;
    private int _largeChange = 10;
    private int _smallChange = 1;
    /// <summary>
    /// Set while ApplyWpfRange rewrites the WPF range so the value changes it causes are not
    /// reported as user scrolls.
    /// </summary>
    private bool _applyingRange;

    public WpfChartScrollBar(ScrollBar scrollBar)
    {
        _scrollBar = scrollBar ?? throw new ArgumentNullException(nameof(scrollBar));
        _scrollBar.Orientation = System.Windows.Controls.Orientation.Horizontal;
        ApplyWpfRange();
    }

    public bool Visible
    {
        get => _scrollBar.Visibility == System.Windows.Visibility.Visible;
        set => _scrollBar.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
    }

    public int Minimum
    {
        get => _minimum;
        set
        {
            _minimum = value;
            ApplyWpfRange();
        }
    }

    /// <summary>
    /// Logical maximum (nominal <see cref="CybeVio.ChartControl.ChartModel.TotalBarCount"/>), not WPF's internal max.
    /// The WPF scroll bar's own maximum is set to <see cref="MaxReachableValue"/>, so it must not be queried directly.
    /// </summary>
    public int Maximum
    {
        get => _logicalMaximum;
        set
        {
            // Never below Minimum, so a shrinking series cannot produce an inverted range.
            _logicalMaximum = Math.Max(value, _minimum);
            ApplyWpfRange();
        }
    }

    /// <summary>
    /// Index of the leftmost visible bar. Values at or above the reachable end are read back as 
    /// <c>Maximum − LargeChange</c>. Writes are clamped to [<see cref="Minimum"/>, <see cref="MaxReachableValue"/>].
    /// </summary>
    public int Value
    {
        get
        {
            int wpfValue = (int)Math.Round(_scrollBar.Value);
            int maxReachableValue = MaxReachableValue;
            // The last reachable position is read back one bar to the left so the last page shows
            // exactly LargeChange bars. Example: Maximum 100, LargeChange 10: WPF value 91 reads
            // as 90.
            if (wpfValue >= maxReachableValue)
            {
                return Math.Max(_minimum, _logicalMaximum - _largeChange);
            }

            return wpfValue;
        }
        set
        {
            int maxReachableValue = MaxReachableValue;
            // Clamps to the reachable range, so values below Minimum or past the end land on the
            // nearest edge.
            int clamped = Math.Max(_minimum, Math.Min(value, maxReachableValue));
            _scrollBar.Value = clamped;
        }
    }

    public int SmallChange
    {
        get => _smallChange;
        set
        {
            // A step of zero or less would stop arrow scrolling, so it is at least 1.
            _smallChange = Math.Max(1, value);
            _scrollBar.SmallChange = _smallChange;
        }
    }

    /// <summary>
    /// Visible bar count in the window; also the horizontal scroll step / thumb page size.
    /// Mapped into WPF <see cref="RangeBase.LargeChange"/> and <see cref="ScrollBar.ViewportSize"/>.
    /// </summary>
    public int LargeChange
    {
        get => _largeChange;
        set
        {
            // Kept at least 1 so the viewport and the reachable maximum stay meaningful.
            _largeChange = Math.Max(1, value);
            ApplyWpfRange();
        }
    }

    public void SetOnValueChanged(EventHandler handler)
    {
        // Each call adds another subscription; earlier handlers are not removed.
        _scrollBar.ValueChanged += (_, _) =>
        {
            if (_applyingRange)
            {
                return;
            }

            handler?.Invoke(_scrollBar, EventArgs.Empty);
        };
    }

    public void Invalidate() => _scrollBar.InvalidateVisual();

    /// <summary>
    /// One past the last full page. Example: Maximum 100, LargeChange 10 gives 91; never below
    /// Minimum, even when fewer bars than a page exist.
    /// </summary>
    private int MaxReachableValue => Math.Max(_minimum, _logicalMaximum - _largeChange + 1);

    private void ApplyWpfRange()
    {
        _applyingRange = true;
        try
        {
            int reachableMax = MaxReachableValue;
            // Read before the range changes, because WPF may coerce the value while Minimum and
            // Maximum are being set.
            int currentValue = (int)Math.Round(_scrollBar.Value);
            _scrollBar.Minimum = _minimum;
            _scrollBar.Maximum = reachableMax;
            _scrollBar.ViewportSize = _largeChange;
            _scrollBar.LargeChange = _largeChange;
            _scrollBar.SmallChange = _smallChange;

            // Reapply the previous value clamped to the new range.
            _scrollBar.Value = Math.Max(_minimum, Math.Min(currentValue, reachableMax));
        }
        finally
        {
            // Reset in finally so an exception cannot leave value notifications muted for good.
            _applyingRange = false;
        }
    }
}

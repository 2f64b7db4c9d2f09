/*
 * Holds the text and flags that the hover popup card binds to, grouped as identity, price, chart
 * and state. Every setter goes through Set, which raises PropertyChanged only when the value
 * really changes. String setters turn null into an empty string, so bindings never receive null.
 * The popup service assigns these properties on the UI dispatcher.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace caltaVan.Core.SymbolHoverPopup;

/// <summary>
/// Data model for the symbol hover popup card: identity, price snapshot, and chart.
/// </summary>
public sealed class SymbolHoverPopupViewModel : INotifyPropertyChanged
{
    #region IDENTITY

    private string _symbol = string.Empty;
    public string Symbol
    {
        get => _symbol;
        // Null becomes empty here as in the other string setters, so a null and an empty
        // assignment count as the same value and raise no second notification.
        set => Set(ref _symbol, value ?? string.Empty);
    }

    private string _logoSymbol = string.Empty;
    public string LogoSymbol
    {
        get => _logoSymbol;
        set => Set(ref _logoSymbol, value ?? string.Empty);
    }

    private string _exchange = string.Empty;
    public string Exchange
    {
        get => _exchange;
        set => Set(ref _exchange, value ?? string.Empty);
    }

    private string _fullName = string.Empty;
    public string FullName
    {
        get => _fullName;
        set => Set(ref _fullName, value ?? string.Empty);
    }

    #endregion

    #region PRICE

    private string _lastPrice = string.Empty;
    public string LastPrice
    {
        get => _lastPrice;
        set => Set(ref _lastPrice, value ?? string.Empty);
    }

    private string _changeText = string.Empty;
    public string ChangeText
    {
        get => _changeText;
        set => Set(ref _changeText, value ?? string.Empty);
    }

    private string _changePctText = string.Empty;
    public string ChangePctText
    {
        get => _changePctText;
        set => Set(ref _changePctText, value ?? string.Empty);
    }

    private PriceDirection _changeDirection;
    public PriceDirection ChangeDirection
    {
        get => _changeDirection;
        set
        {
            // ChangeArrow has no setter of its own, so its notification is raised here, only when
            // the direction actually changed.
            if (Set(ref _changeDirection, value))
                OnPropertyChanged(nameof(ChangeArrow));
        }
    }

    /// <summary>
    /// Neutral and any other value show no arrow.
    /// </summary>
    public string ChangeArrow => _changeDirection switch
    {
        PriceDirection.Positive => "▲",
        PriceDirection.Negative => "▼",
        _ => ""
    };

    private string _dateRange = string.Empty;
    public string DateRange
    {
        get => _dateRange;
        set => Set(ref _dateRange, value ?? string.Empty);
    }

    private string _priceRange = string.Empty;
    public string PriceRange
    {
        get => _priceRange;
        set => Set(ref _priceRange, value ?? string.Empty);
    }

    #endregion

    #region CHART

    private PriceDirection _chartDirection;
    public PriceDirection ChartDirection
    {
        get => _chartDirection;
        set => Set(ref _chartDirection, value);
    }

    /// <summary>
    /// Values are closes scaled to 0-1; Set compares arrays by reference, so assigning a new array
    /// always notifies, while changing elements in place does not.
    /// </summary>
    private double[]? _chartNormalized;
    public double[]? ChartNormalized
    {
        get => _chartNormalized;
        set => Set(ref _chartNormalized, value);
    }

    /// <summary>
    /// Horizontal positions strictly between 0 and 1 along the chart, or null when there are none.
    /// </summary>
    private double[]? _sessionMarkers;
    public double[]? SessionMarkers
    {
        get => _sessionMarkers;
        set => Set(ref _sessionMarkers, value);
    }

    private string _volumeFormatted = string.Empty;
    public string VolumeFormatted
    {
        get => _volumeFormatted;
        set => Set(ref _volumeFormatted, value ?? string.Empty);
    }

    private bool _isChartLoading;
    public bool IsChartLoading
    {
        get => _isChartLoading;
        set => Set(ref _isChartLoading, value);
    }

    private bool _hasChart;
    public bool HasChart
    {
        get => _hasChart;
        set => Set(ref _hasChart, value);
    }

    private bool _isChartUnavailable;
    public bool IsChartUnavailable
    {
        get => _isChartUnavailable;
        set => Set(ref _isChartUnavailable, value);
    }

    #endregion

    #region STATE

    /// <summary>
    /// Starts true, so a new card shows loading until the first Level 1 read sets it.
    /// </summary>
    private bool _isLoading = true;
    public bool IsLoading
    {
        get => _isLoading;
        set => Set(ref _isLoading, value);
    }

    private bool _isNoData;
    public bool IsNoData
    {
        get => _isNoData;
        set => Set(ref _isNoData, value);
    }

    #endregion

    public event PropertyChangedEventHandler? PropertyChanged;

    private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    private bool Set<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
    {
        // Default equality for the type: by value for strings, enums and bools, by reference for
        // arrays.
        if (EqualityComparer<T>.Default.Equals(field, value)) return false;
        field = value;
        OnPropertyChanged(propertyName);
        // Returns true on a change so setters such as ChangeDirection can raise notifications for
        // dependent properties.
        return true;
    }
}

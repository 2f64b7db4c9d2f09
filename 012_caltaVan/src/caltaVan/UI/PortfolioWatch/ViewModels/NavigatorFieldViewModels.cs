using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.SettingsUtilityTools;
using RalvoLio.DataClient.Portfolio.Interfaces;

namespace caltaVan.UI.PortfolioWatch.ViewModels;

/// <summary>
/// One row in the account-details navigator (Day P&amp;L, Buying Power, etc.).
/// </summary>
public abstract partial class NavigatorFieldViewModelBase : ObservableObject
{
    /// <summary>
    /// Show starts true, so every field is visible until a preference hides it.
    /// </summary>
    [ObservableProperty] private bool    _show = true;
    [ObservableProperty] private string? _formattedValue;
    [ObservableProperty] private NavigatorValueTone _valueTone;

    /// <summary>Property display name.</summary>
    public required string Title { get; init; }

    /// <summary>Numeric display format, e.g. "#,##0.00;-#,##0.00".</summary>
    public required string Format { get; init; }

    /// <summary>Which settings flag controls visibility (DayUnrealized / BuyingPower / etc.).</summary>
    public required PortfolioPreferencesEnum Preferences { get; init; }

    /// <summary>Pull the current value out of the account and refresh FormattedValue + color.</summary>
    public abstract void Refresh(IPortfolioAccount account);
}

/// <summary>Strongly-typed concrete field.</summary>
public sealed partial class NavigatorFieldViewModel<T> : NavigatorFieldViewModelBase
{
    /// <summary>
    /// Value starts at default, which means zero or null, until the first Refresh runs.
    /// </summary>
    [ObservableProperty] private T _value = default!;

    /// <summary>
    /// Called on every account property change, so it should be cheap and free of side effects.
    /// </summary>
    public required Func<IPortfolioAccount, T>           Binding { get; init; }

    /// <summary>Optional tone fn (green/red/etc.).</summary>
    public Func<IPortfolioAccount, NavigatorValueTone>? Color { get; init; }

    public override void Refresh(IPortfolioAccount account)
    {
        Value = Binding(account);
        FormattedValue = Value is IFormattable formattable
            ? formattable.ToString(Format, System.Globalization.CultureInfo.CurrentCulture)
            : Value?.ToString();
        ValueTone = Color?.Invoke(account) ?? NavigatorValueTone.Neutral;
    }
}

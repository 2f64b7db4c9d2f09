using System.Drawing;

using caltaVan.Context;
using caltaVan.Option;
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.UI.Main;


namespace caltaVan.Core.Component;

/// <summary>
/// Carries the dependencies and per-instance state needed when constructing a component.
/// Most components use only a subset; unused members stay at their defaults.
/// </summary>
public sealed class ComponentActivationRequest
{
    /// <summary>
    /// The main window hosting the component.
    /// </summary>
    public BaseMain? Parent { get; init; }


    /// <summary>
    /// The location for the new component.
    /// </summary>
    public Point Location { get; init; }


    /// <summary>
    /// The symbol the component displays (charts, speed tickers).
    /// </summary>
    public string? Symbol { get; init; }


    /// <summary>
    /// The option payload (option charts).
    /// </summary>
    public OptionInfo? OptionInfo { get; init; }


    /// <summary>
    /// The position size (PPS/PNL speed ticker).
    /// </summary>
    public decimal PositionSize { get; init; }


    /// <summary>
    /// Whether the speed ticker is in paired mode.
    /// </summary>
    public bool IsPaired { get; init; }


    /// <summary>
    /// The interaction context used by speed tickers.
    /// </summary>
    public IContext? Context { get; init; }


    /// <summary>
    /// Whether the component is being activated while loading a layout.
    /// </summary>
    public bool FromLayout { get; init; }


    /// <summary>
    /// The deserialized layout entry's settings, when activating a saved layout.
    /// </summary>
    public SettingsUtilityTools.Implementation.Settings? LayoutSettings { get; init; }
}

namespace caltaVan.UI.Enums;

using System.ComponentModel;

/// <summary>Composite types of what the VWAP will be calculated for.</summary>
public enum VWAPType
{
    /// <summary>
    /// The Description text is the label shown to the user.
    /// </summary>
    [Description("None")]
    VWAPNone,

    [Description("VWAP")]
    VWAP,

    [Description("VWAP All")]
    VWAPAll
}

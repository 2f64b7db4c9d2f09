using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;
using caltaVan.Entities;
using caltaVan.UI.Enums;
using RalvoLio.Controls;

namespace caltaVan;

/// <summary>
/// The user's global settings: connection credentials, language, window mode and the defaults the
/// windows read. Stored as XML in the file <see cref="ApplicationUtils.ConnectionConfig"/>.
/// </summary>
[Serializable]
[XmlRoot("GlobalConfiguration")]
public class GlobalConfiguration
{
    public string UserName { get; set; }

    /// <summary>Encrypted by the connection window; empty when the password is not saved.</summary>
    public string Password { get; set; }

    public bool SavePassword { get; set; }

    /// <summary>Culture name of the user's language; empty means the default.</summary>
    public string Language { get; set; }

    public string DevQuotesServer { get; set; }

    /// <summary>True when windows float free instead of sitting inside the main window.</summary>
    public bool IsNonMdi { get; set; }

    public string DefaultIndicatorSet { get; set; }

    public VWAPType DefaultVWAPType { get; set; } = VWAPType.VWAPNone;

    public SaveLayoutStrategy SaveLayoutStrategy { get; set; } = SaveLayoutStrategy.AskAlways;

    /// <summary>Hot keys act when the key is released rather than pressed.</summary>
    public bool HotKeyOnKeyUp { get; set; }

    public SymbolHoverConfig SymbolHover { get; set; } = new();

    /// <summary>New windows ask before they place an order (the ticket's ConfirmOrderPlacement).</summary>
    public bool ConfirmOrderPlacement { get; set; } = true;

    /// <summary>New tickets ask before Replace Last (the ticket's ConfirmRplLast).</summary>
    public bool ConfirmRplLast { get; set; } = true;

    /// <summary>New tickets ask before Cancel Last (the ticket's ConfirmCxlLast).</summary>
    public bool ConfirmCxlLast { get; set; } = true;

    /// <summary>The session calculator of Sessions2 (SessionCalculator.UseNewCalculator), taken at the start.</summary>
    public bool UseSessions2 { get; set; }

    /// <summary><see cref="GlobalOptions.DefaultNumberDecimals"/>.</summary>
    public int DefaultNumberDecimals { get; set; } = 2;

    /// <summary>
    /// The colours of <see cref="GlobalOptions"/> as the program starts, before a saved colour is set
    /// (taken when the class is first used); General Preferences' colour resets go back to them.
    /// </summary>
    public static IReadOnlyDictionary<string, Color> DefaultOptionColors { get; }

    static GlobalConfiguration() => DefaultOptionColors = typeof(GlobalOptions).GetProperties()
        .Where(option => option.PropertyType == typeof(Color))
        .ToDictionary(option => option.Name, option => (Color)option.GetValue(null));

    /// <summary>The colours of <see cref="GlobalOptions"/> the user chose, by the option's name.</summary>
    public List<OptionColor> OptionColors { get; set; } = [];

    /// <summary>Sets <see cref="GlobalOptions"/> from this configuration: its colours and number decimals.</summary>
    public void ApplyGlobalOptions()
    {
        foreach (var color in OptionColors)
            typeof(GlobalOptions).GetProperty(color.Name)?.SetValue(null, Color.FromArgb(color.Argb));
        GlobalOptions.DefaultNumberDecimals = DefaultNumberDecimals;
    }

    /// <summary>A colour of <see cref="GlobalOptions"/>: the option's property name and its ARGB value.</summary>
    public class OptionColor
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public int Argb { get; set; }
    }
}

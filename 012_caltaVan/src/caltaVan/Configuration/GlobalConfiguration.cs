using System;
using System.Xml.Serialization;
using caltaVan.Entities;
using caltaVan.UI.Enums;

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
}

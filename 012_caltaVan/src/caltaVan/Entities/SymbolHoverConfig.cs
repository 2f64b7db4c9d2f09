using System;
using System.Xml.Serialization;

namespace caltaVan.Entities;

/// <summary>
/// Symbol hover tooltip configuration — user preferences for enabling/disabling
/// hover tooltips on clickable symbol grids.
/// </summary>
[Serializable]
public class SymbolHoverConfig
{
    /// <summary>Master toggle — enable/disable all symbol hover tooltips</summary>
    [XmlElement("Enabled")]
    public bool Enabled { get; set; } = true;

    /// <summary>Milliseconds to wait before showing hover tooltip</summary>
    [XmlElement("HoverDelayMs")]
    public int HoverDelayMs { get; set; } = 800;

    /// <summary>Cooldown between hover events in ms</summary>
    [XmlElement("CooldownMs")]
    public int CooldownMs { get; set; } = 500;

    /// <summary>Show hover on Watchlist symbols</summary>
    [XmlElement("Watchlist")]
    public bool Watchlist { get; set; } = true;

    /// <summary>Show hover on News table symbols</summary>
    [XmlElement("News")]
    public bool News { get; set; } = true;

    /// <summary>Show hover on TopList/HotList symbols</summary>
    [XmlElement("TopList")]
    public bool TopList { get; set; } = true;

    /// <summary>Show hover on Portfolio symbols</summary>
    [XmlElement("Portfolio")]
    public bool Portfolio { get; set; } = true;

    /// <summary>Show hover on Symbol Search panel</summary>
    [XmlElement("SymbolSearch")]
    public bool SymbolSearch { get; set; } = true;

    /// <summary>Show hover on ProScanner symbols</summary>
    [XmlElement("ProScanner")]
    public bool ProScanner { get; set; } = true;

    /// <summary>Show hover on Market Watch symbols</summary>
    [XmlElement("MarketWatch")]
    public bool MarketWatch { get; set; } = true;

    /// <summary>Show hover on Alarm Manager plugin</summary>
    [XmlElement("AlarmManager")]
    public bool AlarmManager { get; set; } = true;
}

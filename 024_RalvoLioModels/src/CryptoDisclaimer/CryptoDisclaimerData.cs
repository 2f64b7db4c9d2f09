namespace RalvoLio.Models.CryptoDisclaimer;

/// <summary>
/// The crypto disclaimer text of one region ("US", ...).
/// </summary>
public class CryptoDisclaimerData
{
    public string Region { get; set; }
    public string Disclaimer { get; set; }
}

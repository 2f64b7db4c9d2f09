namespace RalvoLio.Models.CryptoCoin;

/// <summary>
/// A crypto coin as the platform support service describes it (api/cryptocoininfo/...).
/// </summary>
public class CryptoCoinData
{
    public string Symbol { get; set; }
    public string Name { get; set; }
}

/*
 * Three-level model of locate availability for a symbol and account. LocatesAvailabilityDTO holds
 * the counts and identifiers under short JSON names. LocatesAvailabilityDTOPlus adds an
 * easy-to-borrow flag and can copy the base fields from another DTO. LocatesAvailability sets
 * symbol, type and account when constructed.
 */
using BaseUtils;
using Newtonsoft.Json;
using RalvoLio.Models.Locates.Enums;

namespace RalvoLio.Models.Accounts;

public class LocatesAvailabilityDTO
{
    [JsonProperty("a")]
    public int Available { get; set; }

    [JsonProperty("u")]
    public int Unavailable { get; set; }

    [JsonProperty("so")]
    public int Sold { get; set; }

    [JsonProperty("use")]
    public int Used { get; set; }

    [JsonProperty("tbs")]
    public int ToBeSold { get; set; }

    [JsonProperty("s")]
    public string Symbol { get; set; }

    [JsonProperty("acc")]
    public string Account { get; set; }

    [JsonProperty("t")]
    public LocateType Type { get; set; }

    [JsonProperty("lacc")]
    public uint LegacyAccountId { get; set; }

    [JsonProperty("is")]
    public bool IsSellable { get; set; }

    [JsonProperty("tota")]
    public int TotalSymbolAvailable { get; set; }

    [JsonProperty("totu")]
    public int TotalSymbolUnavail { get; set; }
}

public class LocatesAvailabilityDTOPlus : LocatesAvailabilityDTO
{
    [JsonProperty("etb")]
    public bool IsEasyToBorrow { get; set; }

    /// <summary>
    /// Copies all twelve base fields but leaves IsEasyToBorrow untouched, so a flag set before the
    /// copy survives it.
    /// </summary>
    public void CopyFromDTO(LocatesAvailabilityDTO toCopy)
    {
        Available = toCopy.Available;
        Unavailable = toCopy.Unavailable;
        Sold = toCopy.Sold;
        Used = toCopy.Used;
        ToBeSold = toCopy.ToBeSold;
        Symbol = toCopy.Symbol;
        Account = toCopy.Account;
        Type = toCopy.Type;
        LegacyAccountId = toCopy.LegacyAccountId;
        IsSellable = toCopy.IsSellable;
        TotalSymbolAvailable = toCopy.TotalSymbolAvailable;
        TotalSymbolUnavail = toCopy.TotalSymbolUnavail;
    }
}

public class LocatesAvailability : LocatesAvailabilityDTOPlus
{
    /// <summary>
    /// This is the only constructor declared, so every instance starts with these three values
    /// while the counts and flags keep their defaults until set.
    /// </summary>
    public LocatesAvailability(string symbol, LocateType type, string account)
    {
        Symbol = symbol;
        Type = type;
        Account = account;
    }
}

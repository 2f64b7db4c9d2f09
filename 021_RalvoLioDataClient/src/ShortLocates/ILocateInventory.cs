/*
 * Contract for one short-locate inventory entry that raises property-change notifications so
 * listeners can follow updates. Most members are read-only display figures, while the symbol,
 * status and account fields can be set.
 */
using RalvoLio.Models.Locates.Enums;
using System.ComponentModel;

namespace RalvoLio.DataClient.ShortLocates;

public interface ILocateInventory : INotifyPropertyChanged
{
    string Symbol { get; set; } 
    LocateType Type { get; } 
    long AvailableDisplay { get;  } 
    long UnavailableDisplay { get;  } 
    long TotalCredited { get;  } 
    double TotalCredit { get;  } 
    /// <summary> 
    /// Locate status information for this inventory entry.
    /// </summary> 
    LocateStatusInfo? Action { get; set; } 
    /// <summary>
    /// DisplayAccount is read-only and never null, while Account may be null and can be assigned
    /// along with AccountId.
    /// </summary>
    string DisplayAccount { get; }
    string? Account { get; set; }
    long AccountId { get; set; }

    #region Inventory Extra

    /// <summary>
    /// Members marked Browsable(false) are hidden from property grids and other designers that
    /// honor that attribute.
    /// </summary>
    [Obsolete("Not used")] [Browsable(false)]
    long Intraday { get; }

    [Obsolete("Unused")] [Browsable(false)]
    long TotalLocate { get; }

    [Browsable(false)] bool IsSellable { get; }

    [Obsolete("Currently unused")] [Browsable(false)]
    int LockedShares { get; }

    [Browsable(false)]
    long PendingCredit { get; }

    [Browsable(false)]
    bool IsGone { get; }
    #endregion
}

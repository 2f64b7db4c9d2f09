/*
 * Represents one expiration row of the chain: the constructor trims the expiry to its date and
 * builds a culture-formatted label that serves both the grid and the tab title. It also marks the
 * row monthly when the expiry is a third Friday, and weekly otherwise.
 */
using System;
using System.Collections.ObjectModel;
using caltaVan.Extenders;

namespace caltaVan.UI.OptionChain;

public sealed class OptionChainExpirationNode : OptionChainNode
{
    private bool _isAtmExpiry;

    public OptionChainExpirationNode(DateTime expiry)
    {
        Expiry = expiry.Date;
        Label = FormatLabel(Expiry);
        TabLabel = Label;
        IsMonthly = Expiry.IsThirdFriday();
        HasChildNodes = true;
    }

    public DateTime Expiry { get; }

    public bool IsMonthly { get; }

    public ObservableCollection<OptionChainStrikeNode> Strikes { get; } = new();

    /// <summary>
    /// StrikesLoaded and QuotesActive are plain auto-properties, so changing them raises no
    /// PropertyChanged, unlike IsAtmExpiry.
    /// </summary>
    public bool StrikesLoaded { get; set; }

    public bool QuotesActive { get; set; }

    public override string Label { get; }

    public string TabLabel { get; }

    public override bool IsExpiration => true;

    public override bool IsWeekly => !IsMonthly;

    public bool IsAtmExpiry
    {
        get => _isAtmExpiry;
        set => SetProperty(ref _isAtmExpiry, value);
    }

    private static string FormatLabel(DateTime expiry)
        => expiry.ToString("MMM dd yyyy");
}

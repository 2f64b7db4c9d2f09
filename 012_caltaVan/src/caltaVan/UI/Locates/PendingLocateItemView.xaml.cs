/*
 * Drives one pending locate row. Its labels and rank come from Item.Status, and Accept and Cancel
 * send requests by ShortListId through ILocatorRequestProvider. After StartTimer, a 250 ms
 * dispatcher timer counts down the seconds left until Item.Time plus LocateExpiration, and it
 * stops at zero. Each button press disables the buttons and shows the spinner; within this class
 * only the five-second cooldown's callback enables them again. Dispose stops the timer and
 * releases the cooldown.
 */
using System.Windows.Controls;
using System.Windows.Threading;
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Locator;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Locates.Enums;
using RalvoLio.Models.Threading;


namespace caltaVan.UI.Locates;

/// <summary>
/// Interaction logic for PendingLocateItemView.xaml
/// </summary>
public partial class PendingLocateItemView : UserControl
{
    public PendingLocateItemView()
    {
        InitializeComponent();
    }
}

public partial class PendingLocateViewModel : ObservableObject, IDisposable
{
    private readonly ILocatorRequestProvider _locatorRequestService = ServicesProvider.Services.GetRequiredService<ILocatorRequestProvider>();
    private readonly Dispatcher _dispatcher = ServicesProvider.Services.GetRequiredService<Dispatcher>();

    private readonly DispatcherTimer _timer;
    private readonly EventCooldown _buttonCooldown;

    private LocatePendingItem item;
    private bool isSpinnerVisible;
    private bool buttonEnable = true;

    private int countdown;
    private DateTime _expiration;

    public PendingLocateViewModel(LocatePendingItem item)
    {
        Item = item;
        IsSpinnerVisible = item.Status == FixOrderStatus.Quoting;

        // This DispatcherTimer constructor starts the timer as it attaches OnTick, so IsEnabled =
        // false stops it again until StartTimer is called. Ticks run on the injected dispatcher.
        _timer = new(TimeSpan.FromMilliseconds(250), DispatcherPriority.Normal, OnTick, _dispatcher)
        {
            IsEnabled = false
        };

        _buttonCooldown = new(TimeSpan.FromSeconds(5), OnButtonCooldown);
    }

    private void OnButtonCooldown()
    {
        ButtonEnable = true;
    }

    public void StartTimer()
    {
        _expiration = Item.Time.AddSeconds(LocateUtils.LocateExpiration);
        _timer.Start();
    }

    private void OnTick(object? sender, EventArgs e)
    {
        // Item.Time is the locate's UTC time (the protocol's epoch seconds, or UtcNow when unset).
        var now = DateTime.UtcNow;
        // Example: a quote timed 12:00:00 expires at 12:00:30. At 12:00:12.6 about 17.4 seconds
        // remain and Countdown becomes 17, since the cast truncates and Math.Max clamps any past
        // expiry to 0.
        var elapsed = _expiration - now;
        var secondsLeft = elapsed.TotalSeconds;

        Countdown = Math.Max((int)secondsLeft, 0);
        if (Countdown == 0)
        {
            _timer.Stop();
        }

        // CountdownLabel is computed, so its change is raised here by hand; the Countdown setter
        // raises only Countdown.
        OnPropertyChanged(nameof(CountdownLabel));
    }

    public int Countdown
    {
        get => countdown;
        set => SetProperty(ref countdown, value);
    }

    public bool IsSpinnerVisible
    {
        get => isSpinnerVisible;
        set => SetProperty(ref isSpinnerVisible, value);
    }

    public bool ButtonEnable
    {
        get => buttonEnable;
        set => SetProperty(ref buttonEnable, value);
    }

    public LocatePendingItem Item
    {
        get => item;
        set => SetProperty(ref item, value);
    }

    public int Rank => Item.Status switch
    {
        FixOrderStatus.PendingNew => 1,
        FixOrderStatus.New => 2,
        FixOrderStatus.Quoting => 0,
        _ => 10
    };

    /// <summary>
    /// This checks the status, while CountdownLabel checks the action's view type.
    /// </summary>
    public bool IsCountdownVisible => Item.Status == FixOrderStatus.PendingNew;
    /// <summary>
    /// Only a quote waiting for the user's accept (CONFIRM) shows a countdown; at zero it reads "---".
    /// </summary>
    public string CountdownLabel
    {
        get
        {
            if (Item.Action.ViewType != LocateViewType.CONFIRM)
            {
                return string.Empty;
            }

            // Countdown starts at 0, so the label also reads "---" before the first tick or when
            // StartTimer was never called.
            return Countdown != 0 ? $"~{Countdown}s" : "---";
        }
    }

    /// <summary>
    /// Example: a Total of 12.5 gives "$12.50"; a null Total leaves just "$".
    /// </summary>
    public string PriceLabel => Item.Status switch
    {
        FixOrderStatus.PendingNew => "$" + Item.Total?.ToString("F2"),
        FixOrderStatus.New => "Credit",
        FixOrderStatus.Quoting => "Quoting",
        _ => string.Empty
    };

    public string LocateTypeHeader => Item.Status switch
    {
        FixOrderStatus.PendingNew => TypeLabel,
        FixOrderStatus.Quoting => $"{Item.Shares} {Item.Symbol}",
        FixOrderStatus.New => TypeLabel,
        _ => string.Empty
    };

    public string SharesAndSymbolHeader => Item.Status switch
    {
        FixOrderStatus.New or FixOrderStatus.PendingNew => $"{Item.Shares} {Item.Symbol}",
        _ => string.Empty,
    };

    public string LocatePriceHeader => Item.Status switch
    {
        FixOrderStatus.PendingNew => $"{Item.LocatePrice} / locate",
        _ => string.Empty,
    };


    public string Symbol => Item.Symbol;
    public int Shares => Item.AbsShares;
    /// <summary>
    /// Pending cancel or replace shows Unavailable. Negative Shares show remaining over absolute,
    /// e.g. -1500 with 200 left reads "200/1,500"; otherwise the label is the absolute count, e.g.
    /// "1,500".
    /// </summary>
    public string SharesLabel
    {
        get => Item.Status is FixOrderStatus.PendingCancel or FixOrderStatus.PendingReplace
            ? "Unavailable"
            : Item.Shares < 0
            ? $"{Item.RemainingShares:N0}/{Item.AbsShares:N0}"
            : $"{Item.AbsShares:N0}";
    }
    public decimal? Price => Item.LocatePrice;
    public decimal? Total => Item.Total;
    public DateTime Time => Item.Time;
    public string TypeLabel => LocateUtils.LocateTypeToStringConverter(Item.Type);
    public string PendingStatusLabel
    {
        get
        {
            return Item.Status == FixOrderStatus.New ? "Credit" : Item.Status.ToString();
        }
    }


    [RelayCommand]
    private async Task Cancel()
    {
        // The buttons stay disabled after the request finishes or fails, until the cooldown
        // callback re-enables them. The spinner is not hidden here.
        ButtonEnable = false;
        _buttonCooldown.Accumulate();

        ShowSpinner();

        try
        {
            await _locatorRequestService.AttemptCancel(Item.ShortListId);
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }

    [RelayCommand]
    private async Task Accept()
    {
        // Same sequence as Cancel, but the request accepts the quote for this ShortListId.
        ButtonEnable = false;
        _buttonCooldown.Accumulate();

        ShowSpinner();

        try
        {
            await _locatorRequestService.AttemptAccept(Item.ShortListId);
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }

    private void ShowSpinner()
    {
        if (IsSpinnerVisible) return;

        IsSpinnerVisible = true;
    }

    public void Dispose()
    {
        // Stopping first keeps OnTick from running again once the row is disposed.
        _timer.Stop();
        _timer.Tick -= OnTick;

        _buttonCooldown.Dispose();
    }
}

/*
 * Holds the editable values for every hotkey action in one observable object, and moves them
 * between that object and a Hotkey. LoadFrom first restores every field through ResetDefaults and
 * then reads only the values that belong to the hotkey's own action. ApplyTo clears the hotkey's
 * values and writes back only those for the chosen action, leaving most "no change" or zero values
 * out. Generated change hooks keep the linked values consistent: a new Side re-signs the max
 * position and exposure text, and a new OrderType applies the trailing-stop and range rules. Other
 * hooks re-raise notifications for the computed visibility, label and unit properties that the
 * view binds to.
 */
using System;
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.DataManager;
using caltaVan.UI.HotKeysForm.Entities;
using RalvoLio.BaseClasses.Utils;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Enums;
using LiquidateSecurityType = caltaVan.UI.HotKeysForm.Entities.LiquidateSecurityType;
using OrderSelectionType = caltaVan.UI.HotKeysForm.Entities.OrderSelectionType;

namespace caltaVan.UI.HotKeyControls;

/// <summary>
/// Observable state for the unified hotkey editor (Order Action, Trade/Setup Order,
/// Liquidate All/Symbol, Symbol Locate). Values are loaded from and applied back to
/// the underlying <see cref="Hotkey"/> entity.
/// </summary>
public partial class HotKeyEditorState : ObservableObject
{
    // ---------------------------
    // Order Action (AllOrders / SymbolOrders)
    // ---------------------------

    [ObservableProperty]
    private OrderSelectionType _orderSelection;

    [ObservableProperty]
    private string _orderAction = "Cancel Order";

    [ObservableProperty]
    private bool _orderActionGlobal;

    /// <summary>
    /// The starting value is copied from the global confirm setting when the object is built.
    /// ResetDefaults reads that setting again, so a change to it shows up on the next load.
    /// </summary>
    [ObservableProperty]
    private bool _orderActionConfirm = DataManager.DataManager.IsConfirmOrderPlacement;

    // ---------------------------
    // Trade / Setup order
    // ---------------------------

    [ObservableProperty]
    private SidesType _side;

    [ObservableProperty]
    private QuantityType _quantityType;

    [ObservableProperty]
    private double _quantity;

    [ObservableProperty]
    private int _displayQuantity;

    /// <summary>
    /// NotSet stands for "no change": ApplyTo then writes no order type and no trail values.
    /// </summary>
    [ObservableProperty]
    private FixOrderType _orderType = FixOrderType.NotSet;

    /// <summary>
    /// "&lt;No Change&gt;" is a marker value. ApplyTo skips writing the pegged instructions, route
    /// and time in force when they are empty or equal to this marker.
    /// </summary>
    [ObservableProperty]
    private string _peggedInstructions = "<No Change>";

    [ObservableProperty]
    private string _route = "<No Change>";

    [ObservableProperty]
    private string _timeInForce = "<No Change>";

    [ObservableProperty]
    private PriceType _priceSource;

    [ObservableProperty]
    private decimal _priceOffset;

    [ObservableProperty]
    private PriceType _stopPriceSource;

    [ObservableProperty]
    private decimal _stopPriceOffset;

    /// <summary>
    /// Kept as text so that empty means no limit. For SellShort the sign is negative, as set by
    /// SetupOrderMaxPosition and NormalizeMaxPositionExposureForSide. ApplyTo always writes the
    /// text, even when it is empty.
    /// </summary>
    [ObservableProperty]
    private string _maxPosition = string.Empty;

    [ObservableProperty]
    private string _maxExposure = string.Empty;

    [ObservableProperty]
    private bool _autoSendOrder;

    [ObservableProperty]
    private bool _orderConfirm = DataManager.DataManager.IsConfirmOrderPlacement;

    [ObservableProperty]
    private double _trailAmount;

    /// <summary>
    /// ApplyTo stores this and TrailAmount only for a TrailingStop order type. For any other type
    /// LoadFrom finds this value missing and falls back to "Dollar".
    /// </summary>
    [ObservableProperty]
    private string _trailOffsetType = "Dollar";

    // ---------------------------
    // Liquidate All / Symbol
    // ---------------------------

    [ObservableProperty]
    private decimal _liquidateQtyPct = 100m;

    /// <summary>
    /// ApplyTo saves the liquidate route under the same Route value name as the order route.
    /// Because each save clears the hotkey first, only the current action's route is ever stored.
    /// </summary>
    [ObservableProperty]
    private string _liquidateRoute = "<No Change>";

    [ObservableProperty]
    private bool _liquidateGlobal;

    [ObservableProperty]
    private bool _liquidateConfirm = DataManager.DataManager.IsConfirmOrderPlacement;

    /// <summary>
    /// ApplyTo writes this only for LiquidateAll.
    /// </summary>
    [ObservableProperty]
    private LiquidateSecurityType _liquidateSecurityType = LiquidateSecurityType.StocksOnly;

    // ---------------------------
    // Symbol Locate
    // ---------------------------

    [ObservableProperty]
    private SymbolLocateQuantityType _symbolLocateQuantityType = SymbolLocateQuantityType.Shares;

    [ObservableProperty]
    private double _locateQuantity = 100;

    /// <summary>
    /// Holds the integer value of a HotkeyLocateAction. The field starts at 0, and ResetDefaults
    /// then sets it to ShowList.
    /// </summary>
    [ObservableProperty]
    private int _locateAction;

    /// <summary>
    /// Takes the unit text from the enum's GetEnumUnits extension and uses "Quantity" when that
    /// returns null.
    /// </summary>
    public string SymbolLocateQuantityUnits =>
        SymbolLocateQuantityType.GetEnumUnits() ?? "Quantity";

    public string SymbolLocateQuantityTooltip =>
        SymbolLocateQuantityType.GetEnumTooltip() ?? string.Empty;

    /// <summary>
    /// Only Dollar shows a prefix and only BuyPower a suffix. Shares takes whole numbers, and every
    /// other type takes decimals.
    /// </summary>
    public bool SymbolLocateQuantityUsesPrefix => SymbolLocateQuantityType == SymbolLocateQuantityType.Dollar;
    public bool SymbolLocateQuantityUsesSuffix => SymbolLocateQuantityType == SymbolLocateQuantityType.BuyPower;
    public bool IsSymbolLocateQuantityShares => SymbolLocateQuantityType == SymbolLocateQuantityType.Shares;
    public bool IsSymbolLocateQuantityDecimal => !IsSymbolLocateQuantityShares;

    /// <summary>
    /// The computed locate properties have no backing fields, so a bound view refreshes them only
    /// through these notifications. Any new property derived from the locate quantity type needs a
    /// line here.
    /// </summary>
    partial void OnSymbolLocateQuantityTypeChanged(SymbolLocateQuantityType value)
    {
        OnPropertyChanged(nameof(SymbolLocateQuantityUnits));
        OnPropertyChanged(nameof(SymbolLocateQuantityTooltip));
        OnPropertyChanged(nameof(SymbolLocateQuantityUsesPrefix));
        OnPropertyChanged(nameof(SymbolLocateQuantityUsesSuffix));
        OnPropertyChanged(nameof(IsSymbolLocateQuantityShares));
        OnPropertyChanged(nameof(IsSymbolLocateQuantityDecimal));
    }

    // ---------------------------
    // Defaults + persistence
    // ---------------------------

    /// <summary>
    /// Resets all fields to their defaults. Called at the top of <see cref="LoadFrom"/>
    /// so repeated loads never keep stale values.
    /// </summary>
    public void ResetDefaults()
    {
        OrderSelection = OrderSelectionType.FirstOrder;
        OrderAction = "Cancel Order";
        OrderActionGlobal = false;
        OrderActionConfirm = DataManager.DataManager.IsConfirmOrderPlacement;

        // Each assignment goes through the generated setter, which runs the matching change hook
        // only when the value actually differs. Side becomes NoChange here, so OnSideChanged
        // leaves the max position and exposure signs alone. OrderType becomes NotSet, so
        // OnOrderTypeChanged forces no price values.
        Side = SidesType.NoChange;
        QuantityType = QuantityType.NoChange;
        Quantity = 0;
        DisplayQuantity = 0;
        OrderType = FixOrderType.NotSet;
        PeggedInstructions = "<No Change>";
        Route = "<No Change>";
        TimeInForce = "<No Change>";
        PriceSource = PriceType.NoChange;
        PriceOffset = 0m;
        StopPriceSource = PriceType.NoChange;
        StopPriceOffset = 0m;
        MaxPosition = string.Empty;
        MaxExposure = string.Empty;
        AutoSendOrder = false;
        OrderConfirm = DataManager.DataManager.IsConfirmOrderPlacement;
        TrailAmount = 0;
        TrailOffsetType = "Dollar";

        LiquidateQtyPct = 100m;
        LiquidateRoute = "<No Change>";
        LiquidateGlobal = false;
        LiquidateConfirm = DataManager.DataManager.IsConfirmOrderPlacement;
        LiquidateSecurityType = LiquidateSecurityType.StocksOnly;

        SymbolLocateQuantityType = SymbolLocateQuantityType.Shares;
        LocateQuantity = 100;
        // Stored as an integer, so the enum value is cast.
        LocateAction = (int)HotkeyLocateAction.ShowList;
    }

    /// <summary>
    /// Loads the state from the action-relevant fields of <paramref name="hotkey"/>.
    /// </summary>
    public void LoadFrom(Hotkey hotkey)
    {
        // Resetting first means actions with no matching case below, such as the toggles, finish
        // with every field at its default.
        ResetDefaults();

        switch (hotkey.HotKeyAction)
        {
            case HotKeyAction.AllOrdersAction:
            case HotKeyAction.SymbolOrdersAction:
                OrderSelection = hotkey.GetString(HotkeyValueName.OrderSelection).ParseEnum<OrderSelectionType>();
                OrderActionGlobal = hotkey.GetBoolean(HotkeyValueName.IsGlobal);
                // Only the stored text "1" counts as true. A missing value gives false and
                // replaces the global default that ResetDefaults set.
                OrderActionConfirm = hotkey.GetString(HotkeyValueName.OrderConfirm) == "1";
                break;

            case HotKeyAction.SetupOrSendOrder:
                Side = hotkey.GetString(HotkeyValueName.Side).ParseEnum<SidesType>();
                // An empty quantity type maps to NoChange, as in ResetDefaults.
                QuantityType = string.IsNullOrEmpty(hotkey.GetString(HotkeyValueName.QuantityType))
                    ? QuantityType.NoChange
                    : hotkey.GetString(HotkeyValueName.QuantityType).AsEnum<QuantityType>(false);
                Quantity = hotkey.GetString(HotkeyValueName.Quantity).ToDouble();
                DisplayQuantity = hotkey.GetString(HotkeyValueName.DisplayQuantity).ToInt();
                // A missing or empty order type means "No change" (NotSet), as for the quantity type;
                // ParseEnum would give None, which ApplyTo stores and the ticket cannot execute.
                OrderType = string.IsNullOrEmpty(hotkey.GetString(HotkeyValueName.OrderType))
                    ? FixOrderType.NotSet
                    : hotkey.GetString(HotkeyValueName.OrderType).ParseEnum<FixOrderType>();
                PeggedInstructions = string.IsNullOrEmpty(hotkey.GetString(HotkeyValueName.PeggedInstructions))
                    ? "<No Change>"
                    : hotkey.GetString(HotkeyValueName.PeggedInstructions);
                Route = string.IsNullOrEmpty(hotkey.GetString(HotkeyValueName.Route))
                    ? "<No Change>"
                    : hotkey.GetString(HotkeyValueName.Route);
                TimeInForce = string.IsNullOrEmpty(hotkey.GetString(HotkeyValueName.TimeInForce))
                    ? "<No Change>"
                    : hotkey.GetString(HotkeyValueName.TimeInForce);
                // Both price sources are passed through Hotkey.CheckRemapPriceSource before
                // parsing, so the stored text is handled the same way for each.
                PriceSource = Hotkey.CheckRemapPriceSource(hotkey.GetString(HotkeyValueName.PriceSource)).ParseEnum<PriceType>();
                PriceOffset = hotkey.GetString(HotkeyValueName.PriceOffset).ToDecimal();
                StopPriceSource = Hotkey.CheckRemapPriceSource(hotkey.GetString(HotkeyValueName.StopPriceSource)).ParseEnum<PriceType>();
                StopPriceOffset = hotkey.GetString(HotkeyValueName.StopPriceOffset).ToDecimal();
                // Side was assigned above while these two were still empty from ResetDefaults.
                // OnSideChanged therefore had nothing to re-sign, and the loaded text keeps the
                // sign it was saved with.
                MaxPosition = hotkey.GetString(HotkeyValueName.MaxPosition);
                MaxExposure = hotkey.GetString(HotkeyValueName.MaxExposure);
                AutoSendOrder = hotkey.GetString(HotkeyValueName.AutoSendOrder) == "1";
                OrderConfirm = hotkey.GetString(HotkeyValueName.OrderConfirm) == "1";
                TrailAmount = hotkey.GetString(HotkeyValueName.TrailAmount).ToDouble();
                TrailOffsetType = string.IsNullOrEmpty(hotkey.GetString(HotkeyValueName.TrailOffsetType))
                    ? "Dollar"
                    : hotkey.GetString(HotkeyValueName.TrailOffsetType);

                // Assigning OrderType above ran OnOrderTypeChanged while the offsets still held
                // their reset values, and the price values were loaded after it. The same rules
                // are therefore applied again here. For example, a stored Range price offset of
                // -0.05 becomes 0, and a stop offset of 0.10 becomes 0.
                if (OrderType == FixOrderType.Range)
                {
                    // Range orders: price offset may not be negative and stop
                    // offset may not be positive.
                    if (PriceOffset < 0) PriceOffset = 0;
                    if (StopPriceOffset > 0) StopPriceOffset = 0;
                }
                else if (OrderType == FixOrderType.TrailingStop)
                {
                    // A trailing stop always shows Last with a zero offset, whatever was stored,
                    // matching the disabled price controls.
                    PriceSource = PriceType.Last;
                    PriceOffset = 0;
                }
                // The hooks fire only on real changes, so a load that leaves values equal to their
                // defaults would send no notifications. This call refreshes the setup-order
                // bindings in every case.
                NotifySetupOrderPresentationChanged();
                break;

            case HotKeyAction.LiquidateAll:
            case HotKeyAction.SymbolLiquidate:
                // Read as a double and converted to decimal. ApplyTo writes it back as a double.
                LiquidateQtyPct = (decimal)hotkey.GetString(HotkeyValueName.LiquidateQtyPct).ToDouble();
                LiquidateRoute = string.IsNullOrEmpty(hotkey.GetString(HotkeyValueName.Route))
                    ? "<No Change>"
                    : hotkey.GetString(HotkeyValueName.Route);
                LiquidateGlobal = hotkey.GetBoolean(HotkeyValueName.IsGlobal);
                LiquidateConfirm = hotkey.GetString(HotkeyValueName.OrderConfirm) == "1";
                // A missing security type falls back to StocksOnly (value 1, as Hotkey's description reads it). ApplyTo stores it only for
                // LiquidateAll, so a SymbolLiquidate hotkey always takes this fallback.
                LiquidateSecurityType = (LiquidateSecurityType)(hotkey.GetInt(HotkeyValueName.LiquidateSecurityType) ?? (int)LiquidateSecurityType.StocksOnly);
                break;

            case HotKeyAction.SymbolLocate:
                // An empty locate quantity type maps to Shares, the reset default.
                SymbolLocateQuantityType = string.IsNullOrEmpty(hotkey.GetString(HotkeyValueName.SymbolLocateQuantityType))
                    ? SymbolLocateQuantityType.Shares
                    : hotkey.GetString(HotkeyValueName.SymbolLocateQuantityType).AsEnum<SymbolLocateQuantityType>(false);
                LocateQuantity = hotkey.GetString(HotkeyValueName.LocateQuantity).ToDouble();
                // The action is stored as the text of its integer value, the form ApplyTo writes.
                LocateAction = hotkey.GetString(HotkeyValueName.LocateAction).ToInt();
                break;

            // ToggleMarketDepths / ToggleCharts: no fields to load.
        }
    }

    /// <summary>
    /// Writes the current state onto <paramref name="hotkey"/> for the given action.
    /// </summary>
    public void ApplyTo(Hotkey hotkey, HotKeyAction action)
    {
        // Clearing first removes values left from an earlier action or from optional fields that
        // are now skipped. A skipped field therefore reads back as missing, and LoadFrom falls
        // back to its default.
        hotkey.ClearValues();

        // The action comes from the caller, not from hotkey.HotKeyAction, so the state can be
        // saved under a newly chosen action.
        switch (action)
        {
            case HotKeyAction.AllOrdersAction:
            case HotKeyAction.SymbolOrdersAction:
                hotkey.SetString(HotkeyValueName.OrderSelection, OrderSelection.ToString());
                hotkey.SetBoolean(HotkeyValueName.IsGlobal, OrderActionGlobal);
                hotkey.SetBoolean(HotkeyValueName.OrderConfirm, OrderActionConfirm);
                break;

            case HotKeyAction.SetupOrSendOrder:
                if (Side != SidesType.NoChange) hotkey.SetString(HotkeyValueName.Side, Side.ToString());
                // The quantity type is always written, even when it is NoChange. The quantity
                // itself is written only when it is positive.
                hotkey.SetString(HotkeyValueName.QuantityType, QuantityType.ToString());

                if (Quantity > 0) hotkey.SetDouble(HotkeyValueName.Quantity, Quantity);
                if (DisplayQuantity > 0) hotkey.SetInt(HotkeyValueName.DisplayQuantity, DisplayQuantity);

                // Trail values are stored only together with a TrailingStop order type.
                if (OrderType != FixOrderType.NotSet)
                {
                    hotkey.SetString(HotkeyValueName.OrderType, OrderType.ToString());
                    if (OrderType == FixOrderType.TrailingStop)
                    {
                        hotkey.SetDouble(HotkeyValueName.TrailAmount, TrailAmount);
                        hotkey.SetString(HotkeyValueName.TrailOffsetType, TrailOffsetType);
                    }
                }

                if (!string.IsNullOrEmpty(PeggedInstructions) && PeggedInstructions != "<No Change>")
                    hotkey.SetString(HotkeyValueName.PeggedInstructions, PeggedInstructions);

                if (!string.IsNullOrEmpty(Route) && Route != "<No Change>")
                {
                    // Strip the "??? " prefix before persisting.
                    hotkey.SetString(HotkeyValueName.Route, WithoutUnavailableMark(Route));
                }

                if (!string.IsNullOrEmpty(TimeInForce) && TimeInForce != "<No Change>")
                    hotkey.SetString(HotkeyValueName.TimeInForce, TimeInForce);

                // Sources equal to NoChange and offsets of exactly zero are left out. Offsets are
                // converted from decimal to double for storage.
                if (PriceSource != PriceType.NoChange) hotkey.SetString(HotkeyValueName.PriceSource, PriceSource.ToString());
                if (PriceOffset != 0m) hotkey.SetDouble(HotkeyValueName.PriceOffset, (double)PriceOffset);

                if (StopPriceSource != PriceType.NoChange) hotkey.SetString(HotkeyValueName.StopPriceSource, StopPriceSource.ToString());
                if (StopPriceOffset != 0m) hotkey.SetDouble(HotkeyValueName.StopPriceOffset, (double)StopPriceOffset);

                // Always written, even when empty.
                hotkey.SetString(HotkeyValueName.MaxPosition, MaxPosition);
                hotkey.SetString(HotkeyValueName.MaxExposure, MaxExposure);
                // The confirm flag is saved only when auto-send is on, so with auto-send off
                // LoadFrom reads it back as false.
                if (AutoSendOrder)
                {
                    hotkey.SetBoolean(HotkeyValueName.AutoSendOrder, true);
                    hotkey.SetBoolean(HotkeyValueName.OrderConfirm, OrderConfirm);
                }
                break;

            case HotKeyAction.LiquidateAll:
            case HotKeyAction.SymbolLiquidate:
                // A percent outside the range from just above 0 up to 100 writes nothing for the
                // liquidate action. For example, both 0 and 150 leave the cleared hotkey without
                // liquidate values.
                if (LiquidateQtyPct > 0 && LiquidateQtyPct <= 100)
                {
                    hotkey.SetDouble(HotkeyValueName.LiquidateQtyPct, (double)LiquidateQtyPct);
                    // The "??? " prefix of a route no longer offered is stripped, as for the order route.
                    if (!string.IsNullOrEmpty(LiquidateRoute) && !LiquidateRoute.Equals("<No Change>"))
                        hotkey.SetString(HotkeyValueName.Route, WithoutUnavailableMark(LiquidateRoute));
                    hotkey.SetBoolean(HotkeyValueName.IsGlobal, LiquidateGlobal);
                    hotkey.SetBoolean(HotkeyValueName.OrderConfirm, LiquidateConfirm);
                    if (action == HotKeyAction.LiquidateAll)
                        hotkey.SetInt(HotkeyValueName.LiquidateSecurityType, (int)LiquidateSecurityType);
                }
                break;

            case HotKeyAction.SymbolLocate:
                // All three locate values are always written, with no "no change" skipping.
                hotkey.SetString(HotkeyValueName.SymbolLocateQuantityType, SymbolLocateQuantityType.ToString());
                hotkey.SetDouble(HotkeyValueName.LocateQuantity, LocateQuantity);
                hotkey.SetString(HotkeyValueName.LocateAction, LocateAction.ToString());
                break;

            // ToggleMarketDepths / ToggleCharts: nothing to apply.
        }
    }

    // ---------------------------
    // Computed properties used by SetupOrder presentational binds
    // ---------------------------

    public bool IsSetupOrderQuantityVisible => QuantityType != QuantityType.NoChange;
    /// <summary>
    /// Shares takes whole numbers. Every other visible quantity type takes decimals.
    /// </summary>
    public bool IsSetupOrderQuantityShares => QuantityType == QuantityType.Shares;
    public bool IsSetupOrderQuantityDecimal => IsSetupOrderQuantityVisible && !IsSetupOrderQuantityShares;

    /// <summary>
    /// A numeric view of the MaxPosition text. The getter returns the absolute value, and the
    /// setter adds the sign for the side. For example, setting 500 with SellShort stores "-500",
    /// and the getter still returns 500. Any value below 1 clears the text, which means no limit.
    /// </summary>
    public int SetupOrderMaxPosition
    {
        get => string.IsNullOrEmpty(MaxPosition) ? 0 : Math.Abs(ConvertUtils.ToInt(MaxPosition));
        set
        {
            if (value < 1)
            {
                MaxPosition = string.Empty;
                return;
            }
            MaxPosition = Side == SidesType.SellShort ? (-value).ToString(System.Globalization.CultureInfo.InvariantCulture) : value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Works like SetupOrderMaxPosition but for exposure. For example, setting 2500.5 with
    /// SellShort goes through double and stores "-2500.5". Zero or negative values clear the text.
    /// </summary>
    public decimal SetupOrderMaxExposure
    {
        get => string.IsNullOrEmpty(MaxExposure) ? 0m : (decimal)Math.Abs(ConvertUtils.ToDouble(MaxExposure));
        set
        {
            if (value <= 0)
            {
                MaxExposure = string.Empty;
                return;
            }
            MaxExposure = Side == SidesType.SellShort ? (-(double)value).ToString(System.Globalization.CultureInfo.InvariantCulture) : value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Percentage-based quantity types show "%", Dollar shows "$", and Shares and NoChange show
    /// nothing.
    /// </summary>
    public string SetupOrderQuantitySuffix => QuantityType switch
    {
        QuantityType.Position or QuantityType.BuyPower or QuantityType.LocateAvailable => "%",
        QuantityType.Dollar => "$",
        _ => string.Empty
    };

    /// <summary>
    /// Max position and exposure apply only to Buy and SellShort, the two sides that
    /// NormalizeMaxPositionExposureForSide re-signs.
    /// </summary>
    public bool IsSetupOrderMaxPositionVisible => Side is SidesType.Buy or SidesType.SellShort;
    public bool IsSetupOrderAutoSendVisible => Side != SidesType.NoChange;
    /// <summary>
    /// Confirm is shown only when auto-send is both visible and on, which matches ApplyTo saving
    /// OrderConfirm only with AutoSendOrder.
    /// </summary>
    public bool IsSetupOrderConfirmVisible => IsSetupOrderAutoSendVisible && AutoSendOrder;
    public bool IsSetupOrderPeggedVisible => OrderType == FixOrderType.Pegged;
    public bool IsSetupOrderTrailVisible => OrderType == FixOrderType.TrailingStop;

    /// <summary>
    /// The price source is hidden when no order type is set and for the listed types that are not
    /// priced by this field.
    /// </summary>
    public bool IsSetupOrderPriceSourceVisible =>
        OrderType != FixOrderType.NotSet &&
        OrderType is not (FixOrderType.Market or FixOrderType.Stop or FixOrderType.MarketOnClose or FixOrderType.LimitOnClose);

    /// <summary>
    /// A stop price source appears for stop-based orders and for Range, where it serves as the low
    /// bound.
    /// </summary>
    public bool IsSetupOrderStopPriceSourceVisible =>
        OrderType is FixOrderType.StopLimit or FixOrderType.Stop or FixOrderType.Range;

    public bool IsSetupOrderRangeOrder => OrderType == FixOrderType.Range;

    /// <summary>
    /// For Range the price fields act as the high and low bounds. This is why the range rule keeps
    /// the high offset at zero or above and the low offset at zero or below.
    /// </summary>
    public string SetupOrderPriceSourceLabel => IsSetupOrderRangeOrder ? "High Price Source" : "Price Source";
    public string SetupOrderStopPriceSourceLabel => IsSetupOrderRangeOrder ? "Low Price Source" : "Stop Price Source";
    public string SetupOrderPriceOffsetLabel => IsSetupOrderRangeOrder ? "High Price Offset" : "Price Offset";
    public string SetupOrderStopPriceOffsetLabel => IsSetupOrderRangeOrder ? "Low Price Offset" : "Stop Offset";

    /// <summary>
    /// For trailing stops these controls are disabled because OnOrderTypeChanged and LoadFrom fix
    /// them at Last and 0.
    /// </summary>
    public bool IsSetupOrderPriceSourceEnabled => OrderType != FixOrderType.TrailingStop;
    public bool IsSetupOrderPriceOffsetEnabled => OrderType != FixOrderType.TrailingStop;

    /// <summary>
    /// Re-raises change notifications for the computed properties of the
    /// SetupOrder presentational group.
    /// </summary>
    public void NotifySetupOrderPresentationChanged()
    {
        // None of these computed properties has its own backing field, so a new setup-order
        // computed property must be added to this list or the view will not refresh it.
        OnPropertyChanged(nameof(IsSetupOrderQuantityVisible));
        OnPropertyChanged(nameof(IsSetupOrderQuantityShares));
        OnPropertyChanged(nameof(IsSetupOrderQuantityDecimal));
        OnPropertyChanged(nameof(SetupOrderQuantitySuffix));
        OnPropertyChanged(nameof(IsSetupOrderMaxPositionVisible));
        OnPropertyChanged(nameof(IsSetupOrderAutoSendVisible));
        OnPropertyChanged(nameof(IsSetupOrderConfirmVisible));
        OnPropertyChanged(nameof(IsSetupOrderPeggedVisible));
        OnPropertyChanged(nameof(IsSetupOrderTrailVisible));
        OnPropertyChanged(nameof(IsSetupOrderPriceSourceVisible));
        OnPropertyChanged(nameof(IsSetupOrderStopPriceSourceVisible));
        OnPropertyChanged(nameof(IsSetupOrderRangeOrder));
        OnPropertyChanged(nameof(SetupOrderPriceSourceLabel));
        OnPropertyChanged(nameof(SetupOrderStopPriceSourceLabel));
        OnPropertyChanged(nameof(SetupOrderPriceOffsetLabel));
        OnPropertyChanged(nameof(SetupOrderStopPriceOffsetLabel));
        OnPropertyChanged(nameof(IsSetupOrderPriceSourceEnabled));
        OnPropertyChanged(nameof(IsSetupOrderPriceOffsetEnabled));
    }

    /// <summary>
    /// Re-signs first, so the text-changed hooks update SetupOrderMaxPosition and
    /// SetupOrderMaxExposure before the presentation refresh runs.
    /// </summary>
    partial void OnSideChanged(SidesType value)
    {
        NormalizeMaxPositionExposureForSide(value);
        NotifySetupOrderPresentationChanged();
    }

    private void NormalizeMaxPositionExposureForSide(SidesType side)
    {
        switch (side)
        {
            // For example, with Buy a MaxPosition of "-200" becomes "200". With SellShort a
            // MaxExposure of "1000" becomes "-1000".
            case SidesType.Buy:
                MaxPosition = NormalizeSignedIntegerText(MaxPosition, positive: true);
                MaxExposure = NormalizeSignedDecimalText(MaxExposure, positive: true);
                break;
            case SidesType.SellShort:
                MaxPosition = NormalizeSignedIntegerText(MaxPosition, positive: false);
                MaxExposure = NormalizeSignedDecimalText(MaxExposure, positive: false);
                break;
            // Sell / NoChange: signs are left as entered.
        }
    }

    /// <summary>A route no longer offered is shown as "??? ROUTE"; the route itself is what is saved.</summary>
    private static string WithoutUnavailableMark(string route) =>
        route.StartsWith("??? ", StringComparison.Ordinal) ? route["??? ".Length..] : route;

    /// <summary>
    /// Parses the text as an integer and rewrites it with the required sign in invariant form. A
    /// value of zero becomes empty, meaning no limit. For example, "-300" with positive set gives
    /// "300", and "300" without it gives "-300".
    /// </summary>
    private static string NormalizeSignedIntegerText(string text, bool positive)
    {
        if (string.IsNullOrEmpty(text)) return string.Empty;
        var value = ConvertUtils.ToInt(text);
        if (value == 0) return string.Empty;
        if (positive && value < 0) return (-value).ToString(System.Globalization.CultureInfo.InvariantCulture);
        if (!positive && value > 0) return (-value).ToString(System.Globalization.CultureInfo.InvariantCulture);
        return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The decimal form of NormalizeSignedIntegerText, parsed through double. For example,
    /// "1500.25" with positive false gives "-1500.25", and "0" gives empty.
    /// </summary>
    private static string NormalizeSignedDecimalText(string text, bool positive)
    {
        if (string.IsNullOrEmpty(text)) return string.Empty;
        var value = ConvertUtils.ToDouble(text);
        if (value == 0d) return string.Empty;
        if (positive && value < 0) return (-value).ToString(System.Globalization.CultureInfo.InvariantCulture);
        if (!positive && value > 0) return (-value).ToString(System.Globalization.CultureInfo.InvariantCulture);
        return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The quantity type decides the visibility, whole-number mode and suffix of the quantity
    /// field.
    /// </summary>
    partial void OnQuantityTypeChanged(QuantityType value) => NotifySetupOrderPresentationChanged();

    /// <summary>
    /// These rules also run in LoadFrom after the offsets are loaded, because during a load this
    /// hook fires before those values are read. Trailing stop pins the price to Last with no
    /// offset, and Range clamps the offsets toward zero.
    /// </summary>
    partial void OnOrderTypeChanged(FixOrderType value)
    {
        if (value == FixOrderType.TrailingStop)
        {
            PriceSource = PriceType.Last;
            PriceOffset = 0m;
        }
        if (value == FixOrderType.Range)
        {
            if (PriceOffset < 0) PriceOffset = 0;
            if (StopPriceOffset > 0) StopPriceOffset = 0;
        }
        NotifySetupOrderPresentationChanged();
    }

    /// <summary>
    /// These keep the numeric wrappers in step whenever the text changes, whether it is typed,
    /// loaded or re-signed by a side change.
    /// </summary>
    partial void OnMaxPositionChanged(string value) => OnPropertyChanged(nameof(SetupOrderMaxPosition));
    partial void OnMaxExposureChanged(string value) => OnPropertyChanged(nameof(SetupOrderMaxExposure));

    /// <summary>
    /// Auto-send controls whether the confirm option is shown.
    /// </summary>
    partial void OnAutoSendOrderChanged(bool value) => NotifySetupOrderPresentationChanged();
}

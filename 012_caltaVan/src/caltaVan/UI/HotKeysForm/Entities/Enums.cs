/*
 * Enums for hotkey definitions: the actions a hotkey can trigger, its scope, and the named values
 * an action carries. Display text comes from Description attributes, and the GlobalHotKey
 * attribute marks the global actions.
 */
namespace caltaVan.UI.HotKeysForm.Entities;

using System.ComponentModel;

using BaseClasses.Reflection;

using caltaVan.UI.HotKeyControls.HotKeyDeck;
using Trader.Common.Services.HotKeys;

/// <summary>
/// Actions are grouped by explicit number: global ones from 101 with the GlobalHotKey attribute,
/// order ones from 201. Because the values are explicit, adding a member keeps every existing
/// action's number.
/// </summary>
public enum HotKeyAction
{
    [Description("Select One...")]
    SelectOne = 0,

    [Description("Toggle Market Depths")]
    [GlobalHotKey]
    ToggleMarketDepths = 101,

    [Description("Toggle Charts")]
    [GlobalHotKey]
    ToggleCharts = 102,

    [Description("All Orders Action")]
    [GlobalHotKey]
    AllOrdersAction = 103,

    [Description("Liquidate All")]
    [GlobalHotKey]
    LiquidateAll = 104,

    [Description("Symbol Locate")]
    [GlobalHotKey]
    SymbolLocate = 105,

    /// <summary>
    /// Sentinel without Description or GlobalHotKey; together with EndOfOrders (299) it closes the
    /// 1xx and 2xx blocks.
    /// </summary>
    EndOfGlobal = 199,

    [Description("Setup Or Send Order")]
    SetupOrSendOrder = 201,

    [Description("Symbol Orders Action")]
    SymbolOrdersAction = 203,

    [Description("Symbol Liquidate")]
    SymbolLiquidate = 204,

    EndOfOrders = 299,
}

/// <summary>
/// Scope of a hotkey, from OS-wide down to a single window, with implicit values 0 to 2.
/// </summary>
public enum HotkeyType
{
    OSSystemWide,
    Application,
    Window
}

/// <summary>
/// Numbered implicitly from 0, so inserting a member renumbers all later ones; members without
/// Description, such as Side, Quantity and Route, have no display-text attribute.
/// </summary>
public enum HotkeyValueName
{
    Side,
    [Description("Order Type")]
    OrderType,
    [Description("Price Source")]
    PriceSource,
    [Description("Stop Price Source")]
    StopPriceSource,
    Quantity,
    [Description("Liquidate Qty Pct")]
    LiquidateQtyPct,
    Route,
    [Description("Time In Force")]
    TimeInForce,
    [Description("Price Offset")]
    PriceOffset,
    [Description("Stop Price Offset")]
    StopPriceOffset,
    [Description("Quantity Type")]
    QuantityType,
    [Description("Symbol Locate Quantity Type")]
    SymbolLocateQuantityType,
    [Description("Pegged Instructions")]
    PeggedInstructions,
    [Description("Order Selection")]
    OrderSelection,
    [Description("Auto Send Order")]
    AutoSendOrder,
    [Description("Order Confirm")]
    OrderConfirm,
    [Description("Is Global")]
    IsGlobal,
    [Description("Liquidate Security Type")]
    LiquidateSecurityType,
    [Description("Display Quantity")]
    DisplayQuantity,
    [Description("Max Position")] 
    MaxPosition,
    [Description("Max Exposure")] 
    MaxExposure,
    [Description("Trail Amount")] 
    TrailAmount,
    [Description("Trail Offset Type")] 
    TrailOffsetType,
    LocateQuantity,
    LocateAction
}

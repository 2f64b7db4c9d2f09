/*
 * Wraps a Hotkey for display in a grid and turns it into an order-settings snapshot when run. The
 * constructor reads the button colors and font from the hotkey's HotKeyButtonPrimitive once and
 * keeps them in fields. The font is converted to WPF size, weight and style. Label, IsAutoSend and
 * OrderConfirm read the hotkey again on each access. Execute starts the optional callback and,
 * without waiting for it, returns a HotkeyExecutionResult built from the hotkey's current values.
 */
using caltaVan.UI.HotKeysForm.Entities;
using caltaVan.UI.Ticket;
using caltaVan.UI.Util;
using BaseUtils;
using System.Windows;

namespace caltaVan.Services.HotKeys;

/// <summary>
/// HotKey adapter implementation for grid display.
/// Does not contain business logic - provides data for grid display.
/// </summary>
public sealed class HotKeyAdapter : IHotKey
{
    private int _column;

    private int _row;

    private readonly Hotkey _hotKey;

    private readonly Func<Hotkey, Task<bool>>? _executeCallback;

    private string? _background;

    private string? _foreground;

    private double _fontSize;

    private FontWeight _fontWeight;

    private FontStyle _fontStyle;

    public HotKeyAdapter(
        Hotkey hotkey,
        Func<Hotkey, Task<bool>>? executeCallback,
        int column = 0,
        int row = 0)
    {
        // A null hotkey throws here, but the callback may be null; in that case Execute only
        // builds the result.
        _hotKey = hotkey ?? throw new ArgumentNullException(nameof(hotkey));
        _executeCallback = executeCallback;
        _column = column;
        _row = row;
        // The colors are copied at construction, so the adapter keeps these strings even if the
        // primitive changes later; with no primitive both stay null.
        _background = hotkey.HotKeyButtonPrimitive?.BackColorString;
        _foreground = hotkey.HotKeyButtonPrimitive?.ForeColorString;

        ResolveFont(hotkey.HotKeyButtonPrimitive?.FontString);
    }

    /// <summary>
    /// Falls back from caption to description to name. For example, with no primitive and a null
    /// description it shows Name, and it shows an empty string if all three are null.
    /// </summary>
    public string Label => _hotKey.HotKeyButtonPrimitive?.Caption ?? _hotKey.Description ?? _hotKey.Name ?? string.Empty;

    /// <summary>
    /// These are read from the hotkey on every access, unlike the cached color and font fields.
    /// </summary>
    public bool IsAutoSend => _hotKey.GetBoolean(HotkeyValueName.AutoSendOrder);
    public bool OrderConfirm => _hotKey.GetBoolean(HotkeyValueName.OrderConfirm);

    /// <summary>
    /// Token to provide access to the underlying Hotkey for execution.
    /// </summary>
    public Hotkey UnderlyingHotkey => _hotKey;

    public int Row => _row;
    public int Column => _column;

    public string? Background => _background;

    public string? Foreground => _foreground;

    public double FontSize => _fontSize;
    public FontWeight FontWeight => _fontWeight;

    public FontStyle FontStyle => _fontStyle;

    private void ResolveFont(string? fontString)
    {
        // The deserialized font is only read for its size and flags, and the using statement
        // disposes it before the method returns.
        using var font = HotKeysUtility.FontDeserializeFromString(fontString);
        if (font is null)
        {
            // When no font comes back, the adapter uses a 9-point size converted through
            // ToWpfFontSize, with normal weight and style.
            _fontSize = HotKeysUtility.ToWpfFontSize(9.0);
            _fontWeight = FontWeights.Normal;
            _fontStyle = FontStyles.Normal;
            return;
        }

        _fontSize = HotKeysUtility.ToWpfFontSize(HotKeysUtility.GetFontPointSize(font));
        // Only the Bold and Italic flags are carried over; any other font style ends up as Normal.
        _fontWeight = font.Bold ? FontWeights.Bold : FontWeights.Normal;
        _fontStyle = font.Italic ? FontStyles.Italic : FontStyles.Normal;
    }

    public IHotKeyExecutionResult? Execute()
    {
        // The callback's task is discarded, so Execute neither waits for it nor sees its bool
        // result or its exceptions.
        _ = _executeCallback?.Invoke(_hotKey);

        // The snapshot is taken from the hotkey's values at the moment of execution, not at
        // construction.
        return new HotkeyExecutionResult(_hotKey);
    }
}

// Stands outside HotKeyAdapter, whose font fields are WPF types, so it loads without WPF.
internal sealed class HotkeyExecutionResult : IHotKeyExecutionResult
{
    /// <summary>
    /// Snapshot of the hotkey's order settings at execution time; a blank or unknown order type
    /// (the editor's "No Change") becomes Undefined, which the ticket reads as no order type.
    /// </summary>
    public HotkeyExecutionResult(Hotkey hotkey)
    {
        string orderType = hotkey.GetString(HotkeyValueName.OrderType);
        // Enum.TryParse here matches case-sensitively and also accepts numeric text.
        OrderType = !string.IsNullOrEmpty(orderType)
            && Enum.TryParse(orderType, out RalvoLio.FixAPI.Enums.FixOrderType parsed)
                ? parsed
                : RalvoLio.FixAPI.Enums.FixOrderType.Undefined;

        // The stored price-source text passes through Hotkey.CheckRemapPriceSource before it is
        // parsed into PriceType; the stop price source uses the same path.
        PriceSource = EnumUtils.ParseEnum<PriceType>(Hotkey.CheckRemapPriceSource(hotkey.GetString(HotkeyValueName.PriceSource)));
        PriceSourceOffset = ConvertUtils.ToDecimal(hotkey.GetString(HotkeyValueName.PriceOffset), 0);
        StopPriceSource = EnumUtils.ParseEnum<PriceType>(Hotkey.CheckRemapPriceSource(hotkey.GetString(HotkeyValueName.StopPriceSource)));
        StopPriceOffset = ConvertUtils.ToDecimal(hotkey.GetString(HotkeyValueName.StopPriceOffset), 0);
        // Side, Route and TimeInForce are passed on as raw strings, without parsing.
        Side = hotkey.GetString(HotkeyValueName.Side);
        Route = hotkey.GetString(HotkeyValueName.Route);
        TimeInForce = hotkey.GetString(HotkeyValueName.TimeInForce);
        Quantity = ConvertUtils.ToInt(hotkey.GetString(HotkeyValueName.Quantity), 0);
        DisplayQuantity = ConvertUtils.ToInt(hotkey.GetString(HotkeyValueName.DisplayQuantity), 0);
        MaxPosition = ConvertUtils.ToInt(hotkey.GetString(HotkeyValueName.MaxPosition), 0);
        MaxExposure = ConvertUtils.ToDecimal(hotkey.GetString(HotkeyValueName.MaxExposure), 0);
        string quantityTypeString = hotkey.GetString(HotkeyValueName.QuantityType);
        // An empty quantity type becomes Shares; any other text is parsed case-sensitively through
        // AsEnum.
        QuantityType = string.IsNullOrEmpty(quantityTypeString)
            ? QuantityType.Shares
            : quantityTypeString.AsEnum<QuantityType>(ignoreCase: false);
    }

    public RalvoLio.FixAPI.Enums.FixOrderType OrderType { get; }
    public PriceType PriceSource { get; }
    public decimal PriceSourceOffset { get; }
    public PriceType StopPriceSource { get; }
    public decimal StopPriceOffset { get; }
    public string? Side { get; }
    public string? Route { get; }
    public string? TimeInForce { get; }
    public int Quantity { get; }
    public QuantityType QuantityType { get; }
    public int DisplayQuantity { get; }
    public int MaxPosition { get; }
    public decimal MaxExposure { get; }
}

/*
 * Describes a hot key button: its label, auto-send and confirmation flags, grid row and column,
 * and text styling. Execute returns an IHotKeyExecutionResult holding the order it builds: the
 * order type, price and stop price sources with offsets, side, route, time in force, quantity with
 * its type, display quantity, and maximum position and exposure.
 */
using System.Windows;
using RalvoLio.FixAPI.Enums;
using caltaVan.UI.HotKeysForm.Entities;

namespace caltaVan.UI.Ticket;

public interface IHotKey {
  string Label { get; }
  bool IsAutoSend { get; }
  bool OrderConfirm { get; }

  IHotKeyExecutionResult Execute();

  public int Row { get; }
  public int Column { get; }
  public string Background { get; }
  public string Foreground { get; }
  public double FontSize { get; }
  public FontWeight FontWeight { get; }
  public FontStyle FontStyle { get; }
}

public interface IHotKeyExecutionResult {
  FixOrderType OrderType { get; }

  PriceType PriceSource { get; }
  decimal PriceSourceOffset { get; }

  PriceType StopPriceSource { get; }
  decimal StopPriceOffset { get; }

  string Side { get; }
  string Route { get; }
  string TimeInForce { get; }
  int Quantity { get; }
  QuantityType QuantityType { get; }
  int DisplayQuantity { get; }

  int MaxPosition { get; }
  decimal MaxExposure { get; }
}

using caltaVan.UI.Enums;

namespace caltaVan.Context;

/// <summary>
/// Helpers for models that publish their own symbol changes into a
/// <see cref="ContextHost"/>: a client declares the host and reports here, and
/// the host decides whether that reaches other windows.
/// </summary>
public static class ContextHostPublish
{
  /// <summary>
  /// Records this client's symbol change on its host (and publishes to a linked
  /// group). <paramref name="symbol"/> is the resolved ticker; a blank value is
  /// ignored rather than clearing group state.
  /// </summary>
  public static void PublishSymbol(this IContextHostClient client, string symbol)
  {
    // A client with no host, or a blank symbol, does nothing, so typing cannot clear the group's
    // symbol.
    if (client?.ContextHost is not { } host || string.IsNullOrWhiteSpace(symbol))
    {
      return;
    }

    // updateHostSymbol false leaves the host symbol and caption as they are but still applies to
    // siblings and publishes to a linked group; the task is not awaited.
    host.ApplyFromLocalAsync(new SymbolContext(symbol, GroupSymbolChangeStatus.NoChartsRequested, allowNotices: true), updateHostSymbol: false);
  }
}

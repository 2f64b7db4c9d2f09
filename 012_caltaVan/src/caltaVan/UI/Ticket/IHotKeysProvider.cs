/*
 * Lists the hot keys, refreshing them or switching to another deck by Guid.
 */
using System;
using System.Collections.Generic;

namespace caltaVan.UI.Ticket;

public interface IHotKeysProvider {
  IReadOnlyCollection<IHotKey> HotKeys { get; }
  void Refresh();
  void SetDeck(Guid deckId);
}

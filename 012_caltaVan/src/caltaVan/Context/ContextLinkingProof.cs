/*
 * Checks group linking across hosts that share one bus, using probe children that record the last
 * symbol and how many applies they saw. Two hosts go through join, publish, receive and leave
 * steps, then a third checks fan-out to several children. Each check relies on the state the
 * earlier steps left and throws InvalidOperationException naming the broken rule.
 */
using caltaVan.UI.Enums;

namespace caltaVan.Context;

/// <summary>
/// Exercises two hosts on the 16-letter groups: joining a letter publishes
/// nothing, a lone A–A link follows, bus delivery does not echo, group x stays
/// local, and several children on one host all receive the same context.
/// </summary>
internal static class ContextLinkingProof
{
  public static async Task VerifyAsync()
  {
    var bus = new ContextMessageBus();
    var left = new Probe();
    var right = new Probe();

    using var hostA = new ContextHost(bus);
    using var hostB = new ContextHost(bus);
    // Probes are not SymbolViewModel instances and the host symbol is empty, so SetChildren seeds
    // and applies nothing.
    hostA.SetChildren(new[] { left });
    hostB.SetChildren(new[] { right });

    hostA.LinkGroup = "A";
    // Only hostA is on A, and it drops its own delivery while publishing; hostB is still on x, so
    // IBM stays local.
    await hostA.ApplyFromLocalAsync(new SymbolContext("MSFT", GroupSymbolChangeStatus.NoChartsRequested, allowNotices: true)).ConfigureAwait(true);
    await hostB.ApplyFromLocalAsync(new SymbolContext("IBM", GroupSymbolChangeStatus.NoChartsRequested, allowNotices: true)).ConfigureAwait(true);

    // Setting the letter only resubscribes, so both probes must keep their symbols.
    hostB.LinkGroup = "A";
    if (!string.Equals(left.Symbol, "MSFT", StringComparison.Ordinal) ||
        !string.Equals(right.Symbol, "IBM", StringComparison.Ordinal))
    {
      throw new InvalidOperationException("Joining a letter published the joiner's symbol onto the group.");
    }

    await hostA.ApplyFromLocalAsync(new SymbolContext("ORCL", GroupSymbolChangeStatus.NoChartsRequested, allowNotices: true)).ConfigureAwait(true);
    if (!string.Equals(left.Symbol, "ORCL", StringComparison.Ordinal) ||
        !string.Equals(right.Symbol, "ORCL", StringComparison.Ordinal))
    {
      throw new InvalidOperationException("Lone A–A link did not apply to the peer host.");
    }

    // Two applies each: left got MSFT and ORCL locally, right got IBM locally and ORCL from the
    // bus.
    if (left.ApplyCount != 2 || right.ApplyCount != 2)
    {
      throw new InvalidOperationException("Bus-driven receive published back to the sender.");
    }

    // Moving to x disposes hostB's subscription without taking a new one, so hostA's MSFT reaches
    // no peer.
    hostB.LinkGroup = ContextGroups.UngroupedName;
    await hostA.ApplyFromLocalAsync(new SymbolContext("MSFT", GroupSymbolChangeStatus.NoChartsRequested, allowNotices: true)).ConfigureAwait(true);
    if (!string.Equals(left.Symbol, "MSFT", StringComparison.Ordinal) ||
        !string.Equals(right.Symbol, "ORCL", StringComparison.Ordinal))
    {
      throw new InvalidOperationException("Group x published to another host.");
    }

    var ticket = new Probe();
    var timeAndSales = new Probe();
    using var composite = new ContextHost(bus);
    // This host stays on x, so only the in-host fan-out to every child is exercised.
    composite.SetChildren(new object[] { ticket, timeAndSales });
    await composite.ApplyFromLocalAsync(new SymbolContext("IBM", GroupSymbolChangeStatus.NoChartsRequested, allowNotices: true)).ConfigureAwait(true);

    if (!string.Equals(ticket.Symbol, "IBM", StringComparison.Ordinal) ||
        !string.Equals(timeAndSales.Symbol, "IBM", StringComparison.Ordinal))
    {
      throw new InvalidOperationException("Dock compose did not apply the same context to every child.");
    }
  }

  private sealed class Probe : IContextReceiver<ISymbolContext>
  {
    public string Symbol { get; private set; } = string.Empty;
    public int ApplyCount { get; private set; }

    public Task ApplyContext(ISymbolContext context)
    {
      ApplyCount++;
      Symbol = context.Symbol ?? string.Empty;
      return Task.CompletedTask;
    }
  }
}

/*
 * Pairs a research or alarm value with a caller-supplied ulong order. Both are fixed at
 * construction.
 */
namespace RalvoLio.DataClient.Research;

public class ResearchOrAlarmEx(Subscriptions.ResearchOrAlarm researchOrAlarm, ulong order)
{
    public ulong Order { get; init; } = order;
    public Subscriptions.ResearchOrAlarm ResearchOrAlarm { get; init; } = researchOrAlarm;
}

/*
 * Urgency levels numbered one to five, so a zero default matches no name.
 */
namespace RalvoLio.Models.Algo
{
    public enum TrafixAlgoUrgency
    {
        SuperPassive = 1,
        Passive = 2,
        Moderate = 3,
        Aggressive = 4,
        SuperAggressive = 5
    }
}

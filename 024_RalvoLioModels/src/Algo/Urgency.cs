/*
 * Urgency levels numbered from zero, so SuperPassive is the default. The same names sit one lower
 * than in TrafixAlgoUrgency.
 */
using System.ComponentModel;

namespace RalvoLio.Models.Algo
{
    public enum Urgency
    {
        [Description("Super Passive")]
        SuperPassive,
        [Description("Passive")]
        Passive,
        [Description("Moderate")]
        Moderate,
        [Description("Aggressive")]
        Aggressive,
        [Description("Super Aggressive")]
        SuperAggressive
    }
}

using System;

namespace caltaVan.UI.MicrostructureFeed.Absorption
{
    /// <summary>
    /// One sample of the absorption-Strength chart series.
    /// </summary>
    public readonly record struct AbsorptionStrengthPoint(DateTime Time, double Strength);
}

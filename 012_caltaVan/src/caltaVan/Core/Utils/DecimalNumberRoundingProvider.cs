/*
 * Snaps a decimal to the nearest multiple of a positive step that lies strictly above or strictly
 * below it. The result is rounded to the step's own decimal places.
 */
namespace caltaVan.Core.Utils;

public class DecimalNumberRoundingProvider : INumberRoundingProvider<decimal>
{
    public decimal CalculateNext(decimal value, decimal step)
    {
        if (step <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(step));
        }
        // For example, value 1.23 and step 0.05 give 24.6, then ceiling 25, then 1.25. A value of
        // 1.25 is already a multiple, so one step is added and the result is 1.30.
        var multiple = Math.Ceiling(value / step) * step;
        if (multiple <= value) multiple += step;
        return Math.Round(multiple, GetDecimalPlaces(step), MidpointRounding.AwayFromZero);
    }

    public decimal CalculatePrev(decimal value, decimal step)
    {
        if (step <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(step));
        }
        var multiple = Math.Floor(value / step) * step;
        if (multiple >= value) multiple -= step;
        return Math.Round(multiple, GetDecimalPlaces(step), MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Counts the digits after the point by scaling up until no fraction is left: 0.05 becomes 0.5,
    /// then 5, giving 2.
    /// </summary>
    private static int GetDecimalPlaces(decimal value)
    {
        value = Math.Abs(value);
        int decimalPlaces = 0;

        while (value != Math.Truncate(value))
        {
            value *= 10;
            decimalPlaces++;
        }

        return decimalPlaces;
    }
}

/*
 * Moves an integer to the next or previous multiple of step, strictly past the value. Integer
 * division truncates toward zero, so positive and non-positive values use different formulas:
 * Next(7,5) is 10, Next(-7,5) is -5, and Prev(-7,5) is -10. A step of zero throws
 * DivideByZeroException.
 */
namespace caltaVan.Core.Utils;

public class IntNumberRoundingProvider : INumberRoundingProvider<int>
{
    public int CalculateNext(int value, int step)
    {
        int result;
        if (value > 0)
        {
            result = (value / step + 1) * step;
            return result != value ? result : result + step;
        }
        
        result = (value / step) * step;
        return result != value ? result : result + step;
    }

    public int CalculatePrev(int value, int step)
    {
        int result;
        if (value > 0)
        {
            result = (value / step) * step;
            return result != value ? result : result - step;
        }
        
        result = (value / step - 1) * step;
        return result != value ? result : result - step;
    }
}

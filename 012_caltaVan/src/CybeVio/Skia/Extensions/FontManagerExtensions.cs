/*
 * Picks a vertical text offset from the runtime type and the manager's font base, returning zero
 * or the negated font descent, in some cases enlarged by the default manager's size compensation.
 */
using BaseUtils.Version;

namespace CybeVio.Skia.Extensions;

public static class FontManagerExtensions
{
    public static float AdjustVerticalPosition(this FontManager fontManager, SKFontMetrics fontMetrics)
    {
        switch (ApplicationVersion.RuntimeType)
        {
            case RuntimeType.Development:
                return 0;
            
            case RuntimeType.Docker:
                if (fontManager.FontBase == FontBase.Top)
                    return -fontMetrics.Descent;
                else
                    return 0;

            case RuntimeType.WindowsTZ:
                if (fontManager.FontBase == FontBase.Top)
                    return -fontMetrics.Descent;
                else
                    return -(fontMetrics.Descent + FontManager.Default.FontSizeCompensation);

            // Ignores FontBase and reads the compensation from FontManager.Default rather than the
            // passed instance; for example a descent of 3 and a compensation of 1 give -4.
            case RuntimeType.WindowsUI:
                return -(fontMetrics.Descent + FontManager.Default.FontSizeCompensation);
            
            default:
                return 0;
        }
    }
}

/*
 * Turns a pen style into a Skia dash effect whose on and off lengths are multiples of the stroke
 * width, so each pattern keeps its proportions as lines get thicker.
 */
using CybeVio.ChartControl.ChartRenderer;

namespace CybeVio.Skia.Extensions;

public static class SkPathExtensions
{
    public static SKPathEffect ToSkPathEffect(this PenStyle penStyle, float width, float[]? dashArray = null, float phase = 0f)
    {
        switch (penStyle)
        {
            case PenStyle.Dash :
                // With width 2 this draws 8 on and 6 off; the intervals alternate on and off
                // lengths, starting at the given phase.
                return SKPathEffect.CreateDash(new[] { width * 4, width * 3 }, phase);
            
            case PenStyle.Dot:
                return SKPathEffect.CreateDash(new[] {width * 1, width * 3 }, phase);
            
            case PenStyle.DashDot:
                return SKPathEffect.CreateDash( new[] {width * 4, width * 3, width * 1, width * 3 }, phase);
            
            case PenStyle.DashDotDot: 
                return SKPathEffect.CreateDash( new[] {width * 4, width * 3, width * 1, width * 3, width * 1, width * 3 }, phase);
            
            case PenStyle.Dash11: 
                return SKPathEffect.CreateDash(new[] { width * 1, width * 1}, phase);

            // Unlisted styles share the solid case and get an empty interval array.
            default:
            case PenStyle.Solid:
                return SKPathEffect.CreateDash(Array.Empty<float>(), phase);  
                
        }
    }
}

/*
 * Fills the shared GlobalSettings table with defaults chosen by the application's runtime type,
 * from pen styles and spacing to timer-based drawing and glue points. A first branch splits
 * Staging, WebPro and Proxy from every other type, and a switch then adds per-type values on top.
 * Readers such as ChartAxis copy some settings when they are built, so this must run before those
 * objects exist for its values to reach them.
 */
using BaseUtils.Version;
using CybeVio.ChartControl;
using ChartRenderer = CybeVio.ChartControl.ChartRenderer;

namespace CybeVio.Configuration
{
    public static class ConfigureEnvironments
    {
        public static void Configure()
        {
            // Staging, WebPro and Proxy get dotted line styles, no timer-based drawing and no glue
            // points; every other runtime type takes the else branch.
            if (ApplicationVersion.RuntimeType == RuntimeType.Staging || ApplicationVersion.RuntimeType == RuntimeType.WebPro || ApplicationVersion.RuntimeType == RuntimeType.Proxy)
            {
                GlobalSettings.Settings[GlobalParameter.DaySeparatorPenStyle] = PenStyle.Dot;
                GlobalSettings.Settings[GlobalParameter.FixedHeightOffset] = 10;

                GlobalSettings.Settings[GlobalParameter.MasterSessionLine] = new StyleItem(ChartStylesType.MasterSessionLine, PenStyle.SmallDots, 1);
                GlobalSettings.Settings[GlobalParameter.SecondSessionLine] = new StyleItem(ChartStylesType.SecondSessionLine, PenStyle.SmallDots, 1);
                GlobalSettings.Settings[GlobalParameter.ChartBandLine] = new StyleItem(ChartStylesType.ChartBandLine, PenStyle.SmallDots, 1);
                GlobalSettings.Settings[GlobalParameter.SecurityLine] = new StyleItem(ChartStylesType.SecurityLine, PenStyle.Dash, 1);
                GlobalSettings.Settings[GlobalParameter.MajorGridLines] = new StyleItem(ChartStylesType.MajorGridLines, PenStyle.SmallDots, 1);

                GlobalSettings.Settings[GlobalParameter.ChartTitleLineColor] = ChartRenderer.ChartColor.ChartMajorGridLines;
                GlobalSettings.Settings[GlobalParameter.ChartTitleLinePenStyle] = PenStyle.SmallDots;

                GlobalSettings.Settings[GlobalParameter.PriceAxisLabelMargin] = 4;
                // Stored as an unsigned int, so it must be read with Get<uint>; the unboxing cast
                // in GlobalSettings.Get fails for any other type.
                GlobalSettings.Settings[GlobalParameter.ChartBandTitlePadding] = 4u;

                GlobalSettings.Settings[GlobalParameter.IndicatorSpacesAfterValue] = 2;
                GlobalSettings.Settings[GlobalParameter.VisibleHighLowConnectorPenWeight] = 3;
                GlobalSettings.Settings[GlobalParameter.RemainingCandleTimeLocation] = RemainingCandleTimeLocation.None;
                GlobalSettings.Settings[GlobalParameter.IsDrawTimerBased] = false;
                GlobalSettings.Settings[GlobalParameter.GluePointsEnabled] = false;
            }
            else  
            {
                GlobalSettings.Settings[GlobalParameter.IndicatorSpacesAfterValue] = 1;
                GlobalSettings.Settings[GlobalParameter.VisibleHighLowConnectorPenWeight] = 1;
                GlobalSettings.Settings[GlobalParameter.RemainingCandleTimeLocation] = RemainingCandleTimeLocation.OnPriceAxis;
                GlobalSettings.Settings[GlobalParameter.IsDrawTimerBased] = true;
                GlobalSettings.Settings[GlobalParameter.GluePointsEnabled] = true;
            }            

            // Applied after the branch above and overriding it. Consumer, which took the else
            // branch, also drops the price axis label margin and changes the title line. Types not
            // listed keep only the branch values.
            switch (ApplicationVersion.RuntimeType)
            {
                case RuntimeType.Proxy:
                    GlobalSettings.Settings[GlobalParameter.LabelsSeparation] = 40;
                    GlobalSettings.Settings[GlobalParameter.DateAxisTextLineGap] = 5;
                    break;

                case RuntimeType.Staging:
                case RuntimeType.WebPro:
                    GlobalSettings.Settings[GlobalParameter.LabelsSeparation] = 80;
                    GlobalSettings.Settings[GlobalParameter.DateAxisTextLineGap] = 5;
                    break;

                case RuntimeType.Consumer:
                    GlobalSettings.Settings[GlobalParameter.PriceAxisLabelMargin] = 0;
                    GlobalSettings.Settings[GlobalParameter.DateAxisTextLineGap] = 1;
                    GlobalSettings.Settings[GlobalParameter.ChartTitleLineColor] = ChartRenderer.ChartColor.ChartTextOverlay;
                    GlobalSettings.Settings[GlobalParameter.ChartTitleLinePenStyle] = PenStyle.Solid;
                    break;
            }
        }
    }
}

/*
 * Names the chart profile settings, from rendering method and hit tolerance to axes, orders, logos
 * and PnL display.
 */
namespace CybeVio.ChartControl
{
	public enum ChartProfileAttribute
	{
		/// <summary>
		/// No explicit values are given, so members count up from zero in declaration order;
		/// reordering or inserting members changes their numeric values.
		/// </summary>
		RenderingMethod,
		HitTolerance,
		ShowBacklit,
		BackLitVolumePctOfBand,
		SideIndicators,
		ShowPriceAxis,
		ShowDateTimeAxis,
		BarMarginToRight,
		BarMarginToLeft,
		AutoScrollInRealTime,
		HistogramsUseThinLines,
		RefreshDelay,
		ShowValuesInTitle,
		ScrollBarMode,
		TimeAxisOn2Lines,
		ShowGridLines,
		ShowInPositionShaded,
		ShowOrders,
		ShowCurrentPriceLine,
		RemainingCandleTimeLocation,
		RemainingCandleTimeFlavor,
		ShowHighLowVisiblePrices,
		ShadePrePostSessions,
		ColorTitlesBasedOnCandle,
		ShowLogos,
		LogosAlphaFactor,
		MaxOrdersToRender,
		ShowPnlOnPriceAxis
	}

}

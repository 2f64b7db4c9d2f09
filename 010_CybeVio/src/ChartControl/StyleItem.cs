/*
 * Pairs a chart style kind with a pen style and weight; Name is the kind's description, read once
 * when the item is constructed.
 */
using BaseUtils;
using CybeVio.ChartControl.ChartRenderer;

namespace CybeVio.ChartControl
{
	public class StyleItem
	{
		public StyleItem(ChartStylesType type, PenStyle style, int weight)
		{
			StyleType = type;
			Name = type.GetDescription();
			Style = style;
			PenWeight = weight;
		}

		public ChartStylesType StyleType { get; }

		public string Name { get; }

		public PenStyle Style { get; }

		public int PenWeight { get; }
	}
}

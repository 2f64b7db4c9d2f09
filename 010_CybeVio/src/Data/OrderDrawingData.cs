using System;
using CybeVio.ChartControl;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Extensions;

namespace CybeVio.Data
{
	public class OrderDrawingData : ChartObject, IDeletable
	{
		public OrderDrawingData(ChartModel model, ChartTrade trade) : base(model, true)
			=> Trade = trade;

		public ChartTrade Trade { get; }
		public double Price { get; set; }
		public ChartRectangleF TextLocation { get; set; }
		public ChartRectangleF LineLocation { get; set; }
		public string Text { get; set; }
		
		public override string DefaultName => "Order";
		public override string ObjectTypeName => "OrderDrawing";

		/// <summary>
		/// A hit counts on either the text box or the line, each widened by the tolerance.
		/// </summary>
		public bool Contains(ChartPoint point, uint tolerance = 0)
		{
			if (TextLocation.Contains(point, tolerance))
				return true;

			if (LineLocation.Contains(point, tolerance))
				return true;

			return false;
		}

		/// <summary>
		/// Deleting an order drawing does nothing here.
		/// </summary>
		public void Delete()
		{
		}
	}
}

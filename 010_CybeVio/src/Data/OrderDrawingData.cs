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

		public override ChartPart ChartPart => ChartPart.Trade;

		/// <summary>
		/// A drawn order is hit on its line or label (chart coordinates); a press there selects it,
		/// as StartManipulation takes a Trade hit, for the chart's Delete to cancel it.
		/// </summary>
		protected internal override bool HitTest(ChartPoint pos, int tolerance, ref ChartPartHit hitPart)
		{
			base.HitTest(pos, tolerance, ref hitPart);
			if (!Contains(pos, (uint)tolerance))
				return false;
			FillHitPart(ChartPartType.Body, ChartCursor.Hand, ref hitPart);
			return true;
		}

		/// <summary>
		/// Does nothing: the chart's TradeDeleting handler cancels the order, and the line goes once
		/// the order shows as cancelled.
		/// </summary>
		public void Delete()
		{
		}
	}
}

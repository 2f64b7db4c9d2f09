/*
 * Stores the names of the three data columns that supply a series' X, Y and Z values, on top of
 * the appearance settings inherited from SeriesDataAppearance.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Infragistics.UltraChart.Data.Series
{
	public class XYZSeriesDataAppearance : SeriesDataAppearance
	{
		/// <summary>
		/// Each name stays null until it is set, and the setters accept any string, including null
		/// or empty, without checking that the column exists.
		/// </summary>
		private string 
			_ValueXColumn,
			_ValueYColumn,
			_ValueZColumn;
		/// <summary>
		/// Provides a public parameterless constructor, which XML serialization requires, and
		/// leaves the chart component null.
		/// </summary>
		public XYZSeriesDataAppearance() : this(null)
		{
		}
		public XYZSeriesDataAppearance(Resources.IChartComponent chartComponent) : base(chartComponent)
		{
		}
		
		/// <summary>
		/// The attribute only picks a numeric-column editor for design-time property grids; the
		/// accessors themselves enforce no numeric type.
		/// </summary>
		[Editor("Infragistics.UltraChart.Resources.Editor.SeriesNumericDataColumnEditor, Fensarix.Win.UltraChart.v18.1.Design, Version=18.1.20181.396, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string ValueXColumn
		{
			get
			{
				return this._ValueXColumn;
			}
			set
			{
				this._ValueXColumn = value;
			}
		}

		[Editor("Infragistics.UltraChart.Resources.Editor.SeriesNumericDataColumnEditor, Fensarix.Win.UltraChart.v18.1.Design, Version=18.1.20181.396, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string ValueYColumn
		{
			get
			{
				return this._ValueYColumn;
			}
			set
			{
				this._ValueYColumn = value;
			}
		}

		[Editor("Infragistics.UltraChart.Resources.Editor.SeriesNumericDataColumnEditor, Fensarix.Win.UltraChart.v18.1.Design, Version=18.1.20181.396, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string ValueZColumn
		{
			get
			{
				return this._ValueZColumn;
			}
			set
			{
				this._ValueZColumn = value;
			}
		}
	}
}

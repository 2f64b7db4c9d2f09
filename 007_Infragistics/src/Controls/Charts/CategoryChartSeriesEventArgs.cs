using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Charts
{
	/// <summary>
	/// Event info <see cref="CategoryChartSeriesEventHandler"/>
	/// </summary>
	[Infragistics.Portable.Runtime.XamWidget]
	[Infragistics.Portable.Runtime.WFWidget]
	[Infragistics.Portable.Runtime.DontObfuscate]
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
	internal class CategoryChartSeriesEventArgs : Infragistics.Portable.Runtime.IWidgetInternalObject
	{
		/// <summary>
		/// Stays null until a wrapper is built, since the wrapper's constructor assigns it.
		/// </summary>
		internal Infragistics.Win.DataVisualization.CategoryChartSeriesEventArgs ExternalObject;

		#region IWidgetInternalObject Members
		/// <summary>
		/// Virtual so a derived args type can supply its own wrapper. An override must still set
		/// ExternalObject, or each access builds a new wrapper.
		/// </summary>
		internal virtual Infragistics.Win.DataVisualization.CategoryChartSeriesEventArgs CreateExternalObject()
		{
			return new Infragistics.Win.DataVisualization.CategoryChartSeriesEventArgs(this);
		}
		/// <summary>
		/// Creates the wrapper only on first use. No separate assignment is needed, because the new
		/// wrapper's constructor stores itself in ExternalObject.
		/// </summary>
		object Portable.Runtime.IWidgetInternalObject.ExternalObject { get { return this.ExternalObject ?? this.CreateExternalObject(); } }
		#endregion // IWidgetInternalObject Members
		/// <summary>
		/// Series is fixed here and its setter is private, so every listener sees the same series.
		/// </summary>
		internal CategoryChartSeriesEventArgs(Series series)
		{
			this.Series = series;
		}

		/// <summary>
		/// Get the series associated with the event.
		/// </summary>
		[Infragistics.Portable.Runtime.DontObfuscate]
		public Series Series
		{
			get;
			private set;
		}
	}

	/// <summary>
	/// A handler for events that concern a series.
	/// </summary>
	/// <param name="sender">The sender of this event.</param>
	/// <param name="args">Event args of the event.</param>
	[Infragistics.Portable.Runtime.XamWidget]
	[Infragistics.Portable.Runtime.WFWidget]
	[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
	[SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
	internal delegate void CategoryChartSeriesEventHandler(object sender, CategoryChartSeriesEventArgs args);
}

using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Win.DataVisualization
{
	/// <summary>
	/// Handler for events that concern a series, carrying a <see cref="CategoryChartSeriesEventArgs"/>.
	/// </summary>
	[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
	[SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
	public delegate void CategoryChartSeriesEventHandler(object sender, CategoryChartSeriesEventArgs args);
}

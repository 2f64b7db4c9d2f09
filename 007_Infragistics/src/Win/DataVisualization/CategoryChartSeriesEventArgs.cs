/*
 * Exposes the internal chart's series event args to public code by wrapping one internal instance
 * and holding it for the wrapper's lifetime. The constructor links the two objects in both
 * directions. Series reads from the wrapped instance and converts its value for public callers.
 */
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Win.DataVisualization
{
	/// <summary>
	/// Event args <seealso cref="CategoryChartSeriesEventHandler"/>
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class CategoryChartSeriesEventArgs : Infragistics.Portable.Runtime.IWidgetExternalObject
	{
		internal readonly Infragistics.Controls.Charts.CategoryChartSeriesEventArgs _implementation;
		internal CategoryChartSeriesEventArgs(Infragistics.Controls.Charts.CategoryChartSeriesEventArgs impl)
		{
			this._implementation = impl;
			// Setting this back-reference makes the internal object's ExternalObject lookup return
			// this wrapper instead of building another one through CreateExternalObject.
			this._implementation.ExternalObject = this;
			
		}

		internal Infragistics.Controls.Charts.CategoryChartSeriesEventArgs Implementation
		{
			get
			{
				return this._implementation;
			}
		}

		#region IWidgetExternalObject Members

		object Portable.Runtime.IWidgetExternalObject.InternalObject
		{
			get
			{
				return this.Implementation;
			}
		}

		#endregion
		#region Public members
		#region Series
		/// <summary>
		/// Gets the series associated with the event.
		/// </summary>
		public Series Series
		{
			get
			{
				// The stored series is of the internal chart type, so it passes through
				// WidgetUtilities.ToExternalObject and is cast to the public Series type.
				return (Series)Infragistics.Portable.Runtime.WidgetUtilities.ToExternalObject(this.Implementation.Series);
			}
		}
		#endregion // Series
		#region Reset
		/// <summary>
		/// Clean up references.
		/// </summary>
		public virtual void Reset()
		{
		}
		#endregion // Reset
		#endregion // Public members
	}
}

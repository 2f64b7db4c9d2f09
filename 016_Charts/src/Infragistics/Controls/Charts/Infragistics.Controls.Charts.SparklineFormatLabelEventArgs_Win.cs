/*
 * Event data for formatting one sparkline label: code inside the assembly sets Value, and any
 * caller can read it and set Label; the object also supplies an external wrapper through
 * IWidgetInternalObject.
 */
namespace Infragistics.Controls.Charts
{
    using System.Runtime;
    using Infragistics.Controls;

	using Infragistics.Portable.Runtime;

    [XamWidget]
    [WFWidget]
     internal class SparklineFormatLabelEventArgs : IWidgetInternalObject
        {
        	/// <summary>
        	/// Wrapper paired with this object; while it is null, the interface property below
        	/// builds a new one.
        	/// </summary>
        	internal Infragistics.Win.DataVisualization.SparklineFormatLabelEventArgs ExternalObject;
        
        	internal virtual Infragistics.Win.DataVisualization.SparklineFormatLabelEventArgs CreateExternalObject()
        	{
        		return new Infragistics.Win.DataVisualization.SparklineFormatLabelEventArgs(this);
        	}
        
        	object IWidgetInternalObject.ExternalObject
        	{
        		get
        		{
        			// Builds a new wrapper on each read while the field is null, because the
        			// result is not stored back into it.
        			return ExternalObject ?? this.CreateExternalObject();
        		}
        	}
        
            public object Value
            {
                get;
                // Only code inside this assembly can assign Value, while Label's setter is public.
                internal set;
            }

            public string Label 
            {
                get;
                set;
            }
    }
}

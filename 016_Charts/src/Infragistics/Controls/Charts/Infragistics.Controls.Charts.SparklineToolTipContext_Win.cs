/*
 * Holds the high, low, first and last values shown in a sparkline tooltip, as event arguments that
 * can also hand out an external wrapper object.
 */
namespace Infragistics.Controls.Charts
{
    using System;

	using Infragistics.Controls;


	using Infragistics.Portable.Runtime;

     	/// <summary>Represents the current active context of the sparkline tooltip.</summary>
	[WFWidget]
	internal class SparklineToolTipContext: EventArgs, IWidgetInternalObject
    {
		/// <summary>
		/// External wrapper for this context; when null, reads through the interface property
		/// create one on demand.
		/// </summary>
		internal Infragistics.Win.DataVisualization.SparklineToolTipContext ExternalObject;

		internal virtual Infragistics.Win.DataVisualization.SparklineToolTipContext CreateExternalObject()
		{
			return new Infragistics.Win.DataVisualization.SparklineToolTipContext(this);
		}

		object IWidgetInternalObject.ExternalObject
		{
			get
			{
				// A new wrapper is made on every read until this field is assigned, since the
				// created object is not kept.
				return ExternalObject ?? this.CreateExternalObject();
			}
		}
		
        /// <summary>
        /// All four values are plain doubles that read 0 until assigned, and each carries this same
        /// suppression attribute.
        /// </summary>
        [WFSuppressWidgetMember]
        public double High
        {
            get;
            set;
        }

        [WFSuppressWidgetMember]
        public double Low
        {
            get;
            set;
        }

        [WFSuppressWidgetMember]
        public double First
        {
            get;
            set;
        }

        [WFSuppressWidgetMember]
        public double Last
        {
            get;
            set;
        }
    }
}

using System;
using System.ComponentModel;
using Infragistics.Controls.Charts;
using Infragistics.Win.DataVisualization.Design;
using Infragistics.Win.DataVisualization;
using System.Drawing.Design;
using System.Windows.Forms;
namespace Infragistics.Win.DataVisualization
{
	#region VerticalAnchoredCategorySeries
	/// <summary>
	/// Represents the base class for all vertical anchored category series.
	/// </summary>
	public abstract class VerticalAnchoredCategorySeries : AnchoredCategorySeries
	{

		#region Constructor

		/// <summary>
		/// Wraps the chart engine series; the base stores it in _implementation, which
		/// Implementation later casts back to the vertical type.
		/// </summary>
		internal VerticalAnchoredCategorySeries(Infragistics.Controls.Charts.VerticalAnchoredCategorySeries impl)
			: base(impl)
		{

		}

		#endregion Constructor

		internal new Infragistics.Controls.Charts.VerticalAnchoredCategorySeries Implementation
		{
			get
			{
				// The cast holds only because the constructor accepts nothing but a vertical
				// engine series.
				return (Infragistics.Controls.Charts.VerticalAnchoredCategorySeries)this._implementation;
			}
		}
		#region Properties

		#region Public Properties

		#region XAxis
		/// <summary>
		/// Gets or sets the numeric axis used to plot along the x-axis for this series.
		/// </summary>
		[System.ComponentModel.Editor("Infragistics.Win.DataVisualization.Design.AxisEditor, Infragistics.Win.v26.1.Design, Version=26.1.20261.22, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[System.ComponentModel.TypeConverter(typeof(Infragistics.Win.DataVisualization.UltraWinDataChart.Design.AxisConverter))] 
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("LD_VerticalAnchoredCategorySeries_P_XAxis")]
		[LocalizedCategory("LC_Behavior")]
        public NumericXAxis XAxis
		{
			get
            {
                // The engine may hold an axis this wrapper never saw, so the wrapper is found
                // through ExternalObject and cached; if it is not a NumericXAxis the result stays
                // null and the lookup runs again on the next get.
                if (this._xAxis == null && this.Implementation.XAxis != null)
                {
                    this._xAxis = this.Implementation.XAxis.ExternalObject as NumericXAxis;
                }
				
				return this._xAxis;
            }
			set
			{
				// The cache is written before the engine so that the getter returns this instance
				// rather than looking it up again.
				this._xAxis = value;
				if ( this._xAxis == null )
				{
					// Clearing the axis also clears the saved id, so FixupAxisReferences will not
					// reconnect an axis that was removed on purpose.
					this.Implementation.XAxis = null;
					this._xAxisId = Guid.Empty;
				}
				else
				{
					this.Implementation.XAxis = this._xAxis.Implementation;
				}
			}
		}

		#region ShouldSerialize_XAxis

		/// <summary>
		/// Returns true if the XAxis property should be serialized; otherwise, false.
		/// </summary>
		/// <returns>True if the XAxis property should be serialized; otherwise, false.</returns>
		protected bool ShouldSerializeXAxis()
		{
			return null != this.XAxis;
		}

		#endregion //ShouldSerialize_XAxis	

		#region Reset_XAxis

		/// <summary>
		/// Resets the XAxis property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetXAxis()
		{
			this.XAxis = null;
		}

		#endregion //Reset_XAxis

		#endregion //XAxis

		#region YAxis
		/// <summary>
		/// Gets or sets the category y-axis associated with this series.
		/// </summary>
		[System.ComponentModel.Editor("Infragistics.Win.DataVisualization.Design.AxisEditor, Infragistics.Win.v26.1.Design, Version=26.1.20261.22, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[System.ComponentModel.TypeConverter(typeof(Infragistics.Win.DataVisualization.UltraWinDataChart.Design.AxisConverter))] 
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("LD_VerticalAnchoredCategorySeries_P_YAxis")]
		[LocalizedCategory("LC_Behavior")]
        public CategoryYAxis YAxis
		{
			get
            {
                // Same lazy lookup as XAxis; an engine axis whose wrapper is not a CategoryYAxis
                // reads as null.
                if (this._yAxis == null && this.Implementation.YAxis != null)
                {
                    this._yAxis = this.Implementation.YAxis.ExternalObject as CategoryYAxis;
                }
				
				return this._yAxis;
            }
			set
			{
				this._yAxis = value;
				if ( this._yAxis == null )
				{
					this.Implementation.YAxis = null;
					// Dropping the id together with the axis keeps a reset from being undone by
					// the next fixup.
					this._yAxisId = Guid.Empty;
				}
				else
				{
					this.Implementation.YAxis = this._yAxis.Implementation;
				}
			}
		}
		#region ShouldSerialize_YAxis

		/// <summary>
		/// Returns true if the YAxis property should be serialized; otherwise, false.
		/// </summary>
		/// <returns>True if the YAxis property should be serialized; otherwise, false.</returns>
		protected bool ShouldSerializeYAxis()
		{
			return null != this.YAxis;
		}

		#endregion //ShouldSerialize_YAxis	
    
		#region Reset_YAxis

		/// <summary>
		/// Resets the YAxis property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetYAxis()
		{
			this.YAxis = null;
		}

		#endregion //Reset_YAxis

		#endregion //YAxis

		#region XAxisId

		/// <summary>
		/// Serializable Guid property used to store an id of the x axis. Ultimately this value 
		/// is used in the SetAxisProperty implementation
		/// which will find the correct axis reference based on the id.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Guid XAxisId
		{
			get
			{
				// A live axis always wins over the stored id, so the id only matters while the
				// axis is not yet connected, as just after designer loading.
				if ( this.XAxis != null )
				{
					return this.XAxis.Id;
				}

				return this._xAxisId;
			}
			set
			{
				this._xAxisId = value;
			}
		}
	
		/// <summary>
		/// Determines if the XAxisId property needs to be persisted with the control.
		/// </summary>
		protected internal bool ShouldSerializeXAxisId()
		{
			// Guid.Empty marks no axis, so an unconnected series writes no id at all.
			return !object.Equals(this.XAxisId, Guid.Empty);
		}

		#endregion //XAxisId	
    
		#region YAxisId

		/// <summary>
		/// Serializable Guid property used to store an id of the y axis. Ultimately this value 
		/// is used in the SetAxisProperty implementation
		/// which will find the correct axis reference based on the id.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Guid YAxisId
		{
			get
			{
				// As with XAxisId, the connected axis's own Id takes precedence over the loaded
				// value.
				if ( this.YAxis != null )
				{
					return this.YAxis.Id;
				}

				return this._yAxisId;
			}
			set
			{
				this._yAxisId = value;
			}
		}
	
		/// <summary>
		/// Determines if the YAxisId property needs to be persisted with the control.
		/// </summary>
		protected internal bool ShouldSerializeYAxisId()
		{
			return !object.Equals(this.YAxisId, Guid.Empty);
		}

		#endregion //YAxisId	
    
		#endregion //Public Properties

		#endregion //Properties

		#region Private Members

		private NumericXAxis _xAxis;
		private CategoryYAxis _yAxis;
		private Guid _xAxisId = Guid.Empty;
		private Guid _yAxisId = Guid.Empty;
		#endregion //Private Members

		#region Internal Members
		#region FixupAxisReferences

		/// <summary>
		/// Fixes up IDs for axes used by a series.
		/// </summary>
		/// <param name="axes">
		/// Axes collection in which to search for matching axis instances.
		/// </param>
		internal override void FixupAxisReferences(AxesCollection axes)
		{
			Axis result = null;
			// Only ids that were loaded or are already known are resolved; an empty id leaves the
			// axis untouched.
			if ( this.ShouldSerializeXAxisId() )
			{
				// The current axis is passed along with the id; if the match is not a NumericXAxis
				// the cast gives null, and the setter then clears the axis and its id.
				result = Series.AxisFromId( axes, this.XAxisId, this.XAxis );
				this.XAxis = result as NumericXAxis;
			} 

			if ( this.ShouldSerializeYAxisId() )
			{
				result = Series.AxisFromId( axes, this.YAxisId, this.YAxis );
				this.YAxis = result as CategoryYAxis;
			} 
		}

		#endregion //FixupAxisReferences

		#region SetAxisProperty
		internal override void SetAxisProperty( string propName, Axis result, bool setId = true )
		{
			// Property names are matched exactly and are case sensitive; any other name does
			// nothing.
			if ( "XAxis" == propName )
			{
				this.XAxis = result as NumericXAxis;
				if ( setId )
					this.XAxisId = result.Id;
			}
			else if ( "YAxis" == propName )
			{
				this.YAxis = result as CategoryYAxis;
				if ( setId )
					this.YAxisId = result.Id;
			}
		}
		#endregion //SetAxisProperty		
    
		#endregion Internal Members		

		#region Base class overrides
		#region Reset

		/// <summary>
		/// Resets series properties to their default values.
		/// </summary>
		public override void Reset()
		{
			// Axes are cleared before the base reset runs, so base logic sees a series without
			// axes.
			this.ResetInternal();
			base.Reset();
		}
		#endregion
		#region ResetInternal

		private void ResetInternal()
		{
			this.ResetXAxis();
			this.ResetYAxis();
		}
		#endregion
		#endregion Base class overrides

        #region Methods
        #region Public Methods

        #region CanUseAsXAxis

        /// <summary>
        /// Verifies if the supplied axis instance is of a type that can be used as the XAxis for the series.
        /// </summary>
        /// <param name="axis">
        /// The axis to test for compatibility.
        /// </param>
        /// <returns>Returns a value indicating whether the supplied axis can be used as the XAxis for the series.</returns>
        public bool CanUseAsXAxis(object axis)
        {
			return this.Implementation.CanUseAsXAxis(axis);
        }

        #endregion //CanUseAsXAxis	
    
        #region CanUseAsYAxis

        /// <summary>
        /// Verifies if the supplied axis instance is of a type that can be used as the YAxis for the series.
        /// </summary>
        /// <param name="axis">
        /// The axis to test for compatibility.
        /// </param>
        /// <returns>Returns a value indicating whether the supplied axis can be used as the YAxis for the series.</returns>
        public bool CanUseAsYAxis(object axis)
        {
            return this.Implementation.CanUseAsYAxis(axis);
        }

        #endregion //CanUseAsYAxis	
    
        #endregion //Public Methods	
    
        #endregion //Methods		
    }

	#endregion //VerticalAnchoredCategorySeries
}

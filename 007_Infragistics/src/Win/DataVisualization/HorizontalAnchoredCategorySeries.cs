using System;
using System.ComponentModel;
using Infragistics.Win.DataVisualization.Design;
namespace Infragistics.Win.DataVisualization
{
	#region HorizontalAnchoredCategorySeries
	/// <summary>
	/// Represents the base class for all horizontal anchored category series.
	/// </summary>
	public abstract class HorizontalAnchoredCategorySeries : AnchoredCategorySeries
	{

		#region Constructor

		/// <summary>
		/// Same pattern as the vertical series, but the x-axis holds categories and the y-axis
		/// holds numbers.
		/// </summary>
		internal HorizontalAnchoredCategorySeries(Infragistics.Controls.Charts.HorizontalAnchoredCategorySeries impl)
			: base(impl)
		{

		}

		#endregion Constructor

		internal new Infragistics.Controls.Charts.HorizontalAnchoredCategorySeries Implementation
		{
			get
			{
				// Valid only because the constructor takes a horizontal engine series.
				return (Infragistics.Controls.Charts.HorizontalAnchoredCategorySeries)this._implementation;
			}
		}

        #region Properties

        #region Public

        #region XAxis

        /// <summary>
        /// Gets or sets the <see cref="CategoryAxisBase"/> used to plot along the x-axis for this series.
        /// </summary>
        [System.ComponentModel.Editor("Infragistics.Win.DataVisualization.Design.AxisEditor, Infragistics.Win.v26.1.Design, Version=26.1.20261.22, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.TypeConverter(typeof(Infragistics.Win.DataVisualization.UltraWinDataChart.Design.AxisConverter))]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedDescription("LD_HorizontalAnchoredCategorySeries_P_XAxis")]
        [LocalizedCategory("LC_Behavior")]
        public CategoryAxisBase XAxis
        {
            get
            {
                // Accepts any CategoryAxisBase wrapper; a wrapper of another type gives null and
                // is looked up again on the next read.
                if (this._xAxis == null && this.Implementation.XAxis != null)
                {
                    this._xAxis = this.Implementation.XAxis.ExternalObject as CategoryAxisBase;
                }

                return this._xAxis;
            }
            set
            {
                // Set the cache first so the getter does not look up a different wrapper for the
                // engine axis.
                this._xAxis = value;
                if (this._xAxis == null)
                {
                    // A null axis clears the stored id as well, which keeps a cleared axis from
                    // being reconnected by id on the next fixup.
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
        /// Resets the <see cref="XAxis"/> property to its default value.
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
        /// Gets or sets the numeric y-axis associated with this series.
        /// </summary>
        [System.ComponentModel.Editor("Infragistics.Win.DataVisualization.Design.AxisEditor, Infragistics.Win.v26.1.Design, Version=26.1.20261.22, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.TypeConverter(typeof(Infragistics.Win.DataVisualization.UltraWinDataChart.Design.AxisConverter))]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedDescription("LD_HorizontalAnchoredCategorySeries_P_YAxis")]
        [LocalizedCategory("LC_Behavior")]
        public NumericYAxis YAxis
        {
            get
            {
                if (this._yAxis == null && this.Implementation.YAxis != null)
                {
                    // A wrapper that is not a NumericYAxis reads as null here, although the engine
                    // may still hold an axis.
                    this._yAxis = this.Implementation.YAxis.ExternalObject as NumericYAxis;
                }

                return this._yAxis;
            }
            set
            {
                this._yAxis = value;
                if (this._yAxis == null)
                {
                    this.Implementation.YAxis = null;
                    // Removing the axis also drops its id; otherwise FixupAxisReferences could
                    // restore it.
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
                // The id of a connected axis is returned first; _xAxisId counts only until the
                // axis is resolved after loading.
                if (this.XAxis != null)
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
            // An empty Guid means no x-axis, and in that case nothing is persisted.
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
                // The live YAxis id overrides the stored one whenever an axis is set.
                if (this.YAxis != null)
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
    
        #endregion //Public

        #endregion //Properties

        #region Members

        private CategoryAxisBase _xAxis;
        private NumericYAxis _yAxis;
        private Guid _xAxisId = Guid.Empty;
        private Guid _yAxisId = Guid.Empty;
        #endregion //Members

        #region Methods

        #region Internal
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
            // Skips the lookup when no id is known, so an unset axis stays null instead of being
            // looked up.
            if (this.ShouldSerializeXAxisId())
            {
                // If the id matches an axis of the wrong kind, the cast makes XAxis null, which
                // also clears _xAxisId.
                result = Series.AxisFromId(axes, this.XAxisId, this.XAxis);
                this.XAxis = result as CategoryAxisBase;
            }

            if (this.ShouldSerializeYAxisId())
            {
                result = Series.AxisFromId(axes, this.YAxisId, this.YAxis);
                this.YAxis = result as NumericYAxis;
            }
        }

        #endregion //FixupAxisReferences

        #region SetAxisProperty
        internal override void SetAxisProperty(string propName, Axis result, bool setId = true)
        {
            // Exact, case-sensitive names; names other than XAxis and YAxis are ignored silently.
            if ("XAxis" == propName)
            {
                this.XAxis = result as CategoryAxisBase;
                if (setId)
                    this.XAxisId = result.Id;
            }
            else if ("YAxis" == propName)
            {
                this.YAxis = result as NumericYAxis;
                if (setId)
                    this.YAxisId = result.Id;
            }
        }
        #endregion //SetAxisProperty			
		#endregion Internal
		#region Base class overrides

		#region Reset
		/// <summary>
		/// Resets series properties to their default values.
		/// </summary>
		public override void Reset()
		{
			// The axes are reset before the base so base reset logic runs with no axes attached.
			this.ResetInternal();
			base.Reset();
		}
		#endregion //Reset

		#region ResetInternal

		private void ResetInternal()
		{
			this.ResetXAxis();
			this.ResetYAxis();
		} 
		#endregion //ResetInternal

		#endregion //Base class overrides	
    
        #endregion //Methods	   
	}
	#endregion //HorizontalAnchoredCategorySeries
}

/*
 * Shows a live text readout of chart mouse state in a debug window. A chart host calls
 * OnChartMouseDown or OnChartMouseMove with the selected object, hit-test result, current band and
 * mouse position. Both handlers funnel into FormatLabel, which rebuilds the whole label text from
 * the Data template each time. Missing inputs appear as "(null)" or zero values rather than blank
 * fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CybeVio.WinControl;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.ChartControl;

namespace caltaVan.UI.CybeVioUI
{
	public class ChartDebugForm : System.Windows.Forms.Form
	{
		const string Null =  "(null)"; 
		/// <summary>
		/// Composite format with placeholders 0 to 12; FormatLabel passes exactly thirteen
		/// arguments in this order, so a new field needs a placeholder and an argument added
		/// together.
		/// </summary>
		const string Data = 
			  "Chart"
		+ "\r\n  Sel Obj: {0} "
		+ "\r\n  ChartPartHit: {1} "
		+ "\r\n  Point X {2} Y {3} "
		+ "\r\nBand "
		+ "\r\n  Point X {4} Y {5} "
		+ "\r\n  Name: {6} "
		+ "\r\n  Bounds: X {7} Y {8} Width {9} Height {10} "
		+ "\r\n  Indicators: {11}  Draw Objs: {12}"
		;

		private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkUpdateOnMouseMove;
		private Infragistics.Win.Misc.UltraLabel labelDebugData;

		public Chart Chart 
		{ 
			get; 
			set;
		}

		public ChartDebugForm()
		{
			InitializeComponent();
			// Must run after InitializeComponent, which creates the label; with all-null input the
			// label starts out showing "(null)" names and zeroed numbers.
			FormatLabel(null, null, default(ChartPoint), null);
		}

		public void OnChartMouseDown(ChartObject selectedChartObject,
			ChartPartHit hit, ChartBand currentBand, MouseEventArgs mouseEventArgs)
		{
			FormatLabel(selectedChartObject, hit,
				new ChartPoint(mouseEventArgs.Location.X, mouseEventArgs.Location.Y), currentBand);
		}

		public void OnChartMouseMove(ChartObject selectedChartObject,
			ChartPartHit hit, ChartBand currentBand, MouseEventArgs mouseEventArgs)
		{
			// Mouse-down always refreshes, but moves refresh only while this box is ticked, and
			// InitializeComponent ticks it by default.
			if(checkUpdateOnMouseMove.Checked)
			{
				FormatLabel(selectedChartObject, hit,  
					new ChartPoint(mouseEventArgs.Location.X, mouseEventArgs.Location.Y), currentBand);
			}
		}

		private void FormatLabel(ChartObject selectedObject, ChartPartHit hit,
			ChartPoint chartPoint, ChartBand currentBand)
		{
			string sObjName = Null;
			if(selectedObject != null)
			{
				sObjName = selectedObject.Name;
			}

			string bandName = Null;
			ChartRectangle chartBounds = new ChartRectangle();
			int iIndCount = 0, drawnObjCount = 0;
			// Stays ChartPoint.Empty when no band is given; otherwise ChartToBand maps the
			// chart-space mouse point into that band's coordinates.
			ChartPoint pointConvBand = ChartPoint.Empty;
			if(currentBand != null)
			{
				bandName = currentBand.Name;
				chartBounds = currentBand.Bounds;
				iIndCount = currentBand.IndicatorCount;
				drawnObjCount = currentBand.DrawnObjectCount;
				pointConvBand = currentBand.ChartToBand(chartPoint);
			}

			string sChartPart = Null;
			if(hit != null)
			{
				// A hit can exist without an object, so the name falls back to "(null)"
				// separately.
				string sName = (hit.Obj == null)	? Null :
					hit.Obj.Name;
				sChartPart = "Part: " + hit.Part.ToString() + " PartType: " + hit.PartType.ToString() + " Name: " + sName;
			}

			labelDebugData.Text = String.Format(Data, sObjName, sChartPart, 
													chartPoint.X, chartPoint.Y, 
													pointConvBand.X, pointConvBand.Y, 
													bandName, chartBounds.X, chartBounds.Y,
													chartBounds.Width, chartBounds.Height,
													iIndCount, drawnObjCount
													);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.checkUpdateOnMouseMove = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.labelDebugData = new Infragistics.Win.Misc.UltraLabel();
			((System.ComponentModel.ISupportInitialize)(this.checkUpdateOnMouseMove)).BeginInit();
			this.SuspendLayout();
			// 
			// checkUpdateOnMouseMove
			// 
			this.checkUpdateOnMouseMove.Checked = true;
			this.checkUpdateOnMouseMove.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkUpdateOnMouseMove.Location = new System.Drawing.Point(7, 5);
			this.checkUpdateOnMouseMove.Name = "checkUpdateOnMouseMove";
			this.checkUpdateOnMouseMove.Size = new System.Drawing.Size(148, 20);
			this.checkUpdateOnMouseMove.TabIndex = 0;
			this.checkUpdateOnMouseMove.Text = "Update On MouseMove";
			// 
			// labelDebugData
			// 
			this.labelDebugData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelDebugData.Location = new System.Drawing.Point(7, 31);
			this.labelDebugData.Name = "labelDebugData";
			this.labelDebugData.Size = new System.Drawing.Size(444, 281);
			this.labelDebugData.TabIndex = 1;
			// 
			// ChartDebugForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(456, 316);
			this.Controls.Add(this.labelDebugData);
			this.Controls.Add(this.checkUpdateOnMouseMove);
			this.Name = "ChartDebugForm";
			this.Text = "ChartDebugForm";
			((System.ComponentModel.ISupportInitialize)(this.checkUpdateOnMouseMove)).EndInit();
			this.ResumeLayout(false);

		}
	}
}

/*
 * Combines a price editor with a lock button (PriceLockUserControl) and a price slider
 * (PriceSliderUserControl) into one price panel with a header. The lock state and the slider's
 * "adjustable by user" mode are kept in step through each other's events. SetSliderValues stores a
 * price band around a mid value and the update type, then UpdatePriceSlider either pushes the
 * trade price into the editor or converts between the editor's price and the slider's percentage.
 * Showing or hiding the slider also toggles the lock icon and resizes the separator line.
 */
using System;
using BaseUtils;
using caltaVan;
using caltaVan.Core;
using caltaVan.DisplaySettings;
using caltaVan.Enums;
using caltaVan.UI;
using caltaVan.UI.Enums;
using caltaVan.UI.ExtensionMethods;
using caltaVan.UI.Themes;
using caltaVan.UI.WinControls;
using caltaVan.UI.WPFControls;
using RalvoLio.FixAPI.Enums;
using System.Windows.Forms;
using WFControls = Infragistics.Win.UltraWinEditors;
using InfraWin = Infragistics.Win;
using InfraMisc = Infragistics.Win.Misc;
using InfraGridWin = Infragistics.Win.UltraWinGrid;
using InfraTreeWin = Infragistics.Win.UltraWinTree;
using caltaVan.UserControls;
using caltaVan.Properties;

namespace caltaVan.UI.OptionsMontage
{
    public class PriceComponentUserControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Set only by SetSliderValues; UpdatePriceSlider switches on it to decide whether the
        /// editor takes the trade price or is synced with the slider.
        /// </summary>
        private PriceUpdateType _priceUpdateType;
        /// <summary>
        /// The band ends and their width, all derived in SetSliderValues, are used to convert a
        /// price to a slider percentage and back.
        /// </summary>
        private decimal _sliderValueLeft;
        private decimal _sliderValueRight;
        private decimal _sliderValueFullRange;
        /// <summary>
        /// Far aggregate from the last SetSliderValues call, read back through TradePrice.
        /// </summary>
        private decimal _tradeValue;
        private bool _showPriceSlider;

        private System.ComponentModel.IContainer components;
        private PriceLockUserControl priceLockUserControl;
        private PriceSliderUserControl priceSliderUserControl;
        private System.Windows.Forms.Label lblHeader;
        private Separator _verticalLine;

        public PriceComponentUserControl()
        {
            InitializeComponent();

            // Keeps both child controls' Enabled state equal to this control's whenever it
            // changes.
            EnabledChanged += PriceComponentUserControl_EnabledChanged;

            // master control events
            priceSliderUserControl.OnPriceAdjustableModeChanged += PriceSliderUserControl_OnPriceAdjustableModeChanged;
            // The lock and the slider mirror each other: a lock change sets the slider's
            // adjustable mode and a mode change sets Locked, and the Locked setter returns early
            // when the value is unchanged.
            priceLockUserControl.OnPriceChanged += PriceLockUserControl_OnPriceChanged;
            priceLockUserControl.OnLockChanged += PriceLockUserControl_OnLockChanged;

            // Assigned after the handlers are wired, so the setter hides the slider and lock icon
            // and lays out the separator for the narrow form.
            ShowPriceSlider = false;
        }

        [System.ComponentModel.Bindable(true)]
        public bool ShowPriceSlider
        {
            get => _showPriceSlider;
            set
            {
                _showPriceSlider = value;
                priceSliderUserControl.Visible = value;
                // The lock icon is visible exactly when the slider is, because both take the same
                // value.
                priceLockUserControl.ShowLockedIcon = value;

                UpdateLayout();
            }
        }

        [System.ComponentModel.Bindable(true)]
        public decimal Price
        {
            // Goes straight to the editor; setting it here does not move the slider itself.
            get => priceLockUserControl.Value;
            set => priceLockUserControl.Value = value;
        }

        [System.ComponentModel.Bindable(true)]
        public (int Min, int Max) PriceLimits
        {
            get => priceLockUserControl.PriceLimits;
            set => priceLockUserControl.PriceLimits = value;
        }

        [System.ComponentModel.Bindable(true)]
        public bool IsEditable
        {
            get => priceLockUserControl.IsEditable;
            set => priceLockUserControl.IsEditable = value;
        }

        /// <summary>
        /// Aggregate price
        /// </summary>
        public decimal TradePrice
        {
            get => _tradeValue;
        }

        [System.ComponentModel.Bindable(true)]
        public bool PriceLockedMode
        {
            get => priceLockUserControl.Locked;
            set => priceLockUserControl.Locked = value;
        }

        [System.ComponentModel.Bindable(true)]
        public decimal SliderPrice
        {
            get => priceLockUserControl.Value;
            set//updated on price change
            {
                // Maps a price onto the band as 0–100, with -1 and 101 marking values below or
                // above it; e.g. band 8..16, price 10 gives (10-8)/8*100 = 25, and price 20 gives
                // 101. The getter returns the editor price, not the percentage.
                if (value < _sliderValueLeft)
                    priceSliderUserControl.ValuePercentage = -1;
                else if (value > _sliderValueRight)
                    priceSliderUserControl.ValuePercentage = 101;
                else
                    priceSliderUserControl.ValuePercentage = MathUtils.SafeDiv(value - _sliderValueLeft, _sliderValueFullRange)*100;
            }
        }

        [System.ComponentModel.Bindable(true)]
        public string Header
        {
            get => lblHeader.Text;
            set => lblHeader.Text = value;
        }

        private void UpdateLayout()
        {
            // Without the slider the line ends at the editor's right edge minus the lock button
            // and 4 pixels; with the slider it runs to the slider's right edge.
            if (!_showPriceSlider)
                _verticalLine.Width = priceLockUserControl.Left + priceLockUserControl.Width - (priceLockUserControl.LockButton.Width + 4);
            else
                _verticalLine.Width = priceSliderUserControl.Left + priceSliderUserControl.Width;
        }
        // event from master control
        // "price adjustable by user" mode changed
        private void PriceSliderUserControl_OnPriceAdjustableModeChanged(object sender, EventArgs e)
        {
            priceLockUserControl.Locked = priceSliderUserControl.PriceAdjustableByUserMode;
        }

        public PriceLockUserControl PriceLockUserControl
        {
            get => priceLockUserControl;
        }
        // event from master control 
        // lock changed
        private void PriceLockUserControl_OnLockChanged(object sender, EventArgs e)
        {
            priceSliderUserControl.PriceAdjustableByUserMode = priceLockUserControl.Locked; //if unlocked -> user can adjust slider => master control price
        }

        //event from master control
        private void PriceLockUserControl_OnPriceChanged(object sender, EventArgs e)
        {
            UpdatePriceSlider();
        }

        private void PriceComponentUserControl_EnabledChanged(object sender, EventArgs e)
        {
            priceLockUserControl.Enabled = base.Enabled;
            priceSliderUserControl.Enabled = base.Enabled;
        }

        public void SetColorsOnControls()
        {
            this.BackColor = System.Drawing.Color.Transparent;
            

            priceSliderUserControl.SetColorsOnControls();
            priceLockUserControl.SetColorsOnControls();
        }

        private void UpdatePriceSlider()
        { 
            // Trade copies TradePrice into the editor; any other update type leaves both controls
            // unchanged.
            switch (_priceUpdateType)
            {
                case PriceUpdateType.Trade:
                    //lock mode
                    priceLockUserControl.Value = TradePrice;
                    break;
                // Locked: the price follows the slider. Unlocked: the editor value stays and is
                // only converted into a slider position via SliderPrice.
                case PriceUpdateType.Limit:
                    //if locked - update range slider
                    if (PriceLockedMode)
                    {
                        try
                        {
                            // With band 8..16 (width 8) and the slider at 50, the editor gets 8 +
                            // 8*50/100 = 12.
                            priceLockUserControl.Value = _sliderValueLeft + _sliderValueFullRange * priceSliderUserControl.ValuePercentage / 100;
                        }
                        catch (Exception)
                        {
                            // If assigning the computed price throws, the editor is reset to 0 and
                            // the method ends.
                            priceLockUserControl.Value = 0;
                            return;
                        }
                    }
                    else
                        SliderPrice = priceLockUserControl.Value; //unlocked - leave value in locker, only translate to slider
                    break;
            }  

        }

        /// <summary>
        /// sets base value for including layouts
        /// </summary>
        /// <param name="buySell"></param>
        /// <param name="priceUpdateType"></param>
        /// <param name="valueNearAggregate"></param>
        /// <param name="valueMidAggregate"></param>
        /// <param name="valueFarAggregate"></param>
        public void SetSliderValues(FixSide buySell,
            PriceUpdateType priceUpdateType,
            decimal valueNearAggregate,
            decimal valueMidAggregate,
            decimal valueFarAggregate)
        {
            // Only stores values and recomputes, so it can be called again whenever the aggregates
            // change.
            _priceUpdateType = priceUpdateType;
            _tradeValue = valueFarAggregate;

            // The band is centred on the mid value with half-width |far - near|; e.g. near 10, mid
            // 12, far 14 gives left 8, right 16, full range 8, trade price 14. If far equals near,
            // the range is 0.
            var halfRange = Math.Abs(valueFarAggregate - valueNearAggregate);
            _sliderValueLeft = valueMidAggregate - halfRange;
            _sliderValueRight = valueMidAggregate + halfRange;
            _sliderValueFullRange = _sliderValueRight - _sliderValueLeft;

            // Applies the new band right away, so the editor or slider reflects it without waiting
            // for a price change.
            UpdatePriceSlider();
        }

        public void ApplyLayoutSliderValue(decimal value)
        {
            // Takes a fraction and scales it to the slider's percentage; e.g. 0.25 becomes 25.
            priceSliderUserControl.ValuePercentage = value * 100;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and positions the header, editor, slider and hidden separator; the editor's
        /// price limits are read from this control's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PriceComponentUserControl));
            this.priceLockUserControl = new PriceLockUserControl();
            this.priceSliderUserControl = new PriceSliderUserControl();
            this.lblHeader = new System.Windows.Forms.Label();
            this._verticalLine = new Separator();
            this.SuspendLayout();
            // 
            // priceLockUserControl
            // 
            this.priceLockUserControl.AutoSize = true;
            this.priceLockUserControl.IsEditable = true;
            this.priceLockUserControl.Location = new System.Drawing.Point(5, 26);
            this.priceLockUserControl.Margin = new System.Windows.Forms.Padding(5);
            this.priceLockUserControl.Name = "priceLockUserControl";
            this.priceLockUserControl.PriceLimits = ((int, int))resources.GetObject("priceLockUserControl.PriceLimits");
            this.priceLockUserControl.ShowLockedIcon = true;
            this.priceLockUserControl.Size = new System.Drawing.Size(179, 25);
            this.priceLockUserControl.TabIndex = 0;
            this.priceLockUserControl.Value = 0m;
            // 
            // priceSliderUserControl
            // 
            this.priceSliderUserControl.Caption = "Price-Visualization Mode";
            this.priceSliderUserControl.Location = new System.Drawing.Point(196, 12);
            this.priceSliderUserControl.Margin = new System.Windows.Forms.Padding(5);
            this.priceSliderUserControl.Name = "priceSliderUserControl";
            this.priceSliderUserControl.PriceAdjustableByUserMode = false;
            this.priceSliderUserControl.RootCaption = null;
            this.priceSliderUserControl.Size = new System.Drawing.Size(375, 55);
            this.priceSliderUserControl.TabIndex = 1;
            this.priceSliderUserControl.ValuePercentage = 0m;
            // 
            // lblHeader
            // 
            this.lblHeader.AutoSize = true;
            this.lblHeader.Location = new System.Drawing.Point(5, 2);
            this.lblHeader.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(90, 16);
            this.lblHeader.TabIndex = 32;
            this.lblHeader.Text = "Price";
            this.lblHeader.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // _verticalLine
            // 
            this._verticalLine.Location = new System.Drawing.Point(9, 12);
            this._verticalLine.Margin = new System.Windows.Forms.Padding(4);
            this._verticalLine.Name = "_verticalLine";
            this._verticalLine.Padding = new System.Windows.Forms.Padding(4);
            this._verticalLine.Size = new System.Drawing.Size(561, 3);
            this._verticalLine.TabIndex = 33;
            this._verticalLine.TabStop = false;
            this._verticalLine.Visible = false;
            // 
            // PriceComponentUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.priceSliderUserControl);
            this.Controls.Add(this.priceLockUserControl);
            this.Controls.Add(this._verticalLine);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "PriceComponentUserControl";
            this.Size = new System.Drawing.Size(576, 73);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * Shows a dialog for editing one set of HiLowConditions and passes the result back to the owning
 * ticker window. The constructor copies the given conditions into check boxes, numeric editors and
 * the volume combo box. OK builds a fresh HiLowConditions from those controls and hands it to the
 * owner's ApplyPreferences. Cancel just closes. Between these, handlers on the price, net change
 * and percent change editors clear the opposite bound when low and high conflict, so a pair left
 * holding numbers never has low above high.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.Forms;
using BaseUtils;

namespace caltaVan.UI.HiLowTicker
{
    public partial class HiLowTickerPropertiesForm : BaseForm
    {
        public HiLowTickerPropertiesForm(HiLowConditions preferences)
        {
            this.InitializeComponent();

            this.SetZPFormSize(new Size(658, 300));
            
            this.cbxNYSEListed.Checked = preferences.NYSE;
            this.cbxAMEXListed.Checked = preferences.Amex;
            this.cbxNasdaqListed.Checked = preferences.Nasdaq;
            this.cbxOTCPink.Checked = preferences.OTC;
            this.cbxBATSListed.Checked = preferences.BATS;
            this.cbxISEListed.Checked = preferences.ISE;

            // SetSpinValue shows null and NaN as an empty field; a stored 0 bound is shown as 0.
            SetSpinValue(priceLow, preferences.MinPrice);
            SetSpinValue(priceHigh, preferences.MaxPrice);

            SetSpinValue(netChgLow, preferences.MinChange);
            SetSpinValue(netChgHigh, preferences.MaxChange);

            SetSpinValue(percChgLow, preferences.PctChangeLow);
            SetSpinValue(percChgHigh, preferences.PctChangeHigh);

            // A stored limit of 0 leaves the editor at the designer's null, i.e. empty. The OK
            // handler writes 0 back for an empty editor, so "no volume limit" round-trips as 0.
            if (preferences.VolumeLimit != 0)
            {
                VolumeLimit.Value = preferences.VolumeLimit;
            }


            // VolumeType 1 is "Greater Than" and 2 is "Less Than". Any other stored value, such as
            // 0, also shows "Greater Than". Setting Text on this DropDownList selects the item
            // with that text.
            switch (preferences.VolumeType)
            {
                case 1:
                    this.volumeType.Text = "Greater Than";
                    break;
                case 2:
                    this.volumeType.Text = "Less Than";
                    break;
                default:
                    this.volumeType.Text = "Greater Than";
                    break;
            }

            // HiLowTypeFilter is a flag set. Each box is checked only when its own bit is present,
            // so a value holding both day bits checks both day boxes.
            this.cb52WeekHigh.Checked = (preferences.HiLowTypeFilter & HiLowFilter.FiftyTwoWeekHigh) == HiLowFilter.FiftyTwoWeekHigh;
            this.cb52WeekLow.Checked = (preferences.HiLowTypeFilter & HiLowFilter.FiftyTwoWeekLow) == HiLowFilter.FiftyTwoWeekLow;
            this.cbDayHigh.Checked = (preferences.HiLowTypeFilter & HiLowFilter.DayHigh) == HiLowFilter.DayHigh;
            this.cbDayLow.Checked = (preferences.HiLowTypeFilter & HiLowFilter.DayLow) == HiLowFilter.DayLow;

        }

        private void uBtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Gives null for an empty editor or for any value that is not boxed as a double. The null
        /// round-trips through SetSpinValue as an empty field.
        /// </summary>
        private Nullable<double> GetSpinValue(Infragistics.Win.UltraWinEditors.UltraNumericEditor editor)
        {
            if (editor.Value is double)
            {
                return (double)editor.Value;
            }
            else
            {
                return null;
            }
        }
    
        private void uBtnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // A new object is filled rather than the one passed to the constructor. Any
                // HiLowConditions member not assigned below keeps the default of a newly
                // constructed instance.
                var preferences = new HiLowConditions();

                preferences.NYSE = cbxNYSEListed.Checked;
                preferences.Amex = cbxAMEXListed.Checked;
                preferences.Nasdaq = cbxNasdaqListed.Checked;
                preferences.OTC = cbxOTCPink.Checked;
                preferences.BATS = cbxBATSListed.Checked;
                preferences.ISE = cbxISEListed.Checked;

                preferences.MinPrice = GetSpinValue(priceLow);
                preferences.MaxPrice = GetSpinValue(priceHigh);
                preferences.MinChange = GetSpinValue(netChgLow);
                preferences.MaxChange = GetSpinValue(netChgHigh);
                preferences.PctChangeLow = GetSpinValue(percChgLow);
                preferences.PctChangeHigh = GetSpinValue(percChgHigh);


                // Only a value boxed as int is read. Anything else, including an empty editor,
                // stores 0, which the constructor treats as no limit.
                if (VolumeLimit.Value is int)
                {
                    preferences.VolumeLimit = (int)VolumeLimit.Value;
                }
                else
                {
                    preferences.VolumeLimit = 0;
                }

                // Maps the list position to the stored code: index 0 gives 1 and index 1 gives 2.
                // No selection (index -1) falls back to 1.
                if (this.volumeType.SelectedIndex == 0 || this.volumeType.SelectedIndex == 1)
                {
                    preferences.VolumeType = this.volumeType.SelectedIndex + 1;
                }
                else
                {
                    preferences.VolumeType = 1;
                }

                // Starts from None and ORs in one bit per checked box. Checking "52-Week High" and
                // "Day Low" yields FiftyTwoWeekHigh | DayLow, and no boxes yields None.
                HiLowFilter val = HiLowFilter.None;

                if (this.cb52WeekHigh.Checked)
                {
                    val |= HiLowFilter.FiftyTwoWeekHigh;
                }
                if (this.cb52WeekLow.Checked)
                {
                    val |= HiLowFilter.FiftyTwoWeekLow;
                }
                if (this.cbDayHigh.Checked)
                {
                    val |= HiLowFilter.DayHigh;
                }
                if (this.cbDayLow.Checked)
                {
                    val |= HiLowFilter.DayLow;
                }

                preferences.HiLowTypeFilter = val;

                // The new conditions are applied only when the owner is a HiLowTickerForm.
                // Otherwise the dialog closes and the edits are dropped.
                HiLowTickerForm parent = this.Owner as HiLowTickerForm;
                if (parent != null)
                {
                    parent.ApplyPreferences(preferences);
                }
                
                this.Close();
                this.Hide();
            }
            catch (Exception ex)
            {
                // A failure anywhere above is logged and the dialog stays open, since Close is
                // skipped.
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// When leaving the low price, a high that is now below it is emptied. For example, low 10
        /// and high 5 clears high. Equal values are kept, and nothing happens if either field is
        /// empty.
        /// </summary>
        private void priceLow_Leave(object sender, EventArgs e)
        {
            if (priceLow.Value is double)
            {
                double fromVal = (double)priceLow.Value;
                if (priceHigh.Value is double)
                {
                    double toVal = (double)priceHigh.Value;
                    if (fromVal > toVal)
                    {
                        priceHigh.Value = System.DBNull.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of the low check: leaving high at 5 while low is 10 empties low instead.
        /// </summary>
        private void priceHigh_Leave(object sender, EventArgs e)
        {
            if (priceHigh.Value is double)
            {
                double toVal = (double)priceHigh.Value;
                if (priceLow.Value is double)
                {
                    double fromVal = (double)priceLow.Value;
                    if (toVal < fromVal)
                    {                        
                        priceLow.Value = System.DBNull.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Runs when focus enters the low net change field, so it compares the values already
        /// present at that moment. If low exceeds high, high is emptied.
        /// </summary>
        private void netChgLow_Enter(object sender, EventArgs e)
        {
            if (netChgLow.Value is double)
            {
                double fromVal = (double)netChgLow.Value;
                if (netChgHigh.Value is double)
                {
                    double toVal = (double)netChgHigh.Value;
                    if (fromVal > toVal)
                    {
                        netChgHigh.Value = System.DBNull.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Runs when focus leaves the high net change field. A high below the current low empties
        /// the low field.
        /// </summary>
        private void netChgHigh_Leave(object sender, EventArgs e)
        {
            if (netChgHigh.Value is double)
            {
                double toVal = (double)netChgHigh.Value;
                if (netChgLow.Value is double)
                {
                    double fromVal = (double)netChgLow.Value;
                    if (toVal < fromVal)
                    {
                        netChgLow.Value = System.DBNull.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Same check as the net change pair, but on entering the low percent field. A low above
        /// the high empties the high.
        /// </summary>
        private void percChgLow_Enter(object sender, EventArgs e)
        {
            if (percChgLow.Value is double)
            {
                double fromVal = (double)percChgLow.Value;
                if (percChgHigh.Value is double)
                {
                    double toVal = (double)percChgHigh.Value;
                    if (fromVal > toVal)
                    {
                        percChgHigh.Value = System.DBNull.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Also runs on Enter. A high below the low empties the low, so the pair is checked when
        /// focus arrives rather than when typing finishes.
        /// </summary>
        private void percChgHigh_Enter(object sender, EventArgs e)
        {
            if (percChgHigh.Value is double)
            {
                double toVal = (double)percChgHigh.Value;
                if (percChgLow.Value is double)
                {
                    double fromVal = (double)percChgLow.Value;
                    if (toVal < fromVal)
                    {
                        percChgLow.Value = System.DBNull.Value;
                    }
                }
            }
        }
    }
}

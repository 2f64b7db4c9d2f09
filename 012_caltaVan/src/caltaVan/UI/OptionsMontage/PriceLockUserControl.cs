/*
 * Shows a price in a numeric editor beside a button that toggles a lock flag, swapping the
 * button's image on each change. Changing Locked raises OnLockChanged only when the value really
 * changes. Any attempt to edit the price by typing, arrow keys or the spin buttons clears the lock
 * first. The spin buttons step the price by 0.01 and stop at the editor's minimum and maximum.
 */
using System;
using caltaVan.UI.Themes;
using System.Windows.Forms;
using WFControls = Infragistics.Win.UltraWinEditors;
using InfraWin = Infragistics.Win;
using InfraMisc = Infragistics.Win.Misc;
using System.ComponentModel;
using caltaVan.Core;
using caltaVan.Properties;

namespace caltaVan.UI.OptionsMontage
{
    public class PriceLockUserControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Starts false, meaning unlocked.
        /// </summary>
        bool _locked;
        bool _showLockedIcon;

        private System.ComponentModel.IContainer components;
        private WFControls.UltraNumericEditor unedPrice;
        public InfraMisc.UltraButton LockButton;

        public event EventHandler OnPriceChanged;
        public event EventHandler OnLockChanged;
        public event EventHandler OnSpinButtonClicked;
        public event EventHandler OnPriceChangedByUser;
        public event EventHandler OnForceUnlock;

        public bool ShowLockedIcon
        {
            get => _showLockedIcon;
            set
            {
                _showLockedIcon = value;

                LockButton.Visible = _showLockedIcon;
            }
        }

        public bool Locked

        {
            get => _locked;
            set
            {
                // The early return means OnLockChanged fires only on a real change, which stops
                // listeners that set Locked back from looping.
                if (_locked == value)
                    return;

                _locked = value;
                SetLockImage();
                OnLockChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public (int Min, int Max) PriceLimits
        {
            get => (unedPrice.MinValue.To<int>(), unedPrice.MaxValue.To<int>());
            set
            {
                // Tuple comparison checks both bounds, so the editor limits are rewritten only
                // when one of them differs.
                if(value != PriceLimits)
                {
                    unedPrice.MinValue = value.Min;
                    unedPrice.MaxValue = value.Max;
                }
            }
        }

        public bool IsEditable
        {
            get => unedPrice.Enabled;
            set => unedPrice.Enabled = value;
        }

        public decimal Value
        {
            // Convert.ToDecimal returns 0 for a null editor value.
            get => Convert.ToDecimal(unedPrice.Value);
            set => unedPrice.Value = value;
        }

        /// <summary>
        /// Alias of Value; both read and write the same editor.
        /// </summary>
        public decimal Price
        {
            get => Value;
            set => Value = value;
        }


        public PriceLockUserControl()
        {
            InitializeComponent();

            ShowLockedIcon = true;
            // Needed because _locked starts false and the Locked setter would skip SetLockImage
            // for an unchanged value.
            SetLockImage();
        }

        void SetLockImage()
        {
            // Picks one of two resource images depending on whether the price is locked.
            LockButton.Appearance.Image = _locked ? Resources.ResourceManager.GetObject("price_nolink") : Resources.ResourceManager.GetObject("price_link");
        }

        private void btnLock_Click(object sender, EventArgs e)
        {
            Locked = !_locked;
        }

        public void SetColorsOnControls()
        {
            this.BackColor = System.Drawing.Color.Transparent;
        }

        //if user is trying to change the value wile locked -> unlocks it
        private void unedPrice_KeyPress(object sender, KeyPressEventArgs e)

        {
            // Any typed character except Tab unlocks, so tabbing through the field leaves the lock
            // as it was.
            if (Locked && e.KeyChar != '\t')
                Locked = false;
        }

        private void unedPrice_EditorSpinButtonClick(object sender, WFControls.SpinButtonClickEventArgs e)
        {
            // Unlocks before stepping, so OnLockChanged listeners run before the value changes.
            Locked = false; //unlock the lock if the user manually presses the spin button

            var numEditor = sender as WFControls.UltraNumericEditor;
            if (numEditor != null)
            {
                // The editor's bounds are cast to int, and each click moves the value by 0.01,
                // e.g. 5.00 to 4.99 or 5.01.
                double currentValue = Convert.ToDouble(numEditor.Value);
                int low = (int)numEditor.MinValue;
                int high = (int)numEditor.MaxValue;
                
                if (e.ButtonType == InfraWin.UltraWinEditors.SpinButtonItem.PreviousItem)
                {
                    //min = less (left) value
                    var previousVolValue = currentValue - .01;
                    // Clamps at the minimum and disables further down-steps; e.g. min 0 and value
                    // 0.01 gives 0 and turns the down button off.
                    if (previousVolValue <= low)
                    {
                        previousVolValue = low;
                        ((WFControls.SpinEditorButton)numEditor.ButtonsRight[0]).CanSpinPreviousItem = false;
                    }
                    else
                        ((WFControls.SpinEditorButton)numEditor.ButtonsRight[0]).CanSpinPreviousItem = true;
                    ((WFControls.SpinEditorButton)numEditor.ButtonsRight[0]).CanSpinNextItem = true;
                    numEditor.Value = previousVolValue;
                }

                if (e.ButtonType == InfraWin.UltraWinEditors.SpinButtonItem.NextItem)
                {
                    //max = more (right) value
                    var nextVolValue = currentValue + .01;
                    // Clamps at the maximum and disables further up-steps; e.g. max 10 and value
                    // 9.995 gives 10.
                    if (nextVolValue >= high)
                    {
                        nextVolValue = high;
                        ((WFControls.SpinEditorButton)numEditor.ButtonsRight[0]).CanSpinNextItem = false;
                    }

                    else
                        ((WFControls.SpinEditorButton)numEditor.ButtonsRight[0]).CanSpinPreviousItem = true;

                    numEditor.Value = nextVolValue;
                }
            }

            // Raised after any value change, and also when sender is not a numeric editor.
            OnSpinButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        //if user is trying to change the value wile locked -> unlocks it
        private void unedPrice_KeyDown(object sender, KeyEventArgs e)
        {
            // Up and Down can step the value, so they unlock just as typing does.
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
                Locked = false;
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
        /// Builds the editor with one spin button (100 ms repeat) and the "-nnnn.nn" input mask,
        /// docks the lock button on the right, and wires the key, spin and click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            WFControls.SpinEditorButton spinEditorButton1 = new WFControls.SpinEditorButton();
            InfraWin.Appearance appearance1 = new InfraWin.Appearance();
            this.unedPrice = new WFControls.UltraNumericEditor();
            this.LockButton = new InfraMisc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.unedPrice)).BeginInit();
            this.SuspendLayout();
            // 
            // unedPrice
            // 
            this.unedPrice.AutoSize = false;
            spinEditorButton1.Interval = 100;
            this.unedPrice.ButtonsRight.Add(spinEditorButton1);
            this.unedPrice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.unedPrice.Location = new System.Drawing.Point(0, 0);
            this.unedPrice.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.unedPrice.MaskInput = "-nnnn.nn";
            this.unedPrice.Name = "unedPrice";
            this.unedPrice.NullText = "0.00";
            this.unedPrice.Size = new System.Drawing.Size(90, 30);
            this.unedPrice.TabIndex = 10;
            this.unedPrice.EditorSpinButtonClick += new WFControls.SpinButtonClickEventHandler(this.unedPrice_EditorSpinButtonClick);
            this.unedPrice.KeyDown += new System.Windows.Forms.KeyEventHandler(this.unedPrice_KeyDown);
            this.unedPrice.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.unedPrice_KeyPress);
            // 
            // LockButton
            // 
            appearance1.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.LockButton.Appearance = appearance1;
            this.LockButton.ButtonStyle = InfraWin.UIElementButtonStyle.Flat;
            this.LockButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.LockButton.Location = new System.Drawing.Point(90, 0);
            this.LockButton.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.LockButton.Name = "LockButton";
            this.LockButton.Size = new System.Drawing.Size(27, 30);
            this.LockButton.TabIndex = 11;
            this.LockButton.Click += new System.EventHandler(this.btnLock_Click);
            // 
            // PriceLockUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.unedPrice);
            this.Controls.Add(this.LockButton);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.Name = "PriceLockUserControl";
            this.Size = new System.Drawing.Size(117, 30);
            ((System.ComponentModel.ISupportInitialize)(this.unedPrice)).EndInit();
            this.ResumeLayout(false);
        }

    }
}

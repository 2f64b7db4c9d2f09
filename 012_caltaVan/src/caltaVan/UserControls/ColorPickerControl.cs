/*
 * Combines a tabbed color picker, three red, green and blue number boxes and a preview swatch in
 * one user control. A change in the picker, whether from the user or from the Color setter, copies
 * its channels into the boxes, paints the swatch and raises ColorChanged. Editing a box repaints
 * only the swatch, and the picker and Color keep their earlier value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Appearance = Infragistics.Win.Appearance;


namespace caltaVan.UserControls
{
    /// <summary>
    /// System.Windows.Forms.UserControl wrapper for Infragistics TabbedColorPicker control
    /// </summary>
    public class ColorPickerControl : UserControl
    {
        public delegate void ColorChangedHandler(object sender, ColorChangedEventArgs e);

        public class ColorChangedEventArgs : EventArgs
        {
            /// <summary>
            /// The parameterless form reports black.
            /// </summary>
            public ColorChangedEventArgs()
            {
                changedColor = Color.Black;
            }

            public ColorChangedEventArgs(Color newColor)
            {
                changedColor = newColor;
            }

            public Color changedColor { get; set; }
        }

        IContainer components;
        UltraLabel ulblForeBox;
        UltraLabel ulblBlueFore;
        UltraNumericEditor unedBlueFore;
        UltraNumericEditor unedGreenFore;
        UltraNumericEditor unedRedFore;
        UltraLabel ulblNewCurrentFore;
        UltraLabel ulblGreenFore;
        UltraLabel ulblRedFore;
        Infragistics.Win.TabbedColorPicker uColorPicker;

        public Color Color
        {
            get { return uColorPicker.Color; }

            set
            {
                uColorPicker.Color = value;
                // Calls the handler directly so the boxes, swatch and subscribers follow the new
                // color. The handler reads neither argument, so passing null is acceptable.
                uColorPicker_ColorChanged(null, null);
            }
        }


        public ColorPickerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Process change events in ColorPicker control.
        /// </summary>
        private void uColorPicker_ColorChanged(object sender, EventArgs e)
        {
            // Each channel is written as text. For example, a picker color of (255, 128, 0) puts
            // 255, 128 and 0 in the red, green and blue boxes.
            unedRedFore.Text = uColorPicker.Color.R.ToString();
            unedGreenFore.Text = uColorPicker.Color.G.ToString();
            unedBlueFore.Text = uColorPicker.Color.B.ToString();

            ulblForeBox.Appearance.BackColor = uColorPicker.Color;

            OnColorChanged(new ColorChangedEventArgs(uColorPicker.Color));
        }


        private void unedFore_ValueChanged(object sender, EventArgs e)
        {
            // Repaints only when all three boxes show a value. The boxes' 0–255 bounds keep each
            // part in the range Color.FromArgb accepts, and the result is opaque; for example, 10,
            // 20, 30 paints RGB(10, 20, 30).
            if (unedRedFore.Value.ToString() != "" && unedGreenFore.Value.ToString() != "" && unedBlueFore.Value.ToString() != "")
                ulblForeBox.Appearance.BackColor = Color.FromArgb(int.Parse(unedRedFore.Value.ToString()), int.Parse(unedGreenFore.Value.ToString()), int.Parse(unedBlueFore.Value.ToString()));
        }

        public event ColorChangedHandler ColorChanged;
        /// <summary>
        /// Fires for both user picks and Color setter calls, and does nothing without subscribers.
        /// </summary>
        protected virtual void OnColorChanged(ColorChangedEventArgs e)
        {
            if (ColorChanged != null)
                ColorChanged(this, e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and only the base
            // disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Appearance();
            Infragistics.Win.Appearance appearance2 = new Appearance();
            Infragistics.Win.Appearance appearance3 = new Appearance();
            Infragistics.Win.Appearance appearance4 = new Appearance();
            this.ulblForeBox = new Infragistics.Win.Misc.UltraLabel();
            this.ulblBlueFore = new Infragistics.Win.Misc.UltraLabel();
            this.unedBlueFore = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.unedGreenFore = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.unedRedFore = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.ulblNewCurrentFore = new Infragistics.Win.Misc.UltraLabel();
            this.ulblGreenFore = new Infragistics.Win.Misc.UltraLabel();
            this.ulblRedFore = new Infragistics.Win.Misc.UltraLabel();
            this.uColorPicker = new Infragistics.Win.TabbedColorPicker();
            ((System.ComponentModel.ISupportInitialize)(this.unedBlueFore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.unedGreenFore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.unedRedFore)).BeginInit();
            this.SuspendLayout();
            // 
            // ulblForeBox
            // 
            appearance1.BackColor = System.Drawing.Color.White;
            this.ulblForeBox.Appearance = appearance1;
            this.ulblForeBox.Location = new System.Drawing.Point(284, 191);
            this.ulblForeBox.Name = "ulblForeBox";
            this.ulblForeBox.Size = new System.Drawing.Size(48, 35);
            this.ulblForeBox.TabIndex = 39;
            this.ulblForeBox.UseAppStyling = false;
            // 
            // ulblBlueFore
            // 
            this.ulblBlueFore.AutoSize = true;
            this.ulblBlueFore.Location = new System.Drawing.Point(230, 83);
            this.ulblBlueFore.Name = "ulblBlueFore";
            this.ulblBlueFore.Size = new System.Drawing.Size(30, 14);
            this.ulblBlueFore.TabIndex = 38;
            this.ulblBlueFore.Text = "Blue:";
            this.ulblBlueFore.UseAppStyling = false;
            // 
            // unedBlueFore
            // 
            this.unedBlueFore.AlwaysInEditMode = true;
            appearance2.TextHAlignAsString = "Left";
            this.unedBlueFore.Appearance = appearance2;
            this.unedBlueFore.Location = new System.Drawing.Point(267, 76);
            this.unedBlueFore.MaxValue = ((object)(255));
            this.unedBlueFore.MinValue = ((object)(0));
            this.unedBlueFore.Name = "unedBlueFore";
            this.unedBlueFore.Nullable = true;
            this.unedBlueFore.PromptChar = ' ';
            this.unedBlueFore.Size = new System.Drawing.Size(42, 21);
            this.unedBlueFore.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.unedBlueFore.SpinIncrement = ((object)(1));
            this.unedBlueFore.TabIndex = 36;
            this.unedBlueFore.UseAppStyling = false;
            this.unedBlueFore.ValueChanged += new EventHandler(this.unedFore_ValueChanged);
            // 
            // unedGreenFore
            // 
            this.unedGreenFore.AlwaysInEditMode = true;
            appearance3.TextHAlignAsString = "Left";
            this.unedGreenFore.Appearance = appearance3;
            this.unedGreenFore.Location = new System.Drawing.Point(267, 49);
            this.unedGreenFore.MaxValue = ((object)(255));
            this.unedGreenFore.MinValue = ((object)(0));
            this.unedGreenFore.Name = "unedGreenFore";
            this.unedGreenFore.Nullable = true;
            this.unedGreenFore.PromptChar = ' ';
            this.unedGreenFore.Size = new System.Drawing.Size(42, 21);
            this.unedGreenFore.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.unedGreenFore.SpinIncrement = ((object)(1));
            this.unedGreenFore.TabIndex = 37;
            this.unedGreenFore.UseAppStyling = false;
            this.unedGreenFore.ValueChanged += new EventHandler(this.unedFore_ValueChanged);
            // 
            // unedRedFore
            // 
            this.unedRedFore.AlwaysInEditMode = true;
            this.unedRedFore.Location = new System.Drawing.Point(267, 22);
            this.unedRedFore.MaxValue = ((object)(255));
            this.unedRedFore.MinValue = ((object)(0));
            this.unedRedFore.Name = "unedRedFore";
            this.unedRedFore.Nullable = true;
            this.unedRedFore.PromptChar = ' ';
            this.unedRedFore.Size = new System.Drawing.Size(42, 21);
            this.unedRedFore.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.unedRedFore.SpinIncrement = ((object)(1));
            this.unedRedFore.TabIndex = 35;
            this.unedRedFore.UseAppStyling = false;
            this.unedRedFore.ValueChanged += new EventHandler(this.unedFore_ValueChanged);
            // 
            // ulblNewCurrentFore
            // 
            appearance4.TextVAlignAsString = "Bottom";
            this.ulblNewCurrentFore.Appearance = appearance4;
            this.ulblNewCurrentFore.Location = new System.Drawing.Point(230, 191);
            this.ulblNewCurrentFore.Name = "ulblNewCurrentFore";
            this.ulblNewCurrentFore.Size = new System.Drawing.Size(48, 35);
            this.ulblNewCurrentFore.TabIndex = 34;
            this.ulblNewCurrentFore.Text = "New Current:";
            this.ulblNewCurrentFore.UseAppStyling = false;
            // 
            // ulblGreenFore
            // 
            this.ulblGreenFore.AutoSize = true;
            this.ulblGreenFore.Location = new System.Drawing.Point(230, 56);
            this.ulblGreenFore.Name = "ulblGreenFore";
            this.ulblGreenFore.Size = new System.Drawing.Size(39, 14);
            this.ulblGreenFore.TabIndex = 32;
            this.ulblGreenFore.Text = "Green:";
            this.ulblGreenFore.UseAppStyling = false;
            // 
            // ulblRedFore
            // 
            this.ulblRedFore.AutoSize = true;
            this.ulblRedFore.Location = new System.Drawing.Point(230, 29);
            this.ulblRedFore.Name = "ulblRedFore";
            this.ulblRedFore.Size = new System.Drawing.Size(28, 14);
            this.ulblRedFore.TabIndex = 33;
            this.ulblRedFore.Text = "Red:";
            this.ulblRedFore.UseAppStyling = false;
            // 
            // uColorPicker
            // 
            this.uColorPicker.Color = System.Drawing.SystemColors.Control;
            this.uColorPicker.Location = new System.Drawing.Point(3, 3);
            this.uColorPicker.Name = "uColorPicker";
            this.uColorPicker.Size = new System.Drawing.Size(205, 223);
            this.uColorPicker.TabIndex = 31;
            this.uColorPicker.ColorChanged += new EventHandler(this.uColorPicker_ColorChanged);
            // 
            // ColorPickerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ulblForeBox);
            this.Controls.Add(this.ulblBlueFore);
            this.Controls.Add(this.unedBlueFore);
            this.Controls.Add(this.unedGreenFore);
            this.Controls.Add(this.unedRedFore);
            this.Controls.Add(this.ulblNewCurrentFore);
            this.Controls.Add(this.ulblGreenFore);
            this.Controls.Add(this.ulblRedFore);
            this.Controls.Add(this.uColorPicker);
            this.Name = "ColorPickerControl";
            this.Size = new System.Drawing.Size(340, 235);
            ((System.ComponentModel.ISupportInitialize)(this.unedBlueFore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.unedGreenFore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.unedRedFore)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

/*
 * Shows a modal-style alarm dialog that plays the alarm sound and can make its message area blink.
 * Blinking is driven by a 500 ms timer that swaps the group box and label between maroon and
 * transparent. It starts when the form becomes visible, but only for priority 2 alarms or outside
 * back office. It stops when the form hides, when the user presses Stop Flickering, or when the
 * form is disposed.
 */
using System;
using System.Windows.Forms;
using caltaVan.Extensions;
using caltaVan.Forms;
using Infragistics.Win;
using System.Drawing;
using Timer = System.Windows.Forms.Timer;

namespace caltaVan.Main
{
	public class AlarmMessageForm : BaseForm
	{
		System.ComponentModel.IContainer components;
		Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
		Infragistics.Win.Misc.UltraButton ultraButton11;
		Infragistics.Win.Misc.UltraButton ultraButton10;
		Infragistics.Win.Misc.UltraButton btnOK;
		Button btnStopFlickering;
		Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel labelMessage;

        Timer t = new Timer();

        /// <summary>
        /// The setter writes Value, which the label renders as formatted text; the getter reads
        /// Text.
        /// </summary>
        public string Message
        {
            get { return labelMessage.Text; }
            set { labelMessage.Value = value; }
        }
		public AlarmMessageForm()
		{
            InitializeComponent();
            // The sound plays here and again in the VisibleChanged handler, so a shown form plays
            // it twice.
            DataManager.DataManager.PlayAlarmSound();
            t.Interval = 500;
            t.Tick += new EventHandler(t_Tick);
		}

        private void SetColors(Color color)
        {
            ultraGroupBox2.Appearance.BackColor = color;
            labelMessage.Appearance.BackColor = color;
        }

        /// <summary>
        /// The early return keeps the second check from flipping the colour straight back in the
        /// same tick. Any starting colour other than these two makes each tick do nothing.
        /// </summary>
        void t_Tick(object sender, EventArgs e)
        {
            if (ultraGroupBox2.Appearance.BackColor == Color.Transparent)
            {
                SetColors(Color.Maroon);

                return;
            }
            if (ultraGroupBox2.Appearance.BackColor == Color.Maroon)
            {
                SetColors(Color.Transparent);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void AlarmMessageForm_VisibleChanged(object sender, EventArgs e)
        {
            if(Visible)
            {
                DataManager.DataManager.PlayAlarmSound();
                // Priority is read when the form becomes visible, so it must be set before Show
                // for priority 2 to force blinking.
                if (Priority == 2 || ! this.Service<DataManager.DataManager>().IsBackOffice)
                {
                    btnStopFlickering.Visible = true;
                    SetColors(Color.Maroon);
                    t.Start();
                }
            }
            else
            {
                // Hiding stops the timer but leaves whichever colour was last set.
                t.Stop();
            }
        }

        public long Priority { get; set; }

        private void btnStopFlickering_Click(object sender, EventArgs e)
        {
            t.Stop();
            SetColors(Color.Transparent);
            btnStopFlickering.Visible = false;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The timer is not in components, so it is stopped and disposed here itself.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				t.Stop();
				t.Dispose();
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.btnStopFlickering = new System.Windows.Forms.Button();
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            this.labelMessage = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            this.ultraButton11 = new Infragistics.Win.Misc.UltraButton();
            this.ultraButton10 = new Infragistics.Win.Misc.UltraButton();
            this.btnOK = new Infragistics.Win.Misc.UltraButton();
            this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            this.BaseForm_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.btnStopFlickering);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.ultraGroupBox2);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.ultraButton11);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.ultraButton10);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.btnOK);
            this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(415, 161);
            // 
            // btnStopFlickering
            // 
            this.btnStopFlickering.ForeColor = System.Drawing.Color.White;
            this.btnStopFlickering.Location = new System.Drawing.Point(297, 132);
            this.btnStopFlickering.Name = "btnStopFlickering";
            this.btnStopFlickering.Size = new System.Drawing.Size(94, 23);
            this.btnStopFlickering.TabIndex = 7;
            this.btnStopFlickering.Text = "Stop Flickering";
            this.btnStopFlickering.UseVisualStyleBackColor = true;
            this.btnStopFlickering.Visible = false;
            this.btnStopFlickering.Click += new System.EventHandler(this.btnStopFlickering_Click);
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.Controls.Add(this.labelMessage);
            this.ultraGroupBox2.ForeColor = System.Drawing.Color.White;
            appearance2.ForeColor = System.Drawing.Color.White;
            this.ultraGroupBox2.HeaderAppearance = appearance2;
            this.ultraGroupBox2.Location = new System.Drawing.Point(8, 11);
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.Size = new System.Drawing.Size(401, 115);
            this.ultraGroupBox2.TabIndex = 6;
            this.ultraGroupBox2.UseAppStyling = false;
            // 
            // labelMessage
            // 
            this.labelMessage.Location = new System.Drawing.Point(6, 6);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.ReadOnly = true;
            this.labelMessage.ScrollBarDisplayStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarDisplayStyle.WhenNeeded;
            this.labelMessage.Size = new System.Drawing.Size(389, 103);
            this.labelMessage.TabIndex = 0;
            this.labelMessage.TabStop = true;
            this.labelMessage.TreatValueAs = Infragistics.Win.FormattedLinkLabel.TreatValueAs.FormattedText;
            this.labelMessage.Value = "";
            // 
            // ultraButton11
            // 
            this.ultraButton11.Location = new System.Drawing.Point(-231, 535);
            this.ultraButton11.Name = "ultraButton11";
            this.ultraButton11.Size = new System.Drawing.Size(47, 23);
            this.ultraButton11.TabIndex = 6;
            this.ultraButton11.Text = "Play";
            // 
            // ultraButton10
            // 
            this.ultraButton10.Location = new System.Drawing.Point(-217, 383);
            this.ultraButton10.Name = "ultraButton10";
            this.ultraButton10.Size = new System.Drawing.Size(47, 23);
            this.ultraButton10.TabIndex = 6;
            this.ultraButton10.Text = "Play";
            // 
            // btnOK
            // 
            appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            appearance3.ForeColor = System.Drawing.Color.White;
            this.btnOK.Appearance = appearance3;
            this.btnOK.Location = new System.Drawing.Point(143, 132);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(125, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.UseAppStyling = false;
            this.btnOK.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // AlarmMessageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(431, 201);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximumSize = new System.Drawing.Size(431, 201);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(431, 201);
            this.Name = "AlarmMessageForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Message";
            this.TopMost = true;
            this.VisibleChanged += new System.EventHandler(this.AlarmMessageForm_VisibleChanged);
            this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}

/*
 * Implements a custom modal message box. The static Show builds the form through a private
 * constructor that stores the text, caption and options, then runs it with ShowDialog. Showing the
 * form fires the Load handler, which first hides every optional control. It then reveals one
 * button panel, an optional system icon and, when don't-show-again info is given, the checkbox
 * plus one time panel. The result comes from the DialogResult each designer button carries, so a
 * click closes the dialog without a click handler.
 */
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace caltaVan.UI.Dialogs {

    public class MessageBoxForm: Form {

        #region Variables

        private Infragistics.Win.Misc.UltraPanel panelDontShowAgainForTime;
        private Infragistics.Win.UltraWinEditors.UltraTimeSpanEditor timeSpanEditorDontShowAgain_For;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private UltraLabel labelMessage;
        private UltraCheckEditor checkEditorDontShowAgain;
        private UltraPanel panelYesNo;
        private UltraButton btnYesNo_No;
        private UltraButton btnYesNo_Yes;
        private UltraPanel panelYesNoCancel;
        private UltraButton btnYesNoCancel_Yes;
        private UltraButton btnYesNoCancel_Cancel;
        private UltraButton btnYesNoCancel_No;
        private UltraPanel panelOkCancel;
        private UltraButton btnOkCancel_Cancel;
        private UltraButton btnOkCancel_Ok;
        private UltraPanel panelOk;
        private UltraButton btnOk_Ok;
        private UltraPanel panelDontShowAgainFromTimeToTime;
        private UltraTimeSpanEditor timeSpanEditorDontShowAgain_From;
        private UltraLabel labelFrom;
        private UltraLabel labelTo;
        private UltraTimeSpanEditor timeSpanEditorDontShowAgain_To;

        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first because it creates labelMessage and the other
        /// controls. Assigning the text afterwards also replaces the designer's placeholder
        /// message.
        /// </summary>
        private MessageBoxForm(string text, string caption, MBButtons buttons, MBIcon icon, MBDontShowAgainInfo dontShowAgainInfo, MBDefaultButton defaultButton) {
            InitializeComponent();

            labelMessage.Text = text;
            Text = caption;
            Buttons = buttons;
            IconType = icon;
            DefaultButton = defaultButton;
            DontShowAgainInfo = dontShowAgainInfo;
        }

        #endregion

        #region Properties

        private MBButtons Buttons { get; set; }
        private MBIcon IconType { get; set; }
        private MBDefaultButton DefaultButton { get; set; }
        private MBDontShowAgainInfo DontShowAgainInfo { get; set; }

        #endregion

        #region Events fire

        /// <summary>
        /// Runs when ShowDialog first displays the form, so the constructor's properties are
        /// already set.
        /// </summary>
        private void MessageBoxForm_Load(object sender, EventArgs e) {
            // All four button panels share location (0, 92), and both time panels share (260, 58).
            // Everything is hidden first so that only the chosen panel of each group shows.
            HideAllPanels();

            #region Panels with buttons

            // A Buttons value outside these four cases leaves no button panel visible.
            switch (Buttons) {
                case MBButtons.OK:
                    panelOk.Visible = true;
                    break;
                case MBButtons.OKCancel:
                    panelOkCancel.Visible = true;
                    break;
                case MBButtons.YesNoCancel:
                    panelYesNoCancel.Visible = true;
                    break;
                case MBButtons.YesNo:
                    panelYesNo.Visible = true;
                    break;
            }

            #endregion


            #region Icons

            // MBIcon.None, or any value not tested here, leaves the picture box empty.
            if (IconType == MBIcon.Error) {
                pictureBox.Image = SystemIcons.Error.ToBitmap();
            }
            else if (IconType == MBIcon.Question) {
                pictureBox.Image = SystemIcons.Question.ToBitmap();
            }
            else if (IconType == MBIcon.Exclamation) {
                pictureBox.Image = SystemIcons.Exclamation.ToBitmap();
            }
            else if (IconType == MBIcon.Asterisk) {
                pictureBox.Image = SystemIcons.Asterisk.ToBitmap();
            }

            #endregion


            #region Panels for "Dont show again"

            // With null info, or a Type other than these two, the checkbox and both time panels
            // stay hidden.
            if (DontShowAgainInfo != null) {
                switch (DontShowAgainInfo.Type) {
                    case MBDontShowAgainType.ForTime:
                        checkEditorDontShowAgain.Visible = true;
                        panelDontShowAgainForTime.Visible = true;
                        break;
                    case MBDontShowAgainType.FromTimeToTime:
                        checkEditorDontShowAgain.Visible = true;
                        panelDontShowAgainFromTimeToTime.Visible = true;
                        break;
                }
            }

            #endregion
        }

        #endregion



        #region Show

        /// <summary>
        /// Returns OK, Cancel, Yes or No from the clicked button. Closing the window with its close
        /// box makes ShowDialog return Cancel.
        /// </summary>
        public static DialogResult Show(string text, string caption, MBButtons buttons, MBIcon icon = MBIcon.None, MBDontShowAgainInfo dontShowAgain = null, MBDefaultButton defaultButton = MBDefaultButton.Button1) {
            var form = new MessageBoxForm(text, caption, buttons, icon, dontShowAgain, defaultButton);

            return form.ShowDialog();
        }

        /// <summary>
        /// Covers the button panels, the checkbox and both time panels, and the Load handler relies
        /// on this reset.
        /// </summary>
        private void HideAllPanels() {
            panelOk.Visible = false;
            panelOkCancel.Visible = false;
            panelYesNo.Visible = false;
            panelYesNoCancel.Visible = false;

            checkEditorDontShowAgain.Visible = false;
            panelDontShowAgainForTime.Visible = false;
            panelDontShowAgainFromTimeToTime.Visible = false;
        }

        #endregion


		#region Designer

		/// <summary>
		/// Disposes the component container only when disposing and it is not null, then defers to
		/// the base Form.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.PictureBox pictureBox;

		/// <summary>
		/// Creates and places every control and subscribes MessageBoxForm_Load to Load. The form is
		/// a fixed, top-most dialog centred on its parent and kept out of the taskbar.
		/// </summary>
		private void InitializeComponent() {
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			labelMessage = new UltraLabel();
			checkEditorDontShowAgain = new UltraCheckEditor();
			pictureBox = new PictureBox();
			panelYesNo = new UltraPanel();
			btnYesNo_No = new UltraButton();
			btnYesNo_Yes = new UltraButton();
			panelYesNoCancel = new UltraPanel();
			btnYesNoCancel_Yes = new UltraButton();
			btnYesNoCancel_Cancel = new UltraButton();
			btnYesNoCancel_No = new UltraButton();
			panelOkCancel = new UltraPanel();
			btnOkCancel_Cancel = new UltraButton();
			btnOkCancel_Ok = new UltraButton();
			panelOk = new UltraPanel();
			btnOk_Ok = new UltraButton();
			panelDontShowAgainFromTimeToTime = new UltraPanel();
			panelDontShowAgainForTime = new UltraPanel();
			timeSpanEditorDontShowAgain_From = new UltraTimeSpanEditor();
			labelFrom = new UltraLabel();
			labelTo = new UltraLabel();
			timeSpanEditorDontShowAgain_To = new UltraTimeSpanEditor();
			timeSpanEditorDontShowAgain_For = new UltraTimeSpanEditor();
			ultraLabel1 = new UltraLabel();
			((System.ComponentModel.ISupportInitialize)checkEditorDontShowAgain).BeginInit();
			((System.ComponentModel.ISupportInitialize)pictureBox).BeginInit();
			panelYesNo.ClientArea.SuspendLayout();
			panelYesNo.SuspendLayout();
			panelYesNoCancel.ClientArea.SuspendLayout();
			panelYesNoCancel.SuspendLayout();
			panelOkCancel.ClientArea.SuspendLayout();
			panelOkCancel.SuspendLayout();
			panelOk.ClientArea.SuspendLayout();
			panelOk.SuspendLayout();
			panelDontShowAgainFromTimeToTime.ClientArea.SuspendLayout();
			panelDontShowAgainFromTimeToTime.SuspendLayout();
			panelDontShowAgainForTime.ClientArea.SuspendLayout();
			panelDontShowAgainForTime.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)timeSpanEditorDontShowAgain_From).BeginInit();
			((System.ComponentModel.ISupportInitialize)timeSpanEditorDontShowAgain_To).BeginInit();
			((System.ComponentModel.ISupportInitialize)timeSpanEditorDontShowAgain_For).BeginInit();
			SuspendLayout();
			//
			// labelMessage
			//
			appearance2.FontData.SizeInPoints = 10F;
			labelMessage.Appearance = appearance2;
			labelMessage.Location = new System.Drawing.Point(56, 9);
			labelMessage.Name = "labelMessage";
			labelMessage.Size = new System.Drawing.Size(419, 50);
			labelMessage.TabIndex = 1;
			labelMessage.Text = "This is where the message goes. This will be replaced by the real message. This message is just to see how it looks with a full message";
			//
			// checkEditorDontShowAgain
			//
			appearance1.FontData.SizeInPoints = 10F;
			checkEditorDontShowAgain.Appearance = appearance1;
			checkEditorDontShowAgain.Location = new System.Drawing.Point(63, 65);
			checkEditorDontShowAgain.Name = "checkEditorDontShowAgain";
			checkEditorDontShowAgain.Size = new System.Drawing.Size(222, 20);
			checkEditorDontShowAgain.TabIndex = 2;
			checkEditorDontShowAgain.Text = "Don\'t show this message again";
			//
			// pictureBox
			//
			pictureBox.Location = new System.Drawing.Point(14, 12);
			pictureBox.Name = "pictureBox";
			pictureBox.Size = new System.Drawing.Size(32, 32);
			pictureBox.TabIndex = 0;
			pictureBox.TabStop = false;
			//
			// panelYesNo
			//
			//
			// panelYesNo.ClientArea
			//
			panelYesNo.ClientArea.Controls.Add(btnYesNo_No);
			panelYesNo.ClientArea.Controls.Add(btnYesNo_Yes);
			panelYesNo.Dock = System.Windows.Forms.DockStyle.Bottom;
			panelYesNo.Location = new System.Drawing.Point(0, 92);
			panelYesNo.Name = "panelYesNo";
			panelYesNo.Size = new System.Drawing.Size(491, 41);
			panelYesNo.TabIndex = 11;
			//
			// btnYesNo_No
			//
			btnYesNo_No.Location = new System.Drawing.Point(402, 10);
			btnYesNo_No.Name = "btnYesNo_No";
			btnYesNo_No.Size = new System.Drawing.Size(75, 23);
			btnYesNo_No.TabIndex = 16;
			btnYesNo_No.Text = "No";
			btnYesNo_No.DialogResult = System.Windows.Forms.DialogResult.No;
			//
			// btnYesNo_Yes
			//
			btnYesNo_Yes.Location = new System.Drawing.Point(321, 10);
			btnYesNo_Yes.Name = "btnYesNo_Yes";
			btnYesNo_Yes.Size = new System.Drawing.Size(75, 23);
			btnYesNo_Yes.TabIndex = 15;
			btnYesNo_Yes.Text = "Yes";
			btnYesNo_Yes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			//
			// panelYesNoCancel
			//
			//
			// panelYesNoCancel.ClientArea
			//
			panelYesNoCancel.ClientArea.Controls.Add(btnYesNoCancel_Yes);
			panelYesNoCancel.ClientArea.Controls.Add(btnYesNoCancel_Cancel);
			panelYesNoCancel.ClientArea.Controls.Add(btnYesNoCancel_No);
			panelYesNoCancel.Location = new System.Drawing.Point(0, 92);
			panelYesNoCancel.Name = "panelYesNoCancel";
			panelYesNoCancel.Size = new System.Drawing.Size(494, 41);
			panelYesNoCancel.TabIndex = 17;
			//
			// btnYesNoCancel_Yes
			//
			btnYesNoCancel_Yes.Location = new System.Drawing.Point(240, 10);
			btnYesNoCancel_Yes.Name = "btnYesNoCancel_Yes";
			btnYesNoCancel_Yes.Size = new System.Drawing.Size(75, 23);
			btnYesNoCancel_Yes.TabIndex = 17;
			btnYesNoCancel_Yes.Text = "Yes";
			btnYesNoCancel_Yes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			//
			// btnYesNoCancel_Cancel
			//
			btnYesNoCancel_Cancel.Location = new System.Drawing.Point(402, 10);
			btnYesNoCancel_Cancel.Name = "btnYesNoCancel_Cancel";
			btnYesNoCancel_Cancel.Size = new System.Drawing.Size(75, 23);
			btnYesNoCancel_Cancel.TabIndex = 16;
			btnYesNoCancel_Cancel.Text = "Cancel";
			btnYesNoCancel_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			//
			// btnYesNoCancel_No
			//
			btnYesNoCancel_No.Location = new System.Drawing.Point(321, 10);
			btnYesNoCancel_No.Name = "btnYesNoCancel_No";
			btnYesNoCancel_No.Size = new System.Drawing.Size(75, 23);
			btnYesNoCancel_No.TabIndex = 15;
			btnYesNoCancel_No.Text = "No";
			btnYesNoCancel_No.DialogResult = System.Windows.Forms.DialogResult.No;
			//
			// panelOkCancel
			//
			//
			// panelOkCancel.ClientArea
			//
			panelOkCancel.ClientArea.Controls.Add(btnOkCancel_Cancel);
			panelOkCancel.ClientArea.Controls.Add(btnOkCancel_Ok);
			panelOkCancel.Location = new System.Drawing.Point(0, 92);
			panelOkCancel.Name = "panelOkCancel";
			panelOkCancel.Size = new System.Drawing.Size(494, 41);
			panelOkCancel.TabIndex = 18;
			//
			// btnOkCancel_Cancel
			//
			btnOkCancel_Cancel.Location = new System.Drawing.Point(402, 10);
			btnOkCancel_Cancel.Name = "btnOkCancel_Cancel";
			btnOkCancel_Cancel.Size = new System.Drawing.Size(75, 23);
			btnOkCancel_Cancel.TabIndex = 16;
			btnOkCancel_Cancel.Text = "Cancel";
			btnOkCancel_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			//
			// btnOkCancel_Ok
			//
			btnOkCancel_Ok.Location = new System.Drawing.Point(321, 10);
			btnOkCancel_Ok.Name = "btnOkCancel_Ok";
			btnOkCancel_Ok.Size = new System.Drawing.Size(75, 23);
			btnOkCancel_Ok.TabIndex = 15;
			btnOkCancel_Ok.Text = "Ok";
			btnOkCancel_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			//
			// panelOk
			//
			//
			// panelOk.ClientArea
			//
			panelOk.ClientArea.Controls.Add(btnOk_Ok);
			panelOk.Location = new System.Drawing.Point(0, 92);
			panelOk.Name = "panelOk";
			panelOk.Size = new System.Drawing.Size(494, 41);
			panelOk.TabIndex = 19;
			//
			// btnOk_Ok
			//
			btnOk_Ok.Location = new System.Drawing.Point(402, 10);
			btnOk_Ok.Name = "btnOk_Ok";
			btnOk_Ok.Size = new System.Drawing.Size(75, 23);
			btnOk_Ok.TabIndex = 16;
			btnOk_Ok.Text = "Ok";
			btnOk_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			//
			// panelDontShowAgainFromTimeToTime
			//
			//
			// panelDontShowAgainFromTimeToTime.ClientArea
			//
			panelDontShowAgainFromTimeToTime.ClientArea.Controls.Add(timeSpanEditorDontShowAgain_From);
			panelDontShowAgainFromTimeToTime.ClientArea.Controls.Add(labelFrom);
			panelDontShowAgainFromTimeToTime.ClientArea.Controls.Add(labelTo);
			panelDontShowAgainFromTimeToTime.ClientArea.Controls.Add(timeSpanEditorDontShowAgain_To);
			panelDontShowAgainFromTimeToTime.Location = new System.Drawing.Point(260, 58);
			panelDontShowAgainFromTimeToTime.Name = "panelDontShowAgainFromTimeToTime";
			panelDontShowAgainFromTimeToTime.Size = new System.Drawing.Size(207, 31);
			panelDontShowAgainFromTimeToTime.TabIndex = 20;
			//
			// panelDontShowAgainForTime
			//
			//
			// panelDontShowAgainForTime.ClientArea
			//
			panelDontShowAgainForTime.ClientArea.Controls.Add(timeSpanEditorDontShowAgain_For);
			panelDontShowAgainForTime.ClientArea.Controls.Add(ultraLabel1);
			panelDontShowAgainForTime.Location = new System.Drawing.Point(260, 58);
			panelDontShowAgainForTime.Name = "panelDontShowAgainForTime";
			panelDontShowAgainForTime.Size = new System.Drawing.Size(200, 31);
			panelDontShowAgainForTime.TabIndex = 21;
			//
			// timeSpanEditorDontShowAgain_From
			//
			timeSpanEditorDontShowAgain_From.Location = new System.Drawing.Point(31, 7);
			timeSpanEditorDontShowAgain_From.Name = "timeSpanEditorDontShowAgain_From";
			timeSpanEditorDontShowAgain_From.Size = new System.Drawing.Size(75, 21);
			timeSpanEditorDontShowAgain_From.TabIndex = 11;
			//
			// labelFrom
			//
			labelFrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			labelFrom.Location = new System.Drawing.Point(0, 9);
			labelFrom.Name = "labelFrom";
			labelFrom.Size = new System.Drawing.Size(37, 23);
			labelFrom.TabIndex = 14;
			labelFrom.Text = "from";
			//
			// labelTo
			//
			labelTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			labelTo.Location = new System.Drawing.Point(109, 9);
			labelTo.Name = "labelTo";
			labelTo.Size = new System.Drawing.Size(19, 23);
			labelTo.TabIndex = 13;
			labelTo.Text = "to";
			//
			// timeSpanEditorDontShowAgain_To
			//
			timeSpanEditorDontShowAgain_To.Location = new System.Drawing.Point(128, 7);
			timeSpanEditorDontShowAgain_To.Name = "timeSpanEditorDontShowAgain_To";
			timeSpanEditorDontShowAgain_To.Size = new System.Drawing.Size(70, 21);
			timeSpanEditorDontShowAgain_To.TabIndex = 12;
			//
			// timeSpanEditorDontShowAgain_For
			//
			timeSpanEditorDontShowAgain_For.Location = new System.Drawing.Point(22, 7);
			timeSpanEditorDontShowAgain_For.Name = "timeSpanEditorDontShowAgain_For";
			timeSpanEditorDontShowAgain_For.Size = new System.Drawing.Size(75, 21);
			timeSpanEditorDontShowAgain_For.TabIndex = 15;
			//
			// ultraLabel1
			//
			ultraLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			ultraLabel1.Location = new System.Drawing.Point(0, 9);
			ultraLabel1.Name = "ultraLabel1";
			ultraLabel1.Size = new System.Drawing.Size(23, 23);
			ultraLabel1.TabIndex = 16;
			ultraLabel1.Text = "for";
			//
			// MessageBoxForm
			//
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(491, 133);
			Controls.Add(panelDontShowAgainFromTimeToTime);
			Controls.Add(panelDontShowAgainForTime);
			Controls.Add(panelOk);
			Controls.Add(panelOkCancel);
			Controls.Add(panelYesNoCancel);
			Controls.Add(checkEditorDontShowAgain);
			Controls.Add(labelMessage);
			Controls.Add(pictureBox);
			Controls.Add(panelYesNo);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "MessageBoxForm";
			ShowInTaskbar = false;
			SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			TopMost = true;
			Load += new EventHandler(MessageBoxForm_Load);
			((System.ComponentModel.ISupportInitialize)checkEditorDontShowAgain).EndInit();
			((System.ComponentModel.ISupportInitialize)pictureBox).EndInit();
			panelYesNo.ClientArea.ResumeLayout(false);
			panelYesNo.ResumeLayout(false);
			panelYesNoCancel.ClientArea.ResumeLayout(false);
			panelYesNoCancel.ResumeLayout(false);
			panelOkCancel.ClientArea.ResumeLayout(false);
			panelOkCancel.ResumeLayout(false);
			panelOk.ClientArea.ResumeLayout(false);
			panelOk.ResumeLayout(false);
			panelDontShowAgainFromTimeToTime.ClientArea.ResumeLayout(false);
			panelDontShowAgainFromTimeToTime.ClientArea.PerformLayout();
			panelDontShowAgainFromTimeToTime.ResumeLayout(false);
			panelDontShowAgainForTime.ClientArea.ResumeLayout(false);
			panelDontShowAgainForTime.ClientArea.PerformLayout();
			panelDontShowAgainForTime.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)timeSpanEditorDontShowAgain_From).EndInit();
			((System.ComponentModel.ISupportInitialize)timeSpanEditorDontShowAgain_To).EndInit();
			((System.ComponentModel.ISupportInitialize)timeSpanEditorDontShowAgain_For).EndInit();
			ResumeLayout(false);
		}

		#endregion
	}

}

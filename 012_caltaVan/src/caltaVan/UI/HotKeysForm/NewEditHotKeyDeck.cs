/*
 * A dialog for entering the name and description of a hotkey deck in New, Edit or Copy mode. When
 * the OK button becomes visible, the caption and instructions are set from _mode and
 * DeckNameOriginal. Callers must therefore set DeckNameOriginal before showing the dialog in Edit
 * mode. Clicking OK trims both fields and checks them. Any failure keeps the dialog open, and
 * callers read DeckName and DeckDescription once it returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win.Misc;

using caltaVan.Forms;
using caltaVan.UI.HotKeysForm.Entities;

namespace caltaVan.UI.HotKeysForm
{
    public class NewEditHotKeyDeck : BaseForm
    {
        #region Private Instance Fields

        /// <summary>
        /// This is the deck collection that nameExists searches for duplicate names.
        /// </summary>
        private readonly HotkeysV3 _hotKeyPackage;
        /// <summary>
        /// In Edit mode, keeping this name lets the deck skip the duplicate check against itself.
        /// </summary>
        private string _originalHotKeyName;
        private Mode _mode;
        #endregion

        #region Public Properties

        public string DeckName
        {
            get => txtHotKeyDeckName.Text;
            set => txtHotKeyDeckName.Text = value;
        }

        public string DeckNameOriginal
        {
            get => _originalHotKeyName;
            set => _originalHotKeyName = value;
        }

        public string DeckDescription
        {
            get => txtHotKeyDeckDescription.Text;
            set => txtHotKeyDeckDescription.Text = value;
        }

        #endregion

        #region Constructor

        public NewEditHotKeyDeck(HotkeysV3 hotKeyPackage, Mode mode)
        {
            _mode = mode;
            _hotKeyPackage = hotKeyPackage;
            InitializeComponent();
            ToolbarsManager.FormDisplayStyle = Infragistics.Win.UltraWinToolbars.FormDisplayStyle.RoundedSizable;
            SetZPFormSize(new Size(676, 207));
        }

        #endregion

        #region Private Instructions Rendering

        /// <summary>
        /// Branches on _mode. The "{Default}" deck in Edit mode gets a disabled name box, so only
        /// its description can change.
        /// </summary>
        private void RenderFormInstructions(Mode mode)
        {
            switch (_mode)
            {
                case Mode.New:
                    this.Text = "New HotKey Deck";
                    lblFormInstructions.Text = "Specify the Name and Description for the new HotKey Deck:";
                    break;
                case Mode.Edit:
                    this.Text = "Edit HotKey Deck";

                    if (DeckNameOriginal.Equals("{Default}"))
                    {
                        txtHotKeyDeckName.Enabled = false;
                        lblFormInstructions.Text = "Edit the Description for the default HotKey Deck (its Name cannot be changed):";
                    }
                    else
                    {
                        txtHotKeyDeckName.Enabled = true;
                        lblFormInstructions.Text = "Edit the Name and/or Description for the HotKey Deck named \"" + _originalHotKeyName + "\":";
                    }
                    break;
                case Mode.Copy:
                    this.Text = "Copy HotKey Deck";
                    lblFormInstructions.Text = "Copy the existing HotKey Deck named \"" + _originalHotKeyName + "\" to a new HotKey Deck:";
                    break;
                default:
                    break;
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // cmdOK carries DialogResult.OK, so the result is reset here to keep the dialog open
            // when a check fails. It is set back to OK only when both checks pass.
            this.DialogResult = DialogResult.None;
            if (!IsNameValid())
            {
                txtHotKeyDeckName.SelectAll();
                txtHotKeyDeckName.Focus();
                return;
            }
            else if (!IsDescriptionValid())
            {
                txtHotKeyDeckDescription.Focus();
                return;
            }

            this.DialogResult = DialogResult.OK;
        }

        private bool IsNameValid()
        {
            txtHotKeyDeckName.Text = txtHotKeyDeckName.Text.Trim();
            // The text is trimmed before the check, so " Main " counts as "Main". In Copy mode the
            // check always runs, because a copy needs a new name. In Edit mode an unchanged name
            // skips it.
            if ((_mode == Mode.Copy || txtHotKeyDeckName.Text != _originalHotKeyName) && nameExists(txtHotKeyDeckName.Text))
            {
                MessageBox.Show("The HotKey Deck Name you entered is already in use.", "Save Error", MessageBoxButtons.OK);
                return false;
            }

            // The empty-name check comes after the duplicate check, so an empty name normally
            // reaches this message.
            if (txtHotKeyDeckName.Text.Length == 0)
            {
                MessageBox.Show("Please specify a HotKey Deck Name.", "Save Error", MessageBoxButtons.OK);
                return false;
            }
            return true;
        }

        private bool IsDescriptionValid()
        {
            txtHotKeyDeckDescription.Text = txtHotKeyDeckDescription.Text.Trim();
            if (txtHotKeyDeckDescription.Text.Length == 0)
            {
                MessageBox.Show("Please specify a HotKey Deck Description.", "Save Error", MessageBoxButtons.OK);
                return false;
            }
            return true;
        }

        private bool nameExists(string name)
        {
            // The match is exact and case-sensitive, so "main" and "Main" count as different
            // names.
            return _hotKeyPackage.HotKeyDecks.FirstOrDefault(d => d.Name == name) != null;
        }

        private void cmdOK_VisibleChanged(object sender, System.EventArgs e)
        {
            // This runs when the form is shown, after the caller has set the mode-dependent
            // fields.
            if (this.Visible)
            {
                RenderFormInstructions(_mode);
            }
        }

        #endregion

        #region ZP Form Designer generated code

        private IContainer components;
        private UltraButton cmdOK;
        private TextBox txtHotKeyDeckName;
        private UltraButton cmdCancel;
        private Label lblHotKeyDeckName;
        private TextBox txtHotKeyDeckDescription;
        private Label lblHotKeyDeckDescription;
        private Label lblFormInstructions;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The name is capped at 25 characters and the description at 100. AcceptButton and
        /// CancelButton bind Enter to OK and Esc to Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            cmdOK = new UltraButton();
            txtHotKeyDeckName = new TextBox();
            cmdCancel = new UltraButton();
            lblHotKeyDeckName = new Label();
            txtHotKeyDeckDescription = new TextBox();
            lblHotKeyDeckDescription = new Label();
            lblFormInstructions = new Label();
            BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            BaseForm_Fill_Panel.SuspendLayout();
            SuspendLayout();
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            BaseForm_Fill_Panel.ClientArea.Controls.Add(lblFormInstructions);
            BaseForm_Fill_Panel.ClientArea.Controls.Add(cmdOK);
            BaseForm_Fill_Panel.ClientArea.Controls.Add(txtHotKeyDeckName);
            BaseForm_Fill_Panel.ClientArea.Controls.Add(cmdCancel);
            BaseForm_Fill_Panel.ClientArea.Controls.Add(lblHotKeyDeckName);
            BaseForm_Fill_Panel.ClientArea.Controls.Add(txtHotKeyDeckDescription);
            BaseForm_Fill_Panel.ClientArea.Controls.Add(lblHotKeyDeckDescription);
            BaseForm_Fill_Panel.Size = new Size(644, 126);
            // 
            // cmdOK
            // 
            cmdOK.DialogResult = DialogResult.OK;
            cmdOK.Location = new Point(458, 93);
            cmdOK.Name = "cmdOK";
            cmdOK.Size = new Size(84, 23);
            cmdOK.TabIndex = 5;
            cmdOK.Text = "O&K";
            cmdOK.VisibleChanged += cmdOK_VisibleChanged;
            cmdOK.Click += cmdOK_Click;
            // 
            // txtHotKeyDeckName
            // 
            txtHotKeyDeckName.Location = new Point(165, 37);
            txtHotKeyDeckName.MaxLength = 25;
            txtHotKeyDeckName.Name = "txtHotKeyDeckName";
            txtHotKeyDeckName.Size = new Size(467, 20);
            txtHotKeyDeckName.TabIndex = 2;
            // 
            // cmdCancel
            // 
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.Location = new Point(548, 93);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Size = new Size(84, 23);
            cmdCancel.TabIndex = 7;
            cmdCancel.Text = "Cancel";
            // 
            // lblHotKeyDeckName
            // 
            lblHotKeyDeckName.AutoSize = true;
            lblHotKeyDeckName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            lblHotKeyDeckName.Location = new Point(29, 40);
            lblHotKeyDeckName.Name = "lblHotKeyDeckName";
            lblHotKeyDeckName.Size = new Size(102, 13);
            lblHotKeyDeckName.TabIndex = 1;
            lblHotKeyDeckName.Text = "HotKey Deck Name";
            // 
            // txtHotKeyDeckDescription
            // 
            txtHotKeyDeckDescription.Location = new Point(165, 63);
            txtHotKeyDeckDescription.MaxLength = 100;
            txtHotKeyDeckDescription.Name = "txtHotKeyDeckDescription";
            txtHotKeyDeckDescription.Size = new Size(467, 20);
            txtHotKeyDeckDescription.TabIndex = 4;
            // 
            // lblHotKeyDeckDescription
            // 
            lblHotKeyDeckDescription.AutoSize = true;
            lblHotKeyDeckDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            lblHotKeyDeckDescription.Location = new Point(30, 66);
            lblHotKeyDeckDescription.Name = "lblHotKeyDeckDescription";
            lblHotKeyDeckDescription.Size = new Size(127, 13);
            lblHotKeyDeckDescription.TabIndex = 3;
            lblHotKeyDeckDescription.Text = "HotKey Deck Description";
            // 
            // lblFormInstructions
            // 
            lblFormInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblFormInstructions.Location = new Point(14, 12);
            lblFormInstructions.Name = "lblFormInstructions";
            lblFormInstructions.Size = new System.Drawing.Size(615, 15);
            lblFormInstructions.TabIndex = 0;
            lblFormInstructions.Text = "Instructions";
            // 
            // NewEditHotKeyDeck
            // 
            AcceptButton = cmdOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cmdCancel;
            ClientSize = new Size(660, 166);
            MinimizeBox = false;
            Name = "NewEditHotKeyDeck";
            Text = "New HotKey Deck";
            BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            BaseForm_Fill_Panel.ClientArea.PerformLayout();
            BaseForm_Fill_Panel.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}

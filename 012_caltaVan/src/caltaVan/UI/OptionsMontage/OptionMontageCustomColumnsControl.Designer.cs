using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;


namespace caltaVan.UI.OptionsMontage
{
    partial class OptionMontageCustomColumnsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private UltraGroupBox ultraGroupBox1;
        private UltraGroupBox ultraGroupBox2;
        private ListBox listOptionsChainAvailableColumns;
        private ListBox listOptionsChainVisibleColumns;
        private ListBox listOrderEntryAvailableColumns;
        private ListBox listOrderEntryVisibleColumns;
        private UltraButton ubtnMakeColHiddenOptionChain;
        private UltraButton ubtnMakeAllColHiddenOptionChain;
        private UltraButton ubtnMakeAllColVisibleOptionChain;
        private UltraButton ubtnMakeColVisibleOptionChain;
        private UltraButton ubtnMakeColHiddenOrderEntry;
        private UltraButton ubtnMakeAllColHiddenOrderEntry;
        private UltraButton ubtnMakeAllColVisibleOrderEntry;
        private UltraButton ubtnMakeColVisibleOrderEntry;
        private UltraButton ubtnBottomOptionChain;
        private UltraButton ubtnDownOptionChain;
        private UltraButton ubtnUpOptionChain;
        private UltraButton ubtnTopOptionChain;
        private UltraButton ubtnBottomOrderEntry;
        private UltraButton ubtnDownOrderEntry;
        private UltraButton ubtnUpOrderEntry;
        private UltraButton ubtnTopOrderEntry;

        private Infragistics.Win.UltraWinEditors.UltraComboEditor comboButton4;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor comboButton3;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor comboButton2;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor comboButton1;
        private UltraPanel ultraPanel1;


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();

            this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            this.listOrderEntryAvailableColumns = new System.Windows.Forms.ListBox();
            this.listOrderEntryVisibleColumns = new System.Windows.Forms.ListBox();
            this.ubtnMakeAllColHiddenOrderEntry = new Infragistics.Win.Misc.UltraButton();
            this.ubtnMakeAllColVisibleOrderEntry = new Infragistics.Win.Misc.UltraButton();
            this.ubtnMakeColHiddenOrderEntry = new Infragistics.Win.Misc.UltraButton();
            this.ubtnMakeColVisibleOrderEntry = new Infragistics.Win.Misc.UltraButton();
            this.ubtnBottomOrderEntry = new Infragistics.Win.Misc.UltraButton();
            this.ubtnDownOrderEntry = new Infragistics.Win.Misc.UltraButton();
            this.ubtnTopOrderEntry = new Infragistics.Win.Misc.UltraButton();
            this.ubtnUpOrderEntry = new Infragistics.Win.Misc.UltraButton();
            this.ubtnBottomOptionChain = new Infragistics.Win.Misc.UltraButton();
            this.ubtnDownOptionChain = new Infragistics.Win.Misc.UltraButton();
            this.ubtnTopOptionChain = new Infragistics.Win.Misc.UltraButton();
            this.ubtnUpOptionChain = new Infragistics.Win.Misc.UltraButton();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.listOptionsChainAvailableColumns = new System.Windows.Forms.ListBox();
            this.listOptionsChainVisibleColumns = new System.Windows.Forms.ListBox();
            this.ubtnMakeAllColHiddenOptionChain = new Infragistics.Win.Misc.UltraButton();
            this.ubtnMakeAllColVisibleOptionChain = new Infragistics.Win.Misc.UltraButton();
            this.ubtnMakeColHiddenOptionChain = new Infragistics.Win.Misc.UltraButton();
            this.ubtnMakeColVisibleOptionChain = new Infragistics.Win.Misc.UltraButton();
            this.comboButton4 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.comboButton3 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.comboButton2 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.comboButton1 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraPanel1.ClientArea.SuspendLayout();
            this.ultraPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboButton4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboButton3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboButton2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboButton1)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraPanel1
            // 
            this.ultraPanel1.AutoScroll = true;
            // 
            // ultraPanel1.ClientArea
            // 
            this.ultraPanel1.ClientArea.Controls.Add(this.ultraGroupBox2);
            this.ultraPanel1.ClientArea.Controls.Add(this.ultraGroupBox1);
            this.ultraPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraPanel1.Location = new System.Drawing.Point(0, 0);
            this.ultraPanel1.Name = "ultraPanel1";
            this.ultraPanel1.Size = new System.Drawing.Size(534, 547);
            this.ultraPanel1.TabIndex = 35;
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.Controls.Add(this.listOrderEntryAvailableColumns);
            this.ultraGroupBox2.Controls.Add(this.listOrderEntryVisibleColumns);
            this.ultraGroupBox2.Controls.Add(this.ubtnMakeAllColHiddenOrderEntry);
            this.ultraGroupBox2.Controls.Add(this.ubtnMakeAllColVisibleOrderEntry);
            this.ultraGroupBox2.Controls.Add(this.ubtnMakeColHiddenOrderEntry);
            this.ultraGroupBox2.Controls.Add(this.ubtnMakeColVisibleOrderEntry);
            this.ultraGroupBox2.Controls.Add(this.ubtnBottomOrderEntry);
            this.ultraGroupBox2.Controls.Add(this.ubtnDownOrderEntry);
            this.ultraGroupBox2.Controls.Add(this.ubtnTopOrderEntry);
            this.ultraGroupBox2.Controls.Add(this.ubtnUpOrderEntry);
            this.ultraGroupBox2.Location = new System.Drawing.Point(16, 19);
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.Size = new System.Drawing.Size(484, 372);
            this.ultraGroupBox2.TabIndex = 34;
            this.ultraGroupBox2.Text = "Order Entry";
            // 
            // listOrderEntryAvailableColumns
            // 
            this.listOrderEntryAvailableColumns.FormattingEnabled = true;
            this.listOrderEntryAvailableColumns.Location = new System.Drawing.Point(18, 33);
            this.listOrderEntryAvailableColumns.Name = "listOrderEntryAvailableColumns";
            this.listOrderEntryAvailableColumns.Size = new System.Drawing.Size(160, 329);
            this.listOrderEntryAvailableColumns.Sorted = true;
            this.listOrderEntryAvailableColumns.TabIndex = 16;
            this.listOrderEntryAvailableColumns.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.ulbAvailableColumnsOrderEntry_Format);
            // 
            // listOrderEntryVisibleColumns
            // 
            this.listOrderEntryVisibleColumns.FormattingEnabled = true;
            this.listOrderEntryVisibleColumns.Location = new System.Drawing.Point(264, 33);
            this.listOrderEntryVisibleColumns.Name = "listOrderEntryVisibleColumns";
            this.listOrderEntryVisibleColumns.Size = new System.Drawing.Size(160, 329);
            this.listOrderEntryVisibleColumns.TabIndex = 15;
            this.listOrderEntryVisibleColumns.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.ulbVisibleColumnsOrderEntry_Format);
            // 
            // ubtnMakeAllColHiddenOrderEntry
            // 
            appearance.ImageBackground = Resource.allright2left;
            this.ubtnMakeAllColHiddenOrderEntry.Appearance = appearance;
            this.ubtnMakeAllColHiddenOrderEntry.Location = new System.Drawing.Point(207, 225);
            this.ubtnMakeAllColHiddenOrderEntry.Name = "ubtnMakeAllColHiddenOrderEntry";
            this.ubtnMakeAllColHiddenOrderEntry.Size = new System.Drawing.Size(29, 23);
            this.ubtnMakeAllColHiddenOrderEntry.TabIndex = 34;
            this.ubtnMakeAllColHiddenOrderEntry.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ubtnMakeAllColHiddenOrderEntry.Click += new System.EventHandler(this.ubtnMakeAllColHiddenOrderEntry_Click);
            // 
            // ubtnMakeAllColVisibleOrderEntry
            // 
            appearance2.ImageBackground = Resource.allleft2right;
            this.ubtnMakeAllColVisibleOrderEntry.Appearance = appearance2;
            this.ubtnMakeAllColVisibleOrderEntry.Location = new System.Drawing.Point(207, 137);
            this.ubtnMakeAllColVisibleOrderEntry.Name = "ubtnMakeAllColVisibleOrderEntry";
            this.ubtnMakeAllColVisibleOrderEntry.Size = new System.Drawing.Size(29, 23);
            this.ubtnMakeAllColVisibleOrderEntry.TabIndex = 33;
            this.ubtnMakeAllColVisibleOrderEntry.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ubtnMakeAllColVisibleOrderEntry.Click += new System.EventHandler(this.ubtnMakeAllColVisibleOrderEntry_Click);
            // 
            // ubtnMakeColHiddenOrderEntry
            // 
            appearance3.ImageBackground = Resource.right2left;
            this.ubtnMakeColHiddenOrderEntry.Appearance = appearance3;
            this.ubtnMakeColHiddenOrderEntry.Location = new System.Drawing.Point(207, 271);
            this.ubtnMakeColHiddenOrderEntry.Name = "ubtnMakeColHiddenOrderEntry";
            this.ubtnMakeColHiddenOrderEntry.Size = new System.Drawing.Size(29, 23);
            this.ubtnMakeColHiddenOrderEntry.TabIndex = 35;
            this.ubtnMakeColHiddenOrderEntry.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ubtnMakeColHiddenOrderEntry.Click += new System.EventHandler(this.ubtnMakeColHiddenOrderEntry_Click);
            // 
            // ubtnMakeColVisibleOrderEntry
            // 
            appearance4.ImageBackground = Resource.left2right;
            this.ubtnMakeColVisibleOrderEntry.Appearance = appearance4;
            this.ubtnMakeColVisibleOrderEntry.Location = new System.Drawing.Point(207, 93);
            this.ubtnMakeColVisibleOrderEntry.Name = "ubtnMakeColVisibleOrderEntry";
            this.ubtnMakeColVisibleOrderEntry.Size = new System.Drawing.Size(29, 23);
            this.ubtnMakeColVisibleOrderEntry.TabIndex = 32;
            this.ubtnMakeColVisibleOrderEntry.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ubtnMakeColVisibleOrderEntry.Click += new System.EventHandler(this.ubtnMakeColVisibleOrderEntry_Click);
            // 
            // ubtnBottomOrderEntry
            // 
            appearance5.ImageBackground = Resource.last;
            this.ubtnBottomOrderEntry.Appearance = appearance5;
            this.ubtnBottomOrderEntry.Location = new System.Drawing.Point(436, 271);
            this.ubtnBottomOrderEntry.Name = "ubtnBottomOrderEntry";
            this.ubtnBottomOrderEntry.Size = new System.Drawing.Size(28, 28);
            this.ubtnBottomOrderEntry.TabIndex = 12;
            this.ubtnBottomOrderEntry.UseAppStyling = false;
            this.ubtnBottomOrderEntry.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ubtnBottomOrderEntry.Click += new System.EventHandler(this.ubtnBottomOrderEntry_Click);
            // 
            // ubtnDownOrderEntry
            // 
            appearance6.ImageBackground = Resource.down;
            this.ubtnDownOrderEntry.Appearance = appearance6;
            this.ubtnDownOrderEntry.Location = new System.Drawing.Point(436, 220);
            this.ubtnDownOrderEntry.Name = "ubtnDownOrderEntry";
            this.ubtnDownOrderEntry.Size = new System.Drawing.Size(28, 28);
            this.ubtnDownOrderEntry.TabIndex = 11;
            this.ubtnDownOrderEntry.UseAppStyling = false;
            this.ubtnDownOrderEntry.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ubtnDownOrderEntry.Click += new System.EventHandler(this.ubtnDownOrderEntry_Click);
            // 
            // ubtnTopOrderEntry
            // 
            appearance7.ImageBackground = Resource.first;
            this.ubtnTopOrderEntry.Appearance = appearance7;
            this.ubtnTopOrderEntry.Location = new System.Drawing.Point(436, 88);
            this.ubtnTopOrderEntry.Name = "ubtnTopOrderEntry";
            this.ubtnTopOrderEntry.Size = new System.Drawing.Size(28, 28);
            this.ubtnTopOrderEntry.TabIndex = 9;
            this.ubtnTopOrderEntry.UseAppStyling = false;
            this.ubtnTopOrderEntry.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ubtnTopOrderEntry.Click += new System.EventHandler(this.ubtnTopOrderEntry_Click);
            // 
            // ubtnUpOrderEntry
            // 
            appearance8.ImageBackground = Resource.up;
            this.ubtnUpOrderEntry.Appearance = appearance8;
            this.ubtnUpOrderEntry.Location = new System.Drawing.Point(436, 132);
            this.ubtnUpOrderEntry.Name = "ubtnUpOrderEntry";
            this.ubtnUpOrderEntry.Size = new System.Drawing.Size(28, 28);
            this.ubtnUpOrderEntry.TabIndex = 10;
            this.ubtnUpOrderEntry.UseAppStyling = false;
            this.ubtnUpOrderEntry.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ubtnUpOrderEntry.Click += new System.EventHandler(this.ubtnUpOrderEntry_Click);
            // 
            // ubtnBottomOptionChain
            // 
            appearance9.ImageBackground = Resource.last;
            this.ubtnBottomOptionChain.Appearance = appearance9;
            this.ubtnBottomOptionChain.Location = new System.Drawing.Point(436, 271);
            this.ubtnBottomOptionChain.Name = "ubtnBottomOptionChain";
            this.ubtnBottomOptionChain.Size = new System.Drawing.Size(28, 28);
            this.ubtnBottomOptionChain.TabIndex = 12;
            this.ubtnBottomOptionChain.UseAppStyling = false;
            this.ubtnBottomOptionChain.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ubtnBottomOptionChain.Click += new System.EventHandler(this.ubtnBottomOptionChain_Click);
            // 
            // ubtnDownOptionChain
            // 
            appearance10.ImageBackground = Resource.down;
            this.ubtnDownOptionChain.Appearance = appearance10;
            this.ubtnDownOptionChain.Location = new System.Drawing.Point(436, 231);
            this.ubtnDownOptionChain.Name = "ubtnDownOptionChain";
            this.ubtnDownOptionChain.Size = new System.Drawing.Size(28, 28);
            this.ubtnDownOptionChain.TabIndex = 11;
            this.ubtnDownOptionChain.UseAppStyling = false;
            this.ubtnDownOptionChain.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ubtnDownOptionChain.Click += new System.EventHandler(this.ubtnDownOptionChain_Click);
            // 
            // ubtnTopOptionChain
            // 
            appearance11.ImageBackground = Resource.first;
            this.ubtnTopOptionChain.Appearance = appearance11;
            this.ubtnTopOptionChain.Location = new System.Drawing.Point(436, 105);
            this.ubtnTopOptionChain.Name = "ubtnTopOptionChain";
            this.ubtnTopOptionChain.Size = new System.Drawing.Size(28, 28);
            this.ubtnTopOptionChain.TabIndex = 9;
            this.ubtnTopOptionChain.UseAppStyling = false;
            this.ubtnTopOptionChain.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ubtnTopOptionChain.Click += new System.EventHandler(this.ubtnTopOptionChain_Click);
            // 
            // ubtnUpOptionChain
            // 
            appearance12.ImageBackground = Resource.up;
            this.ubtnUpOptionChain.Appearance = appearance12;
            this.ubtnUpOptionChain.Location = new System.Drawing.Point(436, 149);
            this.ubtnUpOptionChain.Name = "ubtnUpOptionChain";
            this.ubtnUpOptionChain.Size = new System.Drawing.Size(28, 28);
            this.ubtnUpOptionChain.TabIndex = 10;
            this.ubtnUpOptionChain.UseAppStyling = false;
            this.ubtnUpOptionChain.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ubtnUpOptionChain.Click += new System.EventHandler(this.ubtnUpOptionChain_Click);
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Controls.Add(this.listOptionsChainAvailableColumns);
            this.ultraGroupBox1.Controls.Add(this.listOptionsChainVisibleColumns);
            this.ultraGroupBox1.Controls.Add(this.ubtnMakeAllColHiddenOptionChain);
            this.ultraGroupBox1.Controls.Add(this.ubtnMakeAllColVisibleOptionChain);
            this.ultraGroupBox1.Controls.Add(this.ubtnMakeColHiddenOptionChain);
            this.ultraGroupBox1.Controls.Add(this.ubtnMakeColVisibleOptionChain);
            this.ultraGroupBox1.Controls.Add(this.ubtnTopOptionChain);
            this.ultraGroupBox1.Controls.Add(this.ubtnUpOptionChain);
            this.ultraGroupBox1.Controls.Add(this.ubtnDownOptionChain);
            this.ultraGroupBox1.Controls.Add(this.ubtnBottomOptionChain);
            this.ultraGroupBox1.Location = new System.Drawing.Point(16, 411);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(484, 377);
            this.ultraGroupBox1.TabIndex = 0;
            this.ultraGroupBox1.Text = "Options Chain";
            this.ultraGroupBox1.Visible = false;
            // 
            // listOptionsChainAvailableColumns
            // 
            this.listOptionsChainAvailableColumns.FormattingEnabled = true;
            this.listOptionsChainAvailableColumns.Location = new System.Drawing.Point(18, 33);
            this.listOptionsChainAvailableColumns.Name = "listOptionsChainAvailableColumns";
            this.listOptionsChainAvailableColumns.Size = new System.Drawing.Size(160, 329);
            this.listOptionsChainAvailableColumns.Sorted = true;
            this.listOptionsChainAvailableColumns.TabIndex = 16;
            this.listOptionsChainAvailableColumns.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.ulbAvailableColumnsOptionChain_Format);
            // 
            // listOptionsChainVisibleColumns
            // 
            this.listOptionsChainVisibleColumns.FormattingEnabled = true;
            this.listOptionsChainVisibleColumns.Location = new System.Drawing.Point(264, 33);
            this.listOptionsChainVisibleColumns.Name = "listOptionsChainVisibleColumns";
            this.listOptionsChainVisibleColumns.Size = new System.Drawing.Size(160, 329);
            this.listOptionsChainVisibleColumns.TabIndex = 15;
            this.listOptionsChainVisibleColumns.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.ulbVisibleColumnsOptionChain_Format);
            // 
            // ubtnMakeAllColHiddenOptionChain
            // 
            appearance13.ImageBackground = Resource.allright2left;
            this.ubtnMakeAllColHiddenOptionChain.Appearance = appearance13;
            this.ubtnMakeAllColHiddenOptionChain.Location = new System.Drawing.Point(207, 236);
            this.ubtnMakeAllColHiddenOptionChain.Name = "ubtnMakeAllColHiddenOptionChain";
            this.ubtnMakeAllColHiddenOptionChain.Size = new System.Drawing.Size(29, 23);
            this.ubtnMakeAllColHiddenOptionChain.TabIndex = 34;
            this.ubtnMakeAllColHiddenOptionChain.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ubtnMakeAllColHiddenOptionChain.Click += new System.EventHandler(this.ubtnMakeAllColHiddenOptionChain_Click);
            // 
            // ubtnMakeAllColVisibleOptionChain
            // 
            appearance14.ImageBackground = Resource.allleft2right;
            this.ubtnMakeAllColVisibleOptionChain.Appearance = appearance14;
            this.ubtnMakeAllColVisibleOptionChain.Location = new System.Drawing.Point(207, 154);
            this.ubtnMakeAllColVisibleOptionChain.Name = "ubtnMakeAllColVisibleOptionChain";
            this.ubtnMakeAllColVisibleOptionChain.Size = new System.Drawing.Size(29, 23);
            this.ubtnMakeAllColVisibleOptionChain.TabIndex = 33;
            this.ubtnMakeAllColVisibleOptionChain.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ubtnMakeAllColVisibleOptionChain.Click += new System.EventHandler(this.ubtnMakeAllColVisibleOptionChain_Click);
            // 
            // ubtnMakeColHiddenOptionChain
            // 
            appearance15.ImageBackground = Resource.right2left;
            this.ubtnMakeColHiddenOptionChain.Appearance = appearance15;
            this.ubtnMakeColHiddenOptionChain.Location = new System.Drawing.Point(207, 276);
            this.ubtnMakeColHiddenOptionChain.Name = "ubtnMakeColHiddenOptionChain";
            this.ubtnMakeColHiddenOptionChain.Size = new System.Drawing.Size(29, 23);
            this.ubtnMakeColHiddenOptionChain.TabIndex = 35;
            this.ubtnMakeColHiddenOptionChain.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ubtnMakeColHiddenOptionChain.Click += new System.EventHandler(this.ubtnMakeColHiddenOptionChain_Click);
            // 
            // ubtnMakeColVisibleOptionChain
            // 
            appearance16.ImageBackground = Resource.left2right;
            this.ubtnMakeColVisibleOptionChain.Appearance = appearance16;
            this.ubtnMakeColVisibleOptionChain.Location = new System.Drawing.Point(207, 110);
            this.ubtnMakeColVisibleOptionChain.Name = "ubtnMakeColVisibleOptionChain";
            this.ubtnMakeColVisibleOptionChain.Size = new System.Drawing.Size(29, 23);
            this.ubtnMakeColVisibleOptionChain.TabIndex = 32;
            this.ubtnMakeColVisibleOptionChain.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ubtnMakeColVisibleOptionChain.Click += new System.EventHandler(this.ubtnMakeColVisibleOptionChain_Click);
            // 
            // comboButton4
            // 
            this.comboButton4.Location = new System.Drawing.Point(0, 0);
            this.comboButton4.Name = "comboButton4";
            this.comboButton4.Size = new System.Drawing.Size(144, 21);
            this.comboButton4.TabIndex = 0;
            // 
            // comboButton3
            // 
            this.comboButton3.Location = new System.Drawing.Point(0, 0);
            this.comboButton3.Name = "comboButton3";
            this.comboButton3.Size = new System.Drawing.Size(144, 21);
            this.comboButton3.TabIndex = 0;
            // 
            // comboButton2
            // 
            this.comboButton2.Location = new System.Drawing.Point(0, 0);
            this.comboButton2.Name = "comboButton2";
            this.comboButton2.Size = new System.Drawing.Size(144, 21);
            this.comboButton2.TabIndex = 0;
            // 
            // comboButton1
            // 
            this.comboButton1.Location = new System.Drawing.Point(0, 0);
            this.comboButton1.Name = "comboButton1";
            this.comboButton1.Size = new System.Drawing.Size(144, 21);
            this.comboButton1.TabIndex = 0;
            // 
            // ComplexOptionsCustomColumnsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraPanel1);
            this.Name = "ComplexOptionsCustomColumnsControl";
            this.Size = new System.Drawing.Size(534, 547);
            this.Load += new System.EventHandler(this.ComplexOptionsCustomControl_Load);
            this.ultraPanel1.ClientArea.ResumeLayout(false);
            this.ultraPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboButton4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboButton3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboButton2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboButton1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

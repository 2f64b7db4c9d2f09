/*
 * A two-stage dialog for uploading logs. The first OK click zips the .txt files from the current
 * log folder, two user-settings files and the serialized layout into a temp file, then hands that
 * file to LogsSender. Any later OK click just closes the form. A failed file add is collected as
 * an error and does not stop the archive. Progress and the outcome are shown in the labels, and
 * the buttons are reshaped into a single Close.
 */
using Infragistics.Win.Misc;
using YGZipLib;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools.Implementation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Controls;
using Infragistics.Win;
using Infragistics.Win.UltraWinProgressBar;

namespace caltaVan.UI.Main
{
    public class LogUploadForm : BaseForm
    {
        #region Variable Declaraitons.
        /// <summary>
        /// True until the first OK click starts the upload. This flag is what turns OK into a plain
        /// close afterwards.
        /// </summary>
        private bool _beforeUpload;
        private IContainer components;
        private UltraLabel ulbl;
        private UltraButton uBtnOK;
        private UltraButton uBtnNo;
        private UltraLabel ulbStatus;
        private UltraProgressBar upbProgress;
        /// <summary>
        /// Resolved once, when the form is constructed.
        /// </summary>
        private readonly LogsSender _logsSender = ServicesUtils.ServiceForView<LogsSender>();
        #endregion Variable Declarations.

        #region Constructor(s).
        public LogUploadForm() {
            InitializeComponent();
            SetZPFormSize(new Size(400, 162));
            _beforeUpload = true;
        }
        #endregion Constructor(s).

        #region Control Event Handler(s).
        private void ultraButton1_Click(object sender, EventArgs e)
        {

        }

        public override void OnAfterSetColorsOnControls()
        {
        }

        /// <summary>
        /// The handler is async void, so the form stays responsive while each await runs. Clearing
        /// _beforeUpload first means a click made mid-upload closes the form instead of starting a
        /// second upload.
        /// </summary>
        public async void uBtnOK_Click(object sender, EventArgs e)
        {
            if (!_beforeUpload)
            {
                this.Close();
                return;
            }
            _beforeUpload = false;

            upbProgress.Visible = true;
            // The log folder is taken from the most recently written log file, so only the .txt
            // files beside it are included.
            var logFolder = Path.GetDirectoryName(BaseUtils.Logging.LoggingIntf.LastWrittenFileName());
            var logFiles = Directory.EnumerateFiles(logFolder, "*txt").ToList();
            logFiles.Add(Path.Combine(BaseUtils.Global.ApplicationUserFiles, ApplicationUtils.ConnectionConfig));
            logFiles.Add(Path.Combine(BaseUtils.Global.ApplicationUserFiles, "DalmeTixHotKeys.hot"));
            bool success = false;
            var errors = new List<Exception>();
            // The layout is saved before any zipping. A null result just skips the layout entry.
            var layout = SettingsManager.Instance.SaveToBytes();
            
            if (logFiles.Count == 0)
            {
                ulbStatus.Appearance.ForeColor = GlobalOptions.ErrorForeColor;
                ulbStatus.Text = "No files found!";
            }
            else
            {
                ulbStatus.Appearance.ForeColor = GlobalOptions.ControlForeColor;
                ulbStatus.Text = "Compressing...";
                // The integer step covers each file, the layout and the finish. For example, with
                // 5 files the step is 100 / 7 = 14, and seven steps reach 98 before the value is
                // forced to 100 after the upload.
                upbProgress.Step = 100 / (logFiles.Count + 2);
                var zipName = Path.GetTempFileName();
                using (ZipArcClass zip = new ZipArcClass(zipName))
                {
                    for (var i = 0; i < logFiles.Count; i++)
                    {
                        try
                        {
                            // Each file is added on its own, so one unreadable or missing file
                            // only adds an error and the loop goes on.
                            await zip.AddFilePathAsync(logFiles[i]);
                        }
                        catch (Exception ex)
                        {
                            errors.Add(ex);
                        }
                        upbProgress.PerformStep();
                    }
                    try
                    {
                        if (layout != null)
                        {
                            await zip.AddFileBytesAsync("currentlayout.tlay", layout);
                        }
                    }
                    catch (Exception ex)
                    {
                        errors.Add(ex);
                    }
                    upbProgress.PerformStep();
                    // Each failed file adds one error and a failed layout add adds one more.
                    // Equality here means every file and the layout failed, and then nothing is
                    // uploaded.
                    if (errors.Count == (logFiles.Count + 1))
                    {
                        ulbStatus.Appearance.ForeColor = GlobalOptions.ErrorForeColor;
                        ulbStatus.Text = "Could not add any files for upload!";
                    }
                    else
                    {
                        // The archive is finished before the send, so LogsSender gets a complete
                        // zip. The temp file is deleted only on this path, after the send returns.
                        await zip.FinishAsync();
                        upbProgress.PerformStep();
                        ulbStatus.Text = "Uploading...";
                        success = await _logsSender.SendLogs(zipName);
                        File.Delete(zipName);
                        upbProgress.Value = 100;
                    }
                }
            }
            if (!success)
            {
                ulbl.Text = "Failed uploading the log file.";
                ulbStatus.Text = "Errors occurred.";
            }
            else
            {
                ulbl.Text = "Logs uploaded successfully.";
                ulbStatus.Text = "Done.";
            }
            // After an attempt, the No button is relabelled Close. Its DialogResult still closes
            // the form when it is shown modally.
            uBtnNo.Text = "Close";
            uBtnOK.Visible = false;
        }
        #endregion Control Event Handler(s).

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.uBtnNo = new UltraButton();
            this.uBtnOK = new UltraButton();
            this.ulbl = new UltraLabel();
            this.upbProgress = new UltraProgressBar();
            this.ulbStatus = new UltraLabel();
            this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            this.BaseForm_Fill_Panel.SuspendLayout();
            ((ISupportInitialize)(this.ultraToolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.ulbStatus);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.upbProgress);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.uBtnNo);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.uBtnOK);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.ulbl);
            this.BaseForm_Fill_Panel.Margin = new Padding(7, 9, 7, 9);
            this.BaseForm_Fill_Panel.Size = new Size(449, 174);
            // 
            // ultraToolbarsManager
            // 
            this.ultraToolbarsManager.MenuSettings.ForceSerialization = true;
            this.ultraToolbarsManager.ToolbarSettings.AllowCustomize = DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockBottom = DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockLeft = DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockRight = DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockTop = DefaultableBoolean.True;
            this.ultraToolbarsManager.ToolbarSettings.AllowFloating = DefaultableBoolean.False;
            // 
            // uBtnNo
            // 
            this.uBtnNo.DialogResult = DialogResult.No;
            this.uBtnNo.Location = new Point(321, 97);
            this.uBtnNo.Margin = new Padding(5, 6, 5, 6);
            this.uBtnNo.Name = "uBtnNo";
            this.uBtnNo.Size = new Size(100, 26);
            this.uBtnNo.TabIndex = 2;
            this.uBtnNo.Text = "&No";
            // 
            // uBtnOK
            // 
            this.uBtnOK.Location = new Point(211, 97);
            this.uBtnOK.Margin = new Padding(5, 6, 5, 6);
            this.uBtnOK.Name = "uBtnOK";
            this.uBtnOK.Size = new Size(100, 26);
            this.uBtnOK.TabIndex = 1;
            this.uBtnOK.Text = "&Yes";
            this.uBtnOK.Click += new EventHandler(this.uBtnOK_Click);
            // 
            // ulbl
            // 
            this.ulbl.Location = new Point(11, 9);
            this.ulbl.Margin = new Padding(5, 6, 5, 6);
            this.ulbl.Name = "ulbl";
            this.ulbl.Size = new Size(284, 22);
            this.ulbl.TabIndex = 0;
            this.ulbl.Text = "Upload Log Files?";
            // 
            // upbProgress
            // 
            this.upbProgress.Location = new Point(10, 31);
            this.upbProgress.Margin = new Padding(4, 3, 4, 3);
            this.upbProgress.Name = "upbProgress";
            this.upbProgress.Size = new Size(411, 27);
            this.upbProgress.TabIndex = 303;
            this.upbProgress.Text = "[Formatted]";
            this.upbProgress.Visible = false;
            // 
            // ulbStatus
            // 
            this.ulbStatus.Location = new Point(11, 67);
            this.ulbStatus.Margin = new Padding(5, 6, 5, 6);
            this.ulbStatus.Name = "ulbStatus";
            this.ulbStatus.Size = new Size(406, 18);
            this.ulbStatus.TabIndex = 304;
            // 
            // LogUploadForm
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(465, 214);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Margin = new Padding(10, 14, 10, 14);
            this.MinimizeBox = false;
            this.Name = "LogUploadForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Upload Logs";
            this.TopMost = true;
            this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            ((ISupportInitialize)(this.ultraToolbarsManager)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}

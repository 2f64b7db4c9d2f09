/*
 * Shows a dialog that compares the running application's version with the newest versions the
 * server reports, renders that version's release notes, and can download and hand off its
 * installer. The constructor builds the controls and calls UpdateUI, which picks the target
 * version into _latestVersion and sets RequiredUpgrade; btnDownload_Click later relies on that
 * choice. The download runs on a WebClient created on a worker thread, and its progress and
 * completion events move UI work back to the form with BeginInvoke. The IsInstalling flag is
 * shared by the button and both events, and decides whether a click starts or cancels a download.
 */
using BaseUtils;
using Infragistics.Win;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinProgressBar;
using Infragistics.Win.UltraWinScrollBar;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RalvoLio.Models.AutoUpdate;

namespace caltaVan.Forms;

public class VersionUpdateForm : BaseForm
{
    #region Const
    private readonly Version MAX_VERSION = new Version(99, 99, 99, 99);
    private readonly Version ZERO_VERSION = new Version(0, 0);
    #endregion

    #region Fields
    private bool _fromMenu;
    private string _installationFile = "";
    private ZPVersionsAvailable _zpVersionsAvailable;
    private ZPVersion _latestVersion;
    private WebClient _webClient;
    private bool isInstalling;

    private IContainer components;
    private Label lblBuildName;
    private UltraButton btnLater;
    private Label lblSnoozeDate;
    private UltraButton btnDownload;
    private Label lblCurrentBuild;
    private UltraFormattedLinkLabel uflReleaseNotes;
    private UltraProgressBar upbDownload;
    #endregion

    #region Property 
    /// <summary>
    /// True only when the chosen version is flagged as required and the form was not opened from
    /// the menu; it stays false when no newer version exists.
    /// </summary>
    public bool RequiredUpgrade { get; private set; }

    /// <summary>
    /// Setting the flag also relabels btnDownload, so one button both starts and cancels; every
    /// path that ends a download has to reset it to get "Install" back.
    /// </summary>
    private bool IsInstalling
    {
        get => isInstalling;
        set
        {
            isInstalling = value;
            if (isInstalling)
            {
                btnDownload.Text = "Cancel";
            }
            else
            {
                btnDownload.Text = "Install";
            }
        }
    }
    #endregion

    #region Constructor
    /// <summary>
    /// Any exception while building or filling the form is logged rather than thrown to the caller.
    /// </summary>
    public VersionUpdateForm(ZPVersionsAvailable updateData, bool fromMenu)
    {
        _zpVersionsAvailable = updateData;
        try
        {
            InitializeComponent();

            _fromMenu = fromMenu;
            upbDownload.Visible = false;

            upbDownload.Value = 0;
            UpdateUI();
        }
        catch (Exception ex)
        {
            BaseUtils.Logging.LogException(ex);
        }
    }
    #endregion

    #region Update UI
    private void UpdateUI()
    {
        lblCurrentBuild.Text = $"Your current build: {BaseUtils.Version.ApplicationVersion.NetVersion}";
        // Missing server data only gets its own message when the dialog was opened from the menu.
        if(_zpVersionsAvailable == null && _fromMenu)
        {
            lblBuildName.Text = "Unable to Reach RalvoLio Server";
            btnDownload.Visible = false;
            return;
        }

        bool update = (_zpVersionsAvailable.LatestCurrentMajor?.NetVersion > BaseUtils.Version.ApplicationVersion.NetVersion);
        bool new_Update = (_zpVersionsAvailable.LatestNewMajor?.NetVersion > BaseUtils.Version.ApplicationVersion.NetVersion);

        if (!update && !new_Update)
        {
            this.btnDownload.Visible = false;
            this.lblBuildName.Text = $"Available on server: {BaseUtils.Version.ApplicationVersion.NetVersion}";
            this.Text = "No update available";
            return;
        }

        _latestVersion = new_Update ? _zpVersionsAvailable.LatestNewMajor : _zpVersionsAvailable.LatestCurrentMajor;

        RequiredUpgrade = (_latestVersion.IsRequiredUpdate && !_fromMenu);
        btnDownload.Visible = true;
        this.Text = "Update available";
        lblBuildName.Text = $"Update to version {_latestVersion.NetVersion} is available";

        var sb = new StringBuilder();
        try
        {
            sb.AppendLine("<span style=\"color:#b9c0c5; font-size:+3;\">Release Notes:</span><br/><br/><br/>");
            // ReleaseNotes is read as JSON for VersionDescription, and both arrays must be
            // present; otherwise the catch below takes over.
            var versionDescription = JsonSerializer.Deserialize<VersionDescription>(_latestVersion.ReleaseNotes);
            if (versionDescription.NewFeatures.Length > 0)
            {
                sb.AppendLine("<span style=\"color:#b9c0c5; font-size:+2; text-decoration: underline;\">New Features:</span><br/><br/>");
                foreach (var feature in versionDescription.NewFeatures)
                {
                    sb.AppendLine($"<span style=\"color:Lime;\">•</span> <span style=\"font-weight:bold;\">{feature}</span><br/><br/>");
                }

                sb.AppendLine("<br/><br/>");
            }

            if(versionDescription.BugsFixed.Length > 0)
            {
                sb.AppendLine("<span style=\"color:#b9c0c5; font-size:+2; text-decoration: underline;\">Fixes:</span><br/><br/>");
                foreach (var feature in versionDescription.BugsFixed)
                {
                    sb.AppendLine($"<span style=\"color:Red;\">•</span> <span style=\"font-weight:bold;\">{feature}</span><br/><br/>");
                }
                sb.AppendLine("<br/><br/>");
            }

            // The contact link is only added when FullReleaseNotes has text.
            if (!string.IsNullOrWhiteSpace(versionDescription.FullReleaseNotes))
            {
                sb.AppendLine($"<span style=\"color:#b9c0c5\">If you have any questions or suggestions please " +
                              $"<a title=\"Release Notes\" href=\"{versionDescription.FullReleaseNotes}\"/>" +
                              $"<span style=\"text-decoration: underline;\">click here</span></span>");
            }
        }
        catch (Exception)
        {
            // The raw notes are appended after whatever was already built, so the heading and any
            // finished sections stay in front of them.
            sb.Append(_latestVersion.ReleaseNotes);
        }
        uflReleaseNotes.Value = sb.ToString();
    }
    #endregion

    #region Up(Down)grade
    private void btnDownload_Click(object sender, EventArgs e)
    {
        // A second click cancels; the completion event then arrives with Cancelled set and only
        // hides the progress bar.
        if (IsInstalling)
        {
            _webClient.CancelAsync();
            IsInstalling = false;
            return;
        }

        var userFilesFolder = Path.Combine(BaseUtils.Global.ApplicationUserFiles, "Update");
        Uri uri;
        try
        {
            IsInstalling = true;
            var download = this._latestVersion.DownloadUrl;
            uri = new Uri(download);
            // The file name is everything after the last slash, e.g. ".../setup/App-2.4.msi" gives
            // "App-2.4.msi", including any query string.
            var downloadArray = download.Split('/');
            string fileName = downloadArray[^1];

            Directory.CreateDirectory(userFilesFolder);
            _installationFile = Path.Combine(userFilesFolder, fileName);
            // An earlier download with the same name is removed before the new file is written to
            // that path.
            if (File.Exists(_installationFile))
            {
                File.Delete(_installationFile);
            }

            upbDownload.Visible = true;
            upbDownload.BringToFront();
            // DownloadFileAsync returns at once, so this thread ends quickly, and the two handlers
            // marshal their UI work with BeginInvoke.
            var t = new Thread(() =>
            {
                _webClient = new WebClient();
                _webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(wc_DownloadProgressChanged);
                _webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(wc_DownloadFileCompleted);
                _webClient.DownloadFileAsync(uri, _installationFile);
            });
            t.Start();
        }
        catch (Exception ex)
        {
            BaseUtils.Logging.LogException(ex);
        }
    }
    #region web client Event
    private void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        try
        {
            // This repeats the cancel request if the flag was cleared while progress events were
            // still arriving.
            if (!IsInstalling)
            {
                this._webClient.CancelAsync();
            }

            // BeginInvoke needs a window handle, so progress updates are skipped until the form
            // has one.
            if (this.IsHandleCreated)
            {
                this.BeginInvoke((MethodInvoker)(() =>
                {
                    upbDownload.Value = e.ProgressPercentage;
                }));
            }
        }
        catch (Exception ex)
        {
            BaseUtils.Logging.LogException(ex);
        }
    }
    private async void wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
    {
        // All completion work runs on the UI thread: an error is logged and resets the flag, a
        // cancel only hides the bar, and success prepares the installer.
        this.BeginInvoke((MethodInvoker)(async () =>
        {
            upbDownload.SendToBack();
            upbDownload.Visible = false;
            if (e.Error != null)
            {
                Logging.LogException(e.Error);
                IsInstalling = false;
            }
            else if (!e.Cancelled)
            {
                var p = new Process();
                p.StartInfo.UseShellExecute = true;
                p.StartInfo.FileName = "msiexec.exe";
                // The path is quoted so folders with spaces survive; "/i" tells msiexec to install
                // the package.
                p.StartInfo.Arguments = "/i \"" + _installationFile + "\"";
                try
                {
                    // The process is stored on the main form without being started here; the
                    // dialog then returns OK, hides, and exits the application after a 500 ms
                    // delay.
                    ExtremeBaseForm.MainForm.Updater = p;
                    DialogResult = DialogResult.OK;
                    Visible = false;
                    await Task.Delay(500).ConfigureAwait(true);
                    Application.Exit();
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                    DialogResult = DialogResult.Cancel;
                }
                finally
                {
                    IsInstalling = false;
                }
            }
        }));
    }
    #endregion
    #endregion

    #region Event
    /// <summary>
    /// btnLater also has DialogResult set to Cancel, so the dialog reports Cancel when closed this
    /// way.
    /// </summary>
    private void btnLater_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void VersionUpdateForm_Load(object sender, EventArgs e)
    {
    }
    #endregion

    #region Designer
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// upbDownload sits at the same spot as btnLater (9, 776) and starts hidden; btnDownload_Click
    /// shows it and brings it to the front, so it covers the Later button during a download.
    /// </summary>
    private void InitializeComponent()
    {
        lblBuildName = new Label();
        btnLater = new UltraButton();
        lblSnoozeDate = new Label();
        btnDownload = new UltraButton();
        lblCurrentBuild = new Label();
        uflReleaseNotes = new UltraFormattedLinkLabel();
        upbDownload = new UltraProgressBar();
        BaseForm_Fill_Panel.ClientArea.SuspendLayout();
        BaseForm_Fill_Panel.SuspendLayout();
        ((ISupportInitialize)ultraToolbarsManager).BeginInit();
        SuspendLayout();
        // 
        // BaseForm_Fill_Panel.ClientArea
        // 
        BaseForm_Fill_Panel.ClientArea.Controls.Add(uflReleaseNotes);
        BaseForm_Fill_Panel.ClientArea.Controls.Add(lblCurrentBuild);
        BaseForm_Fill_Panel.ClientArea.Controls.Add(lblBuildName);
        BaseForm_Fill_Panel.ClientArea.Controls.Add(btnLater);
        BaseForm_Fill_Panel.ClientArea.Controls.Add(lblSnoozeDate);
        BaseForm_Fill_Panel.ClientArea.Controls.Add(btnDownload);
        BaseForm_Fill_Panel.ClientArea.Controls.Add(upbDownload);
        // 
        // BaseForm_Fill_Panel
        // 
        BaseForm_Fill_Panel.Location = new Point(8, 31);
        BaseForm_Fill_Panel.Margin = new Padding(12, 10, 12, 10);
        BaseForm_Fill_Panel.Size = new Size(760, 815);
        // 
        // ultraToolbarsManager
        // 
        ultraToolbarsManager.MenuSettings.ForceSerialization = true;
        ultraToolbarsManager.ToolbarSettings.AllowCustomize = DefaultableBoolean.False;
        ultraToolbarsManager.ToolbarSettings.AllowDockBottom = DefaultableBoolean.False;
        ultraToolbarsManager.ToolbarSettings.AllowDockLeft = DefaultableBoolean.False;
        ultraToolbarsManager.ToolbarSettings.AllowDockRight = DefaultableBoolean.False;
        ultraToolbarsManager.ToolbarSettings.AllowDockTop = DefaultableBoolean.True;
        ultraToolbarsManager.ToolbarSettings.AllowFloating = DefaultableBoolean.False;
        // 
        // lblBuildName
        // 
        lblBuildName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lblBuildName.AutoSize = true;
        lblBuildName.Font = new Font("Segoe UI", 15f);
        lblBuildName.Location = new Point(9, 50);
        lblBuildName.Margin = new Padding(5, 0, 5, 0);
        lblBuildName.Name = "lblBuildName";
        lblBuildName.Size = new Size(95, 28);
        lblBuildName.TabIndex = 31;
        lblBuildName.Text = "Loading...";
        // 
        // btnLater
        // 
        btnLater.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btnLater.DialogResult = DialogResult.Cancel;
        btnLater.Location = new Point(9, 776);
        btnLater.Margin = new Padding(5, 6, 5, 6);
        btnLater.Name = "btnLater";
        btnLater.Size = new Size(146, 26);
        btnLater.TabIndex = 307;
        btnLater.Text = "Later";
        btnLater.Click += new EventHandler(btnLater_Click);
        // 
        // lblSnoozeDate
        // 
        lblSnoozeDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        lblSnoozeDate.AutoSize = true;
        lblSnoozeDate.Font = new Font("Tahoma", 9f);
        lblSnoozeDate.Location = new Point(86, 712);
        lblSnoozeDate.Margin = new Padding(5, 0, 5, 0);
        lblSnoozeDate.Name = "lblSnoozeDate";
        lblSnoozeDate.Size = new Size(0, 14);
        lblSnoozeDate.TabIndex = 32;
        // 
        // btnDownload
        // 
        btnDownload.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnDownload.Location = new Point(605, 776);
        btnDownload.Margin = new Padding(5, 6, 5, 6);
        btnDownload.Name = "btnDownload";
        btnDownload.Size = new Size(146, 26);
        btnDownload.TabIndex = 306;
        btnDownload.Text = "Install";
        btnDownload.Click += new EventHandler(btnDownload_Click);
        // 
        // lblCurrentBuild
        // 
        lblCurrentBuild.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lblCurrentBuild.AutoSize = true;
        lblCurrentBuild.Font = new Font("Segoe UI", 15f);
        lblCurrentBuild.Location = new Point(9, 3);
        lblCurrentBuild.Margin = new Padding(5, 0, 5, 0);
        lblCurrentBuild.Name = "lblCurrentBuild";
        lblCurrentBuild.Size = new Size(131, 28);
        lblCurrentBuild.TabIndex = 312;
        lblCurrentBuild.Text = "Current build:";
        // 
        // uflReleaseNotes
        // 
        uflReleaseNotes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        uflReleaseNotes.Location = new Point(9, 98);
        uflReleaseNotes.Name = "uflReleaseNotes";
        uflReleaseNotes.ScrollBarDisplayStyle = ScrollBarDisplayStyle.Always;
        uflReleaseNotes.Size = new Size(742, 669);
        uflReleaseNotes.TabIndex = 315;
        uflReleaseNotes.TabStop = true;
        uflReleaseNotes.Value = "";
        // 
        // upbDownload
        // 
        upbDownload.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        upbDownload.Location = new Point(9, 776);
        upbDownload.Name = "upbDownload";
        upbDownload.Size = new Size(590, 26);
        upbDownload.TabIndex = 316;
        upbDownload.Text = "[Formatted]";
        upbDownload.Visible = false;
        // 
        // VersionUpdateForm
        // 
        AutoScaleDimensions = new SizeF(7f, 15f);
        ClientSize = new Size(776, 854);
        ControlBox = false;
        Margin = new Padding(34, 27, 34, 27);
        MinimizeBox = false;
        MinimumSize = new Size(648, 542);
        Name = "VersionUpdateForm";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "Update Available";
        TopMost = true;
        Load += new EventHandler(VersionUpdateForm_Load);
        BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
        BaseForm_Fill_Panel.ClientArea.PerformLayout();
        BaseForm_Fill_Panel.ResumeLayout(false);
        ((ISupportInitialize)ultraToolbarsManager).EndInit();
        ResumeLayout(false);
    }
    #endregion
}

/// <summary>
/// The JSON shape expected in ReleaseNotes; by default System.Text.Json matches these property
/// names case-sensitively.
/// </summary>
public class VersionDescription
{
    public string[] NewFeatures { get; set; }
    public string[] BugsFixed { get; set; }
    public string FullReleaseNotes { get; set; }
}

/*
 * A borderless WinForms splash window that loads the splash picture from the application folder,
 * shrinks it to 70% and shows it above a thin segmented progress bar whose value only moves
 * forward. The constructor prepares the version text, font and brush and, unless showOnCreate is
 * false, sizes and shows the form at once. SetProgress may be called off the UI thread; it records
 * the highest value and hands the bar update to the UI thread. A paint handler draws the version
 * text over the picture, and double-clicking the picture hides the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using BaseUtils;
using Infragistics.Win.UltraWinProgressBar;

namespace caltaVan.UI.SplashScreen;
#pragma warning disable CS8767

public class SplashScreenForm : Form
{
    private IContainer?                   components;
    private PictureBox?                picSplashScreen;
    public  UltraProgressBar?          progressBar;
    private Label?                  label1;
    private Font?                      labelFont { get; set; }
    private Font?                      labelFontCrypto { get; set; }
    private SolidBrush?                labelBrush { get; set; }
    private string?                    labelText { get; set; }
    private string?                    labelTextCrypto { get; set; }

    public SplashScreenForm(bool isBackOffice = false, bool showOnCreate = true)
    {
        caltaVan.UI.Util.SkipLayoutHotkey.StartWatching();
        InitializeComponent();

        labelFont = new Font("Lucida Sans", 10f);
        labelFontCrypto = new Font("Lucida Sans", 7f);
        // isBackOffice selects black version text; otherwise it is white.
        labelBrush = isBackOffice ? new SolidBrush(Color.Black) : new SolidBrush(Color.White);
        labelText = "Version " + BaseUtils.Version.ApplicationVersion.VersionForDisplay;
        labelTextCrypto = "Cryptocurrency services powered by Zero Hash";

        // With showOnCreate false, the form is built but is neither sized to an image nor shown.
        if (!showOnCreate)
            return;

        try
        {
            // A missing file is only logged, and any error while loading or scaling is logged and
            // swallowed, so startup continues without a splash.
            string imagePath = Path.Combine(Global.ApplicationPath, @"Images\Logo\SplashScreen.jpg");
            if (File.Exists(imagePath))
            {
                Bitmap splashImage = ZoomImage(new Bitmap(imagePath), 0.7);
                picSplashScreen.Image = splashImage;
                picSplashScreen.Size = splashImage.Size;
                Width = splashImage.Width;
                // The progress bar's height is added so the bar docked at the bottom sits below
                // the picture, e.g. a 1000x600 file gives a 700x420 picture and a 700x426 form
                // with the 6-pixel bar.
                Height = splashImage.Height + progressBar.Height;

                Show();
                BringToFront();
                // Processes queued window messages so the new form paints before the constructor
                // returns.
                Application.DoEvents();
            }
            else
            {
                Logging.Log(nameof(SplashScreenForm), $"A splash screen was not displayed because the file {imagePath} could not be found on target system.");
            }
        }
        catch (Exception exc)
        {
            Logging.LogException(exc);
        }
    }

    /// <summary>
    /// Draws the image into a new bitmap of the scaled size with high-quality bicubic settings;
    /// sizes are truncated, e.g. 1001 * 0.7 = 700.7 becomes 700.
    /// </summary>
    private static Bitmap ZoomImage(Image originalImage, double zoomFactor)
    {
        int newWidth = (int)(originalImage.Width * zoomFactor);
        int newHeight = (int)(originalImage.Height * zoomFactor);
        Bitmap result = new(newWidth, newHeight);
        using (Graphics graphics = Graphics.FromImage(result))
        {
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            graphics.CompositingQuality = CompositingQuality.HighQuality;
            graphics.DrawImage(originalImage, 0, 0, newWidth, newHeight);
        }
        return result;
    }

    public int GetProgress()
    {
        return progressBar.Value;
    }

    private int LastProgress { get; set; }

    public void SetProgress(int value)
    {
        Logging.Log("SplashLoad", "LoadTime", $"Load Progress is {value}%");

        // Only increases are kept: equal or lower values are logged but ignored, so the bar never
        // moves backward.
        if (value > LastProgress)
        {
            LastProgress = value;
            // Off the UI thread, the update is queued with BeginInvoke and the caller does not
            // wait for it.
            if (InvokeRequired) { BeginInvoke((OnNoParamsMethod)UpdateProgress); }
            else { UpdateProgress(); }
        }
    }

    private void UpdateProgress()
    {
        // Checked again on the UI thread because a queued update can run after a larger value was
        // already applied; Refresh repaints at once instead of waiting for the message loop.
        if (LastProgress <= progressBar.Value) return;
        progressBar.Value = LastProgress;
        this.Refresh();
    }

    private void SplashScreenForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // User should be able to close the Splash Screen.
    }

    private void pictureBox1_DoubleClick(object sender, EventArgs e)
    {
        Hide();
    }

    private void ulClose_Click(object sender, EventArgs e)
    {
        Hide();
    }

    private void picSplashScreen_Paint(object sender, PaintEventArgs e)
    {
        // The y position comes from the form's Height, so the text sits 26 pixels above the form's
        // bottom edge, 6 pixels from the left.
        e.Graphics.DrawString(labelText, labelFont, labelBrush, 6f, Height - 26);
    }

    protected override void Dispose(bool disposing)
    {
        // The fonts and brush are released only on an explicit dispose when the designer container
        // exists.
        if (disposing && components != null)
        {
            components.Dispose();

            labelFont!.Dispose();
            labelFont = null;

            labelBrush!.Dispose();
            labelBrush = null;
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
        this.picSplashScreen = new System.Windows.Forms.PictureBox();
        this.progressBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
        label1 = new Label();
        ((ISupportInitialize)this.picSplashScreen).BeginInit();
        SuspendLayout();
        // 
        // picSplashScreen
        // 
        this.picSplashScreen.BackColor = Color.Green;
        this.picSplashScreen.BackgroundImageLayout = ImageLayout.None;
        this.picSplashScreen.Dock = DockStyle.Top;
        this.picSplashScreen.ErrorImage = null;
        this.picSplashScreen.InitialImage = null;
        this.picSplashScreen.Location = new System.Drawing.Point(0, 0);
        this.picSplashScreen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.picSplashScreen.Name = "picSplashScreen";
        this.picSplashScreen.Size = new System.Drawing.Size(600, 360);
        this.picSplashScreen.SizeMode = PictureBoxSizeMode.CenterImage;
        this.picSplashScreen.TabIndex = 0;
        this.picSplashScreen.TabStop = false;
        this.picSplashScreen.Paint += picSplashScreen_Paint;
        this.picSplashScreen.DoubleClick += pictureBox1_DoubleClick;
        // 
        // progressBar
        // 
        this.progressBar.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
        this.progressBar.Dock = DockStyle.Bottom;
        appearance1.BackColor = Color.Green;
        this.progressBar.FillAppearance = appearance1;
        this.progressBar.Location = new System.Drawing.Point(0, 354);
        this.progressBar.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.progressBar.Name = "progressBar";
        this.progressBar.SegmentWidth = 2;
        this.progressBar.Size = new System.Drawing.Size(600, 6);
        this.progressBar.Step = 5;
        this.progressBar.Style = Infragistics.Win.UltraWinProgressBar.ProgressBarStyle.Segmented;
        this.progressBar.TabIndex = 4;
        this.progressBar.Text = "[RemainingFormatted]";
        this.progressBar.TextVisible = false;
        this.progressBar.UseAppStyling = false;
        this.progressBar.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
        this.progressBar.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
        this.progressBar.Value = 2;
        // 
        // label1
        // 
        label1.Location = new System.Drawing.Point(12, 13);
        label1.Name = "label1";
        label1.Size = new System.Drawing.Size(167, 86);
        label1.TabIndex = 5;
        label1.Text = "Do not add an image to this form in the designer. DalmeTix and BackOffice use different images--they come from the file system at runtime.";
        label1.Visible = false;
        // 
        // SplashScreenForm
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        BackColor = Color.FromArgb(224, 224, 224);
        ClientSize = new System.Drawing.Size(600, 360);
        ControlBox = false;
        Controls.Add(label1);
        Controls.Add(this.progressBar);
        Controls.Add(this.picSplashScreen);
        DoubleBuffered = true;
        FormBorderStyle = FormBorderStyle.None;
        Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        Name = "SplashScreenForm";
        ShowIcon = false;
        ShowInTaskbar = true;
        SizeGripStyle = SizeGripStyle.Show;
        StartPosition = FormStartPosition.CenterScreen;
        TopMost = false;
        FormClosing += SplashScreenForm_FormClosing;
        ((ISupportInitialize)this.picSplashScreen).EndInit();
        ResumeLayout(false);
    }
}

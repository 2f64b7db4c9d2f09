/*
 * Shows a read-only text report of application and machine details. OnLoad centers the Close
 * button and starts a thread-pool task that builds the report from environment values, a WMI
 * processor query and each attached screen. The task then hands the finished string to the UI
 * thread. Until then the text box is empty, and the copy button does nothing.
 */
using System;
using System.Management;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

using caltaVan.Extenders;

namespace caltaVan.Forms
{
  public partial class SystemInfoForm : BaseForm
  {
    public SystemInfoForm()
    {
      InitializeComponent();
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // With the designer client width of 988 and a button width of 88, Left becomes (988 - 88) /
      // 2 = 450.
      btnOk.Left = (ClientSize.Width - btnOk.Width) / 2;
      // Runs off the UI thread so the WMI query does not freeze the dialog while it loads.
      Task.Run(() => { GatherSystemInfo(); });
    }

    private void GatherSystemInfo()
    {
      StringBuilder systemInfo = new();

      systemInfo.AppendLine($"DalmeTix Version:  {BaseUtils.Version.ApplicationVersion.VersionForDisplay}");
      systemInfo.AppendLine($"Floating Windows: {DataManager.DataManager.IsFloatingWindows}");
      systemInfo.AppendLine();

      systemInfo.AppendLine($"Operation System: {Environment.OSVersion}");
      systemInfo.AppendLine($"Processor Architecture:  {Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE")}");
      systemInfo.AppendLine($"Processor Model:  {Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER")}");
      systemInfo.AppendLine($"Processor Count:  {Environment.ProcessorCount}");
      systemInfo.AppendLine($"Processor Level:  {Environment.GetEnvironmentVariable("PROCESSOR_LEVEL")}");

      float fClockSpeed = 0;
      using (var searcher = new ManagementObjectSearcher("select MaxClockSpeed from Win32_Processor"))
      {
        foreach (var item in searcher.Get())
        {
          // WMI reports MaxClockSpeed in MHz, so 3600 becomes 3.6 GHz. Only the first processor
          // returned is read. If none is returned, the value stays 0.
          fClockSpeed = 0.001f * (uint)item["MaxClockSpeed"];
          break;
        }
      }
      systemInfo.AppendLine($"Processor Speed:  {fClockSpeed} GHz");

      var nMonitorIndex = 0;
      foreach (var s in Screen.AllScreens)
      {
        systemInfo.AppendLine();

        // Incremented before use, so monitors are numbered from 1.
        nMonitorIndex++;
        systemInfo.AppendLine($"Monitor {nMonitorIndex}: {s.DeviceName}");
        systemInfo.AppendLine($"Resolution: {s.Bounds.Width} x {s.Bounds.Height}");

        (double scale, ScreenOrientation orientation) scaleAndOrientation = s.GetScaleAndOrientation();
        // Formatted to two decimals, so a scale of 1.5 prints as 1.50.
        systemInfo.AppendLine($"Scale: {scaleAndOrientation.scale:0.00}");
        systemInfo.AppendLine($"Upper Left Coordinate: {s.Bounds.Left}, {s.Bounds.Top}");

        systemInfo.AppendLine($"Orientation: {scaleAndOrientation.orientation}");

        var primary = s.Primary ? "Yes" : "No";
        systemInfo.AppendLine($"Primary Screen: {primary}");
      }

      // The text box must be set on the UI thread. Invoke runs the assignment there and blocks the
      // worker until it finishes.
      Invoke(new Action(() => { tbSystemInfo.Text = systemInfo.ToString(); }));
    }

    private void btnClipboard_Click(object sender, EventArgs e)
    {
      // Clipboard.SetText throws on a null or empty string, so a click before the report arrives
      // is ignored.
      if (string.IsNullOrEmpty(tbSystemInfo.Text)) return;
      Clipboard.SetText(tbSystemInfo.Text);
    }

    private void btnOk_Click(object sender, EventArgs e)
    {
      Close();
    }
  }
}

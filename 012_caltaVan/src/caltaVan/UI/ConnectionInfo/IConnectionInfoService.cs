namespace caltaVan.UI.ConnectionInfo;

using System;
using System.Windows;
using System.Windows.Forms;

/// <summary>
/// Owns both the element view-model and the popup view-model and
/// drives the popup from status transitions and pointer interactions.
/// </summary>
public interface IConnectionInfoService : IDisposable
{
    /// <summary>
    /// Both view models belong to the service; hosts bind to them and do not replace them.
    /// </summary>
    ConnectionInfoViewModel PopupViewModel { get; }
    ConnectionInfoElementViewModel ElementViewModel { get; }

    /// <summary>
    /// The anchor is a callback so the popup can read the element's current screen rectangle each
    /// time it is placed.
    /// </summary>
    void SetAnchorProvider(Func<Rect> getAnchorScreenRect);
    /// <summary>
    /// Separate attach methods for WPF and WinForms owners keep the service free of either
    /// framework.
    /// </summary>
    void AttachOwnerWindow(Window ownerWindow);
    void AttachOwnerForm(Form ownerForm);

    // Called with the latest connection metrics.
    void UpdateMetrics(
        bool connected,
        RalvoLio.DataClient.Connectivity.ConnectionPhase phase,
        TimeSpan estimatedDelay,
        TimeSpan connectionGreen,
        TimeSpan connectionAmber,
        RalvoLio.Models.DataClient.Interfaces.IConnectionMetrics connection,
        string serverHostName);

    /// <summary>
    /// Element and popup enter and leave are reported apart so moving from the element onto the
    /// popup can keep the popup open.
    /// </summary>
    void OnElementMouseEnter();
    void OnElementMouseLeave();
    void OnElementClick();
    void OnPopupMouseEnter();
    void OnPopupMouseLeave();
}

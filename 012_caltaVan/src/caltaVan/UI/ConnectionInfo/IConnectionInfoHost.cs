namespace caltaVan.UI.ConnectionInfo;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using Infragistics.Win.UltraWinStatusBar;

/// <summary>
/// Glue that wires the framework-neutral <see cref="IConnectionInfoService"/> to a concrete status-bar
/// panel in either WinForms or WPF.
/// </summary>
public interface IConnectionInfoHost : IDisposable
{
    /// <summary>
    /// Binds the host to a service.
    /// </summary>
    void Attach(IConnectionInfoService service);
}

/// <summary>
/// Factory that creates a host for either a WinForms or a WPF status bar.
/// </summary>
public interface IConnectionInfoHostFactory
{
    /// <summary>
    /// Returns a host wired against an Infragistics status bar plus the Form that owns it.
    /// </summary>
    IConnectionInfoHost CreateWinFormsHost(UltraStatusBar statusBar, Form ownerForm);

    /// <summary>
    /// Returns a host wired against a WPF panel hosted in the status bar of the given window.
    /// </summary>
    IConnectionInfoHost CreateWpfHost(System.Windows.Controls.Panel statusBarPanel, Window ownerWindow);
}

/*
 * Builds a WPF connection-info host inside the attached Panel for the behavior's window and
 * attaches it to an IConnectionInfoService resolved from ServicesProvider. Dispose disposes both
 * and clears the fields, so a later attach can build them again. The window is held only weakly,
 * so an attach after the window has been collected does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using RalvoLio.DataClient;
using caltaVan.Core.Behaviors;
using caltaVan.UI.ConnectionInfo;

namespace caltaVan.UI.MainWindow.Behaviors;

public sealed class ConnectionInfoHostBehavior : AbstractDisposableBehavior<Panel>
{
    private readonly WeakReference<Window> _windowRef;
    private IConnectionInfoService? _connectionInfoService;
    private IConnectionInfoHost? _connectionInfoHost;

    public ConnectionInfoHostBehavior(Window window)
    {
        _windowRef = new WeakReference<Window>(window);
    }
    
    protected override void OnAttach()
    {
        // A repeated attach is ignored while a host exists.
        if (_connectionInfoHost != null)
        {
            return;
        }

        Panel host = AssociatedObject;
        if (!_windowRef.TryGetTarget(out Window? window))
        {
            return;
        }
        
        IConnectionInfoHostFactory hostFactory = ServicesProvider.Services.Service<IConnectionInfoHostFactory>();

        _connectionInfoService = ServicesProvider.Services.Service<IConnectionInfoService>();
        _connectionInfoHost = hostFactory.CreateWpfHost(host, window);
        _connectionInfoHost.Attach(_connectionInfoService);
    }

    protected override void OnDispose()
    {
        _connectionInfoHost?.Dispose();
        _connectionInfoHost = null;
        _connectionInfoService?.Dispose();
        _connectionInfoService = null;
    }
}

/*
 * Places the connection-info element into either an Infragistics WinForms status bar or a WPF
 * panel and wires it to a connection-info service. The factory picks the host by UI technology,
 * and each host creates its element in the constructor. Attach then gives the element the
 * service's view model, forwards mouse interactions to the service, lets the service query the
 * element's screen rectangle and registers the owner form or window. Dispose undoes the wiring and
 * removes the element from its container.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Win.UltraWinStatusBar;
using InfragisticsForms = System.Windows.Forms;
using WindowsFormsIntegration = System.Windows.Forms.Integration;

namespace caltaVan.UI.ConnectionInfo
{
    public sealed class ConnectionInfoHostFactory : IConnectionInfoHostFactory
    {
        public IConnectionInfoHost CreateWinFormsHost(UltraStatusBar statusBar, InfragisticsForms.Form ownerForm)
        {
            return new WinFormsConnectionInfoHost(statusBar, ownerForm);
        }

        public IConnectionInfoHost CreateWpfHost(Panel statusBarPanel, Window ownerWindow)
        {
            return new WpfConnectionInfoHost(statusBarPanel, ownerWindow);
        }
    }

    public sealed class WinFormsConnectionInfoHost : IConnectionInfoHost, IDisposable
    {
        /// <summary>
        /// Key of the status panel holding the element. It is used to avoid adding a second panel
        /// and to find the panel again on dispose.
        /// </summary>
        public const string PanelKey = "ConnectionInfoToggle";

        private readonly UltraStatusBar _statusBar;
        private readonly InfragisticsForms.Form _ownerForm;
        /// <summary>
        /// Wraps the WPF element so it can sit inside the WinForms status panel; this host owns it
        /// and disposes it.
        /// </summary>
        private readonly WindowsFormsIntegration.ElementHost _elementHost;
        private readonly ConnectionInfoElement _element;
        private IConnectionInfoService _service;

        public WinFormsConnectionInfoHost(UltraStatusBar statusBar, InfragisticsForms.Form ownerForm)
        {
            _statusBar = statusBar ?? throw new ArgumentNullException(nameof(statusBar));
            _ownerForm = ownerForm ?? throw new ArgumentNullException(nameof(ownerForm));
            _element = new ConnectionInfoElement
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalAlignment = VerticalAlignment.Center
            };
            _elementHost = new WindowsFormsIntegration.ElementHost
            {
                Child = _element,
                AutoSize = false,
                Dock = InfragisticsForms.DockStyle.Fill,
                Margin = new InfragisticsForms.Padding(0),
                Padding = new InfragisticsForms.Padding(0),
                BackColor = System.Drawing.Color.Transparent
            };

            // The panel is created after the element host exists because the panel takes that host
            // as its control.
            EnsureStatusPanel();
            UpdateHostSize();
            // Re-applies the sizing settings whenever the status bar resizes; the handler is
            // detached in Dispose.
            _statusBar.Resize += OnStatusBarResize;
        }

        private void OnStatusBarResize(object sender, EventArgs e)
        {
            UpdateHostSize();
        }

        private void UpdateHostSize()
        {
            _elementHost.Margin = new InfragisticsForms.Padding(0);
            _elementHost.Padding = new InfragisticsForms.Padding(0);
            _element.Margin = new Thickness(0);
            _element.Padding = new Thickness(0);
            // Removing the height cap and any explicit height (NaN means auto), together with
            // stretch alignment, lets the element fill the panel's height while its content stays
            // centred.
            _element.MaxHeight = double.PositiveInfinity;
            _element.Height = double.NaN;
            _element.VerticalAlignment = VerticalAlignment.Stretch;
            _element.VerticalContentAlignment = VerticalAlignment.Center;
        }

        /// <summary>
        /// Must run after construction, because until then interactions are ignored while _service
        /// is null.
        /// </summary>
        public void Attach(IConnectionInfoService service)
        {
            _service = service ?? throw new ArgumentNullException(nameof(service));
            _element.ViewModel = service.ElementViewModel;
            _element.InteractionRequested += OnInteractionRequested;
            // The lambda reads the rectangle at call time, so the service gets current screen
            // coordinates after moves or resizes.
            service.SetAnchorProvider(() => _element.GetAnchorScreenRect());
            service.AttachOwnerForm(_ownerForm);
        }

        public void Dispose()
        {
            _element.InteractionRequested -= OnInteractionRequested;
            _statusBar.Resize -= OnStatusBarResize;
            // Checks the panel collection first so disposal after the status bar is torn down does
            // not touch disposed panels. The panel's control is cleared before the panel is
            // removed.
            if (!_statusBar.Panels.Disposed && _statusBar.Panels.Exists(PanelKey))
            {
                var panel = _statusBar.Panels[PanelKey];
                panel.Control = null;
                _statusBar.Panels.Remove(panel);
            }
            _elementHost.Dispose();
        }

        private void EnsureStatusPanel()
        {
            // An existing panel with this key is left as it is, so a second host on the same
            // status bar adds no panel and does not replace that panel's control.
            if (_statusBar.Panels.Exists(PanelKey))
            {
                return;
            }

            var panel = new UltraStatusPanel
            {
                Key = PanelKey,
                Style = PanelStyle.ControlContainer,
                SizingMode = PanelSizingMode.Automatic,
                MinWidth = 110,
                Width = 140,
                Control = _elementHost
            };

            _statusBar.Panels.Add(panel);
        }

        /// <summary>
        /// Returns the index of the first panel keyed "RxTxPerSec" or "CxnInfo". Otherwise it
        /// returns 2 capped by the panel count, so one panel and no match gives 1.
        /// </summary>
        private int FindInsertIndex()
        {
            for (var i = 0; i < _statusBar.Panels.Count; i++)
            {
                var key = _statusBar.Panels[i].Key;
                if (key == "RxTxPerSec" || key == "CxnInfo")
                {
                    return i;
                }
            }

            return Math.Min(2, _statusBar.Panels.Count);
        }

        /// <summary>
        /// Maps each interaction kind to the matching service call; any other kind is ignored.
        /// </summary>
        private void OnInteractionRequested(object sender, ConnectionInfoInteractionEventArgs e)
        {
            if (_service == null)
            {
                return;
            }

            switch (e.Kind)
            {
                case ConnectionInfoInteractionKind.MouseEnter:
                    _service.OnElementMouseEnter();
                    break;
                case ConnectionInfoInteractionKind.MouseLeave:
                    _service.OnElementMouseLeave();
                    break;
                case ConnectionInfoInteractionKind.Click:
                    _service.OnElementClick();
                    break;
            }
        }
    }

    public sealed class WpfConnectionInfoHost : IConnectionInfoHost, IDisposable
    {
        private readonly Panel _statusBarPanel;
        private readonly Window _ownerWindow;
        private readonly ConnectionInfoElement _element;
        private IConnectionInfoService _service;

        public WpfConnectionInfoHost(Panel statusBarPanel, Window ownerWindow)
        {
            _statusBarPanel = statusBarPanel ?? throw new ArgumentNullException(nameof(statusBarPanel));
            _ownerWindow = ownerWindow ?? throw new ArgumentNullException(nameof(ownerWindow));
            _element = new ConnectionInfoElement
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalAlignment = VerticalAlignment.Center
            };

            // Guards against inserting the same element twice; index 0 puts it first in the panel.
            if (!_statusBarPanel.Children.Contains(_element))
            {
                _statusBarPanel.Children.Insert(0, _element);
            }
        }

        /// <summary>
        /// Same wiring as the WinForms host, except that the owner is registered as a WPF window.
        /// </summary>
        public void Attach(IConnectionInfoService service)
        {
            _service = service ?? throw new ArgumentNullException(nameof(service));
            _element.ViewModel = service.ElementViewModel;
            _element.InteractionRequested += OnInteractionRequested;
            service.SetAnchorProvider(() => _element.GetAnchorScreenRect());
            service.AttachOwnerWindow(_ownerWindow);
        }

        public void Dispose()
        {
            _element.InteractionRequested -= OnInteractionRequested;
            // Only the element is removed; the panel and owner window stay with their caller.
            _statusBarPanel.Children.Remove(_element);
        }

        private void OnInteractionRequested(object sender, ConnectionInfoInteractionEventArgs e)
        {
            if (_service == null)
            {
                return;
            }

            switch (e.Kind)
            {
                case ConnectionInfoInteractionKind.MouseEnter:
                    _service.OnElementMouseEnter();
                    break;
                case ConnectionInfoInteractionKind.MouseLeave:
                    _service.OnElementMouseLeave();
                    break;
                case ConnectionInfoInteractionKind.Click:
                    _service.OnElementClick();
                    break;
            }
        }
    }
}

using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using caltaVan.Core.Settings;
using caltaVan.SettingsUtilityTools.Implementation;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;

namespace caltaVan.UI.OrdersPositions.NewUserControls
{
    /// <summary>
    /// One of Portfolio Watch's panes, bound to the portfolio's current account (and rebound to each
    /// account it takes) as Portfolio Watch binds its panes, with its columns kept in a settings node
    /// that the window's layout settings carry.
    /// </summary>
    public sealed class PortfolioPane<TPane> : IDisposable where TPane : IDisposable
    {
        private const string ColumnsKey = "Columns";

        private readonly ComponentSettings _settings = new(string.Empty, null, true);
        private readonly Func<IComponentSettings, IDisposable> _applyColumns;
        private readonly ICommand _editColumns;
        private readonly SerialDisposable _columns = new();
        private readonly IDisposable _account;

        public PortfolioPane(TPane pane, Action<IPortfolioAccount> bind, Func<IComponentSettings, IDisposable> applyColumns, ICommand editColumns)
        {
            Pane = pane;
            _applyColumns = applyColumns;
            _editColumns = editColumns;
            _columns.Disposable = applyColumns(_settings.Child(ColumnsKey));
            _account = ServicesUtils.ServiceForView<PortfolioManager>().ObserveCurrentAccount().ObserveOn(UiScheduler).Subscribe(bind);
        }

        /// <summary>The UI thread's scheduler, on which the panes fill their rows.</summary>
        public static IUIThreadScheduler UiScheduler => ServicesUtils.ServiceForView<IUIThreadScheduler>();

        public TPane Pane { get; }

        /// <summary>Takes the pane's columns from the window's saved settings.</summary>
        public void ApplySettings(Settings settings)
        {
            ComponentSettingsLayoutAdapter.Import(_settings, settings);
            // The columns' earlier lease is released first: released after, it would end the new
            // one's write-through (a lease ends whatever its provider holds), and column changes
            // made from then on would not be saved.
            _columns.Disposable = null;
            _columns.Disposable = _applyColumns(_settings.Child(ColumnsKey));
        }

        /// <summary>Writes the pane's columns into the window's settings.</summary>
        public void SaveSettings(Settings settings) => ComponentSettingsLayoutAdapter.Export(_settings, settings);

        /// <summary>The pane's column editing, as Portfolio Watch offers it.</summary>
        public void EditColumns() => _editColumns.Execute(null);

        public void Dispose()
        {
            _account.Dispose();
            _columns.Dispose();
            Pane.Dispose();
        }
    }
}

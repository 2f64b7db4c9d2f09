/*
 * Presents one portfolio account as a list of formatted, coloured navigator rows plus a chart.
 * BindAccount swaps the watched account, moves the PropertyChanged subscription to it, forwards it
 * to the chart and refreshes every row; each later change on the account re-runs all rows,
 * whichever property changed.
 */
using System.ComponentModel;
using System.Reactive.Concurrency;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using caltaVan.DataManager;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Subscriptions;

namespace caltaVan.UI.PortfolioWatch.ViewModels;

public sealed partial class AccountDetailsViewModel : ObservableObject, IDisposable
{
    private readonly DataManager.DataManager _dataManager;
    private IPortfolioAccount? _account;

    [ObservableProperty]
    private bool _showChart;

    public AccountDetailsViewModel(DataManager.DataManager dataManager, IMarketDataProvider marketData, IScheduler scheduler)
    {
        _dataManager = dataManager;

        Fields = AccountDetailsUtils.CreateFields().ToList();

        Chart = new AccountChartViewModel(marketData, scheduler);

        ToggleChartCommand = new RelayCommand(() => ShowChart = !ShowChart);
    }

    public IReadOnlyList<NavigatorFieldViewModelBase> Fields { get; }

    public AccountChartViewModel Chart { get; }

    public ICommand ToggleChartCommand { get; }

    public bool IsBackOffice => _dataManager.IsBackOffice;

    public void BindAccount(IPortfolioAccount? account)
    {
        // Detach from the previous account first, otherwise its changes would keep triggering
        // refreshes after the switch.
        if (_account is not null)
            _account.PropertyChanged -= OnChanged;

        _account = account;

        if (_account is not null)
            _account.PropertyChanged += OnChanged;

        Chart.BindAccount(account);

        Refresh();
    }

    private void OnChanged(object? sender, PropertyChangedEventArgs e) => Refresh();

    private void Refresh()
    {
        // Binding null leaves the rows showing the previous account's values rather than clearing
        // them.
        if (_account is null) return;
        foreach (var f in Fields)
            f.Refresh(_account);
    }

    public void Dispose() => Chart.Dispose();
}

/*
 * Wraps a commission-and-fees result for the confirmation view. The constructor sets
 * IsCostBreakdownEnabled from whether the result has a non-empty cost analysis link. OpenLink is
 * exposed as a generated command and hands that link to the shell, so the system's default handler
 * opens it.
 */
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using caltaVan.Model;
using System;
using System.Diagnostics;
namespace caltaVan.UI.Ticket.OrderConfirmation;

public partial class CostBreakdown : ObservableObject
{
    private bool _isCostBreakdownEnabled;

    public CostBreakdown(CommissionAndFeesResponseFacade commissionAndFeesFacade)
    {
        CommissionAndFees = commissionAndFeesFacade;
        IsCostBreakdownEnabled = !commissionAndFeesFacade.TransactionCostAnalysisUrl.IsNullOrEmpty();
    }

    [RelayCommand]
    private void OpenLink()
    {
        // A relative or malformed link throws UriFormatException here, before any process starts.
        var uri = new Uri(CommissionAndFees.TransactionCostAnalysisUrl);
        Process.Start(new ProcessStartInfo { FileName = uri.AbsoluteUri, UseShellExecute = true });
    }

    public CommissionAndFeesResponseFacade CommissionAndFees { get; }

    public bool IsCostBreakdownEnabled
    {
        get => _isCostBreakdownEnabled;
        set => SetProperty(ref _isCostBreakdownEnabled, value);
    }
}

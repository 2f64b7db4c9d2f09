/*
 * Asks the user to confirm an option-chain order in a modal WPF dialog and returns the decision
 * together with the risk-check override flag. ConfirmAsync approves algo orders straight away when
 * their confirmation is switched off. Otherwise it moves onto the application dispatcher and runs
 * ShowAsync, which loads the view model, lets it close the window through RequestClose, gives the
 * window an owner, and blocks on ShowDialog. A confirmation made with "disable confirmation" set
 * writes back into the shared parameters, so later algo orders skip the dialog.
 */
using System.Windows.Interop;
using caltaVan.UI.OptionsMontage;
using RalvoLio.DataClient.Options;
using RalvoLio.DataClient.Orders;
using RalvoLio.FixAPI.Enums;
using WinForms = System.Windows.Forms;

namespace caltaVan.UI.OptionChain.OrderConfirmation;

/// <summary>
/// Shows the option-chain WPF confirmation dialog on the UI thread and returns whether the order was confirmed
/// and whether risk checks should be overridden.
/// </summary>
public static class OptionChainOrderConfirmation
{
    public static async Task<(bool Confirmed, bool OverrideRiskChecks)> ConfirmAsync(OrderPlacementRequest order, OrderParametersViewModel parameters)
    {
        ArgumentNullException.ThrowIfNull(order);
        ArgumentNullException.ThrowIfNull(parameters);

        // Algo orders with confirmation turned off are approved without overriding risk checks.
        if (parameters.Strategy == Strategy.algoOrder && !parameters.IsConfirmOrderPlacement)
        {
            return (true, false);
        }

        var dispatcher = System.Windows.Application.Current?.Dispatcher;
        // Off the UI thread, ShowAsync is started through Invoke and the task it returns is
        // awaited here. With no WPF Application, and so no dispatcher, the dialog runs on the
        // calling thread.
        if (dispatcher is not null && !dispatcher.CheckAccess())
        {
            return await dispatcher.Invoke(() => ShowAsync(order, parameters)).ConfigureAwait(true);
        }

        return await ShowAsync(order, parameters).ConfigureAwait(true);
    }

    private static async Task<(bool Confirmed, bool OverrideRiskChecks)> ShowAsync(OrderPlacementRequest order, OrderParametersViewModel parameters)
    {
        using var viewModel = new OptionChainOrderConfirmationViewModel(order, parameters);
        await viewModel.LoadAsync().ConfigureAwait(true);

        var window = new OptionChainOrderConfirmationWindow
        {
            DataContext = viewModel
        };
        // Setting DialogResult on a modal window ends ShowDialog below with that value.
        viewModel.RequestClose = confirmed =>
        {
            window.DialogResult = confirmed;
            window.Close();
        };

        AttachOwner(window);
        var confirmed = window.ShowDialog() == true;
        // Only a confirmed dialog clears the flag, so cancelling leaves confirmation on for later
        // orders.
        if (confirmed && viewModel.IsConfirmationDisabled)
        {
            parameters.IsConfirmOrderPlacement = false;
        }

        return (confirmed, viewModel.OverrideRiskChecks);
    }

    private static void AttachOwner(System.Windows.Window window)
    {
        // The WPF window is owned by the active Windows Forms form through its handle. With no
        // active form, or a disposed one, it is shown unowned.
        var owner = WinForms.Form.ActiveForm;
        if (owner is not null && !owner.IsDisposed)
        {
            new WindowInteropHelper(window).Owner = owner.Handle;
        }
    }
}

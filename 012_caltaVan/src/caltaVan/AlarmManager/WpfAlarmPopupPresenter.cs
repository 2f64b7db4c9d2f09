/*
 * Shows a modeless alarm dialog and moves the call onto the UI dispatcher when needed. Show only
 * routes the call; ShowDialog builds the dialog, picks a brush by trigger direction, sets the
 * owner or centres the dialog, and logs any exception instead of throwing it.
 */
using BaseUtils;
using caltaVan.Model;
using caltaVan.UI.Alarms;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace caltaVan.AlarmManager;

/// <summary>
/// WPF <see cref="IAlarmPopupPresenter"/>. Creates an <see cref="AlarmTriggeredDialog"/>, wires its
/// <see cref="AlarmTriggeredDialogModel"/> and shows it. The dialog is always shown on the given
/// <see cref="Dispatcher"/>, since the alarm may be triggered off the UI thread.
/// </summary>
public sealed class WpfAlarmPopupPresenter : IAlarmPopupPresenter
{
    /// <summary>
    /// Passed to the dialog model: grouping separators with two to four decimals, so 1234.5 shows
    /// as 1,234.50.
    /// </summary>
    private const string PriceFormat = "#,##0.00##";

    private readonly Dispatcher _dispatcher;

    public WpfAlarmPopupPresenter(Dispatcher dispatcher)
    {
        _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
    }

    public void Show(AlarmSetupEntity alarm, AlarmResult result)
    {
        // Drops the alarm silently once the dispatcher has begun shutting down.
        if (_dispatcher.HasShutdownStarted) return;

        if (_dispatcher.CheckAccess())
        {
            ShowDialog(alarm, result);
        }
        else
        {
            // Queued asynchronously, so Show returns before the dialog appears, and any exception
            // is logged on the UI thread.
            _dispatcher.BeginInvoke(() => ShowDialog(alarm, result));
        }
    }

    private static void ShowDialog(AlarmSetupEntity alarm, AlarmResult result)
    {
        try
        {
            var dialog = new AlarmTriggeredDialog();
            // White is used when the key is missing or the resource is not a Brush.
            var triggerBrush = (dialog.TryFindResource(result.AlarmType == AlarmTriggerType.High
                                    ? "Brushes.Data.Positive"
                                    : "Brushes.Data.Negative") as Brush)
                                ?? Brushes.White;
            dialog.DataContext = new AlarmTriggeredDialogModel(alarm, result, triggerBrush, PriceFormat);

            var owner = Application.Current?.MainWindow;
            // Only a loaded main window becomes the owner; otherwise the dialog centres on screen.
            if (owner != null && owner.IsLoaded)
            {
                dialog.Owner = owner;
            }
            else
            {
                dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            dialog.Show();
        }
        catch (Exception e)
        {
            Logging.LogException(e);
        }
    }
}

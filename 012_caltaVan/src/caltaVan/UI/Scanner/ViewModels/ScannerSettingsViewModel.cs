/*
 * Observable timing settings for the scanner: a poll interval and a wait before the column sort
 * order is determined. Both start from config values, with 250 ms and 100 ms given as fallback
 * values beside the keys, and the UI can change them afterwards.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using BaseUtils;

namespace caltaVan.UI.Scanner.ViewModels;

public class ScannerSettingsViewModel : ObservableObject
{
    /// <summary>
    /// Config values are read in milliseconds. They are read once, when the view model is
    /// constructed.
    /// </summary>
    private TimeSpan _scannerPollTime = TimeSpan.FromMilliseconds(ConfigUtils.GetConfigInteger("Scanner.PollTime", 250));
    public TimeSpan DetermineColumnSortOrderWaitTime
    {
        get => _determineColumnSortOrderWaitTime;
        set => SetProperty(ref _determineColumnSortOrderWaitTime, value);
    }

    private TimeSpan _determineColumnSortOrderWaitTime = TimeSpan.FromMilliseconds(ConfigUtils.GetConfigInteger("Scanner.ColumnSortOrderWait.Milliseconds", 100));

    public TimeSpan ScannerPollTime
    {
        get => _scannerPollTime;
        set => SetProperty(ref _scannerPollTime, value);
    }
}

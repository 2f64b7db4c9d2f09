/*
 * Holds an observable scanner setting, the wait before column sort order is determined, so that
 * bound views see its changes.
 */
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;

namespace caltaVan.UI.Scanner;

public class ScannerSettingsViewModel : ObservableObject {
    /// <summary>
    /// Read from configuration once per instance, with 100 milliseconds passed as the fallback.
    /// </summary>
    private TimeSpan _determineColumnSortOrderWaitTime = TimeSpan.FromMilliseconds(ConfigUtils.GetConfigInteger("Scanner.ColumnSortOrderWait.Milliseconds", 100));

    public TimeSpan DetermineColumnSortOrderWaitTime {
        get => _determineColumnSortOrderWaitTime;
        set => SetProperty(ref _determineColumnSortOrderWaitTime, value);
    }
}

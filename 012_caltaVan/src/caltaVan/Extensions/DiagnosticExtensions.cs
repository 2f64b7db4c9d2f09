/*
 * Returns Disposable.Empty whatever the grid, description or rate, so disposing the result has no
 * effect.
 */
namespace caltaVan.Extensions;
using System;
using System.Reactive.Disposables;
using Infragistics.Win.UltraWinGrid;

public static class DiagnosticExtensions {
    public static IDisposable DiagnoseBindingUpdates(this UltraGrid grid
        , string description
        , int breakAfterEventsPerSecond = 0) {
        return Disposable.Empty;
    }
}

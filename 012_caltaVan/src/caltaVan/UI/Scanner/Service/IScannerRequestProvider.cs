using RalvoLio.Models.Scanner.Requests;
using RalvoLio.Models.Scanner.Results;

namespace caltaVan.UI.Scanner.Service;

/// <summary>
/// Runs scanner searches: each subscriber to Observe gets the search's results again and again
/// until it unsubscribes.
/// </summary>
public interface IScannerRequestProvider
{
    IObservable<bool> ScannerConnectionState { get; }

    IObservable<ScannerResultsDto> Observe(ScannerSearch request);
}

using System;
using System.Collections.Generic;

namespace caltaVan.UI.Scanner.Service;

/// <summary>
/// Represents the scanner results for a given <see cref="ScannerRequest"/>
/// </summary>
/// <param name="TotalResults">
/// The total number of records returned from the Scanner Engine for the specific <see cref="ScannerRequest"/>
/// </param>
/// <param name="ReturnedResults">
/// The total number of records returned from the specific <see cref="ScannerRequest"/>
/// </param>
/// <param name="Results">
/// The results returned from the Scanner Engine
/// based on and filtered with parameters from the <see cref="ScannerRequest"/>
/// </param>
[Obsolete("Use ScannerResultsDto in Models")]
public record ScannerResponse(int TotalResults, int ReturnedResults, IReadOnlyCollection<ScannerResponseElement> Results);

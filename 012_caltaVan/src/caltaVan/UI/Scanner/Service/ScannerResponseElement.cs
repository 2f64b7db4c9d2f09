namespace caltaVan.UI.Scanner.Service;

/// <summary>
/// One row of a <see cref="ScannerResponse"/>; rows are keyed by Symbol.
/// </summary>
[Obsolete("Use ScannerItemDto in Models")]
public record ScannerResponseElement(string Symbol);

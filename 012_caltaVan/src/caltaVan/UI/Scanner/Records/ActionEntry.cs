using System.Windows.Input;

namespace caltaVan.UI.Scanner.Records;

/// <summary>
/// A named command shown as a button in a preset list's header or footer.
/// </summary>
public sealed record ActionEntry(string Name, ICommand Command);

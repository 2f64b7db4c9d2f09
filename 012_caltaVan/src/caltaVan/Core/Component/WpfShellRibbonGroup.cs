namespace caltaVan.Core.Component;

/// <summary>Group of the WPF shell's ribbon a component's button sits in.</summary>
public enum WpfShellRibbonGroup
{
    General = 0,
    Symbol,
    Account,
    Application,
}

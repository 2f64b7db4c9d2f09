namespace caltaVan.Core;

/// <summary>A view model told whether its view is hosted in the WPF shell (set by the host when it docks the view).</summary>
public interface IWpfHostAware
{
    bool IsWpfHosted { get; set; }
}

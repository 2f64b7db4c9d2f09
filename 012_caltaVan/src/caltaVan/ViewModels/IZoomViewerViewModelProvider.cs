namespace caltaVan.ViewModels;

/// <summary>A view model whose view is shown inside a zoom viewer; the host's zoom buttons drive it.</summary>
public interface IZoomViewerViewModelProvider
{
    ZoomViewerViewModel ZoomViewerViewModel { get; }
}

using System.ComponentModel;

namespace caltaVan.ViewModels;

/// <summary>
/// A view model that names the panel it is shown in; the shell shows <see cref="PanelCaption"/>
/// as the docked or floating panel's title and follows its change notifications.
/// </summary>
public interface IPanelCaptionProvider : INotifyPropertyChanged
{
    string PanelCaption { get; }
}

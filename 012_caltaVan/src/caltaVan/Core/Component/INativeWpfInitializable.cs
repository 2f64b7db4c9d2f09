using System.Windows;

namespace caltaVan.Core.Component;

/// <summary>A view model that finishes its set-up with its view once the view is created and bound.</summary>
public interface INativeWpfInitializable
{
    void InitializeNative(FrameworkElement view);
}

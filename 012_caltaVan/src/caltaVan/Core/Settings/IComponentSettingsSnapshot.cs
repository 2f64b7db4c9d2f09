namespace caltaVan.Core.Settings;

/// <summary>
/// A view model that keeps part of its state outside its settings node and writes it there when
/// the window's settings are about to be saved.
/// </summary>
public interface IComponentSettingsSnapshot
{
    void SnapshotSettings();
}

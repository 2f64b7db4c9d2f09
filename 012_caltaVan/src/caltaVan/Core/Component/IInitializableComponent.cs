namespace caltaVan.Core.Component;

/// <summary>A window that finishes its set-up once it is tracked, attached and activated.</summary>
public interface IInitializableComponent
{
    void Initialize();
}

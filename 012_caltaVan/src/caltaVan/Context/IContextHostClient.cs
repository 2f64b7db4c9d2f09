namespace caltaVan.Context;

/// <summary>A window model linked through a <see cref="ContextHost"/>; the host sets itself here while the model is its child.</summary>
public interface IContextHostClient
{
    ContextHost? ContextHost { get; set; }
}

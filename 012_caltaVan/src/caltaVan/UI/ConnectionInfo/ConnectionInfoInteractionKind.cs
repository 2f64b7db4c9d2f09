namespace caltaVan.UI.ConnectionInfo;

/// <summary>
/// Pointer interaction kinds the service translates into popup-visibility transitions. The host wires
/// each WinForms / WPF event into one of these so the service stays framework-agnostic.
/// </summary>
public enum ConnectionInfoInteractionKind
{
    /// <summary>
    /// Hosts map native pointer events onto these three kinds before handing them to the service.
    /// </summary>
    MouseEnter,
    MouseLeave,
    Click,
}

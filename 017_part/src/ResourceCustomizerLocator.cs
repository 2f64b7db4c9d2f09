/// <summary>
/// Exposes one shared ResourceCustomizer instance, created once at type initialization.
/// </summary>
internal class ResourceCustomizerLocator
{
    internal static readonly Infragistics.Shared.ResourceCustomizer Customizer = new Infragistics.Shared.ResourceCustomizer();
}

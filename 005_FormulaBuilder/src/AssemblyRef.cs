using System.Runtime.CompilerServices;
using Infragistics.Shared;

/// <summary>
/// One shared ResourceCustomizer instance, created once when this class is first used and never
/// replaced, since the field is static readonly.
/// </summary>
internal class ResourceCustomizerLocator
{
	internal static readonly ResourceCustomizer Customizer = new ResourceCustomizer();
}

internal class AssemblyRef
{
	private const string AssemblyPrefix = "Fensarix";

	internal const string AssemblyName = "Fensarix.Win.UltraWinCalcManager.v18.1.FormulaBuilder";

	internal const string AssemblyProduct = "Fensarix.Win.UltraWinCalcManager";

	internal const string AssemblyDescriptionBase = "Infragistics UltraCalcManager component designer library";

	internal const string Configuration = "Release";

	/// <summary>
	/// Unlike the Fensarix-prefixed names above, this keeps the Infragistics prefix, so it must
	/// match the embedded strings resource name exactly.
	/// </summary>
	public const string BaseResourceName = "Infragistics.Win.UltraWinCalcManager.FormulaBuilder.strings";
}

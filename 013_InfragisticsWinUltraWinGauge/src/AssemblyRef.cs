/*
 * Holds compile-time string constants naming this assembly's product, its design-time assembly and
 * its string resource, with the design-time name built from a shared prefix and version string.
 */
namespace Infragistics.Win.UltraWinGauge
{

	internal class AssemblyRef
	{
		internal const string AssemblyPrefix = "Fensarix";
		const string AssemblyVersionString = "Version=18.1.20181.396, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
		internal const string AssemblyProductString = AssemblyPrefix + ".Win.UltraWinGauge.v18.1";
		/// <summary>
		/// A full assembly name: the prefix, then the design assembly name, then the version,
		/// culture and key token from the constant above.
		/// </summary>
		public const string GaugeDesignDll = AssemblyPrefix + ".Win.UltraGauge.v18.1.Design, " + AssemblyVersionString;
		public const string StringsResourceName = "Infragistics.Win.UltraWinGauge.Core.Strings";

		internal const string BuildConfig = "Release";
		internal const string BuildSuffix = "";

		/// <summary>
		/// The private constructor stops other code from creating instances.
		/// </summary>
		AssemblyRef()
		{
		}
	}
}

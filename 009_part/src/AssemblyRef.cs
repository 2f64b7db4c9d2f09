/*
 * Holds compile-time string constants that describe this assembly and its resource table, plus one
 * resource customizer instance that other code reaches through a single static field.
 */
using System;

using Infragistics.Shared; 

internal class AssemblyRef
{
	internal const string BaseResourceName = "Infragistics.Win.AppStyling.RunTime.strings";

	#region Private Variables

	private const string AssemblyPrefix	= "Fensarix";

	#endregion // Private Variables

	#region Assembly Name Constants

	/// <summary>
	/// A fully qualified strong name, so its version, culture and token must all match the built
	/// design assembly for a load by this name to succeed.
	/// </summary>
	public const string Design		= "Fensarix.Win.v18.1.Design, Version=18.1.20181.396, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

	#endregion // Assembly Name Constants

	// -- AssemblyRef internal constants --
	#region AssemblyRef internal constants

	internal const string AssemblyName		= "Fensarix.Win.AppStylistSupport.v18.1";
	internal const string AssemblyProduct	= "Fensarix.Win.AppStylistSupport";
	// the AppStylistSupport win assembly is a wrapper that should not have
	// the same description as the win assembly.
	//
	internal const string AssemblyDescriptionBase = "Infragistics AppStylistSupport Control class library";

	internal const string Configuration			= "Release";
	internal const string ProductTitleSuffix	= "";

	#endregion //AssemblyRef internal constants

}

internal class ResourceCustomizerLocator
{
	/// <summary>
	/// Created once, on first use of the class; readonly fixes only the reference, not the
	/// customizer's contents.
	/// </summary>
	internal static readonly global::Infragistics.Shared.ResourceCustomizer Customizer = new global::Infragistics.Shared.ResourceCustomizer();
}

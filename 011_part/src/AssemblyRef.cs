using System.Reflection;
using System.Resources;
using System.Security;
using System.Runtime.CompilerServices;
/// <summary>
/// Holds only compile-time constants, so any code in the assembly that reads them gets the values
/// copied in when it is compiled, and changing a value means rebuilding that code.
/// </summary>
internal class AssemblyRef
{
	public const string BaseResourceName = "Infragistics.Olap.Core.strings";             /// <summary>The assembly reference prefix.</summary>
    /// <summary>
    /// AssemblyName and AssemblyProduct spell this prefix out in full rather than building on it,
    /// so changing it alone leaves them unchanged.
    /// </summary>
    internal const string AssemblyPrefix = "Fensarix";
    
             /// <summary>The assembly name.</summary>
    internal const string AssemblyName = "Fensarix.Olap.DataSource.Flat.v18.1";
    
             /// <summary>The assembly product.</summary>
    internal const string AssemblyProduct = "Fensarix.Olap.DataSource.Flat"; 
             /// <summary>The assembly description base.</summary>
    internal const string AssemblyDescriptionBase = "Infragistics OLAP DataSource.Flat class library";
    /// <summary>
    /// Fixed text, not read from the active build configuration.
    /// </summary>
    internal const string Configuration = "Release";
    
    internal const string ProductTitleSuffix = "";
}

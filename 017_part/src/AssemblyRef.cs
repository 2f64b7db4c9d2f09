/*
 * Holds compile-time string constants for the assembly's name, product, configuration and resource
 * base name, plus a full reference to a design-time assembly, usable wherever constant expressions
 * are required.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

/// <summary>
/// A class used to reference the version of the assembly.
/// </summary>
internal class AssemblyRef
{
    #region Constants

    internal const string AssemblyName = "Fensarix.Win.UltraWinGrid.DocumentExport.v18.1";	
    internal const string AssemblyProduct = "Fensarix.Win.UltraWinGrid.DocumentExport";
    internal const string AssemblyDescriptionBase = "Infragistics UltraWinGrid Document Export class library";
    
    internal const string Configuration = "Release";
    internal const string ProductTitleSuffix = "";
    
    /// <summary>
    /// Base name under which the library's string resources are looked up.
    /// </summary>
    public const string BaseResourceName = "Infragistics.Win.UltraWinGrid.DocumentExport.strings";

    private const string AssemblyPrefix = "Fensarix";

    #region Assembly References

    /// <summary>
    /// Concatenated with AssemblyPrefix at compile time, so it remains a constant.
    /// </summary>
    public const string Design				= AssemblyPrefix + ".Win.v18.1.Design, Version=18.1.20181.396, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

    #endregion // Assembly References
    #endregion // Constants
}

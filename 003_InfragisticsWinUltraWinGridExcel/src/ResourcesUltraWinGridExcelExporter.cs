/*
 * Holds compile-time string constants naming the resource base, assembly, product and design
 * assembly, plus one shared resource customizer.
 */
namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
    using System;
    using Infragistics.Shared;

    internal class AssemblyRef
    {
        public const string BaseResourceName = "Infragistics.Win.UltraWinGrid.ExcelExport.strings";
        internal const string AssemblyPrefix = "Fensarix";
        internal const string DesignAssemblyPrefix = "Fensarix";
        /// <summary>
        /// Built by joining the design prefix to a fixed strong name, so changing that prefix
        /// changes which assembly this names.
        /// </summary>
        public const string Design = DesignAssemblyPrefix + ".Win.v18.1.Design, Version=18.1.20181.396, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
        
        // The version number is part of the assembly name
        //
        internal const string AssemblyName  = AssemblyPrefix + ".Win.UltraWinGrid.ExcelExport.v18.1";
        internal const string AssemblyProduct = AssemblyPrefix + ".Win.UltraWinGrid.ExcelExport";
        internal const string AssemblyDescriptionBase = "Infragistics UltraWinGrid Excel Export class library";
        internal const string Configuration = "Release";
        internal const string ProductTitleSuffix = "";
    }

    internal class ResourceCustomizerLocator
    {
		/// <summary>
		/// Created once, when the class is first used, and shared by every caller; readonly stops
		/// reassignment, not changes to the customizer.
		/// </summary>
		internal static readonly ResourceCustomizer Customizer = new ResourceCustomizer();
    }
}

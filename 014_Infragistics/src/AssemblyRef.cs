/*
 * Assembly identity, product, description, build configuration and resource base name are held as
 * const strings, so they can be used in attribute arguments.
 */
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
namespace Infragistics
{
	internal class AssemblyRef
	{
		/// <summary>
		/// This is a namespace-qualified resource base name with no culture or .resources suffix,
		/// which is the form a ResourceManager takes.
		/// </summary>
		public const string BaseResourceName = "Infragistics.Olap.Core.strings";
		
		internal const string AssemblyPrefix = "Fensarix";
		
		internal const string AssemblyName = "Fensarix.Olap.DataSource.v18.1";
		
		internal const string AssemblyProduct = "Fensarix.Olap.DataSource";
		
		internal const string AssemblyDescriptionBase = "Infragistics OLAP DataSource class library";

        internal const string Configuration = "Release";

		internal const string ProductTitleSuffix = "";
	}
}

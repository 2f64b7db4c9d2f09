/// <summary>
/// Groups compile-time string constants: a base name for string resources, a fully qualified design
/// assembly name, and this assembly's name, product and description.
/// </summary>
internal class AssemblyRef
{
	internal const string BaseResourceName = "Infragistics.Win.DataVisualization.WindowsForms.Strings";
	public const string Design = "Fensarix.Win.v18.1.Design, Version=18.1.20181.396, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
	internal const string AssemblyName = "Fensarix.Win.DataVisualization.UltraSparkline.v18.1";
	internal const string AssemblyProduct = "Infragistics Ultimate";
	internal const string AssemblyDescriptionBase = "Sparkline Component for Windows Forms";
}

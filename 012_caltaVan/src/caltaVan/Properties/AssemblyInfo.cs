using System.Windows;

// The default styles of the project's own controls that override their default style key are in
// this assembly's Themes/Generic.xaml; there are no per-theme dictionaries.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

using System.Windows;

// The default styles of the custom controls (Themes/Generic.xaml) live in this assembly; there
// are no per-theme dictionaries.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

using System.Windows;
using System.Windows.Media;

namespace caltaVan.Components;

/// <summary>
/// Vector icons of the toolbar entries: the application resources keyed "Icon." plus the image
/// name; null when the theme defines none, and the bitmap images are used instead.
/// </summary>
public static class ComponentIcons
{
    public static ImageSource LoadLarge(ComponentInfo info) => Load(info?.LargeImageName);

    public static ImageSource LoadSmall(ComponentInfo info) => Load(info?.SmallImageName);

    private static ImageSource Load(string name) =>
        string.IsNullOrWhiteSpace(name) ? null : Application.Current?.TryFindResource("Icon." + name) as ImageSource;
}

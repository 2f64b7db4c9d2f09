using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Docking;
using caltaVan.Core;
using caltaVan.Core.Behaviors;
using caltaVan.Extensions;

namespace caltaVan.UI.MainWindow.Behaviors;


/// <summary>
/// Moves the xaml-declared ribbon and status-bar chrome out of the window body into the window's top and
/// bottom content via WindowExtensions.SetTopContent/SetBottomContent.
/// </summary>
public sealed class ShellChromeBehavior : AbstractDisposableBehavior<Window>
{
    protected override void OnAttach()
    {
        var window = AssociatedObject;

        if (window.FindName("Ribbon") is FrameworkElement ribbon && ribbon.Parent is Panel ribbonParent)
        {
            // The element must leave its panel first, because an element with a parent cannot
            // become another container's content.
            ribbonParent.Children.Remove(ribbon);
            window.SetTopContent(ribbon);
            // DataContext is set explicitly because the new host may not inherit the window's
            // context.
            ribbon.DataContext = window.DataContext;
        }

        if (window.FindName("StatusBar") is FrameworkElement status && status.Parent is Panel statusParent)
        {
            statusParent.Children.Remove(status);
            window.SetBottomContent(status);
            status.DataContext = window.DataContext;
        }
    }

    /// <summary>
    /// Applies the shell's UI font (<c>Font.BaselGrotesk.Book</c>) to a docking <paramref name="item"/> — both the
    /// <see cref="Control.FontFamily"/> and an <see cref="Appearance"/> with the same font for the normal and
    /// active states.
    /// </summary>
    public static void ApplyChromeFont(BaseLayoutItem item)
    {
        // FindResource throws if the key is missing; a null family leaves the item without an
        // explicit font.
        var family = Application.Current.FindResource("Font.BaselGrotesk.Book")?.To<FontFamily>();
        item.FontFamily = family;
        item.Appearance = new Appearance
                          {
                              Normal = new AppearanceObject { FontFamily = family },
                              Active = new AppearanceObject { FontFamily = family }
                          };
    }
}

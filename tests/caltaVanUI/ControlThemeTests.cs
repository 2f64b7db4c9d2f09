using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Xml.Linq;
using caltaVan.Forms;
using DalmeTix.Tests.caltaVan;

namespace DalmeTix.Tests.caltaVanUI;

// The project's own controls that override their default style key draw only with a style of the
// assembly's theme (Themes/Generic.xaml, which its ThemeInfo names); WPF does not load here, so
// the markup is read as XML.
public class ControlThemeTests
{
    private static readonly XNamespace Wpf = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
    private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

    // Each control and the template parts its code looks up by name.
    private static readonly Dictionary<string, string[]> Controls = new()
    {
        ["controls:SymbolSearch"] = ["PART_TextBox"],
        ["controls:IntNumberBox"] = ["PART_TextBox"],
        ["controls:DecimalNumberBox"] = ["PART_TextBox"],
        ["controls:ControlWithPopup"] = ["PART_Popup"],
        ["controls:SymbolChipTextBox"] = ["PART_TextBox", "PART_ClearButton", "PART_Popup"],
        ["controls:SymbolListControl"] = ["PART_AddButton", "PART_AddEditPanel", "PART_SymbolSearch", "PART_CancelAddButton"],
        ["controls:SymbolListPresenter"] = ["PART_MoreBorder", "PART_MoreText"],
        ["controls:SymbolPresenter"] = [],
        ["controls:ShortSaleRestrictionIndicator"] = [],
        ["controls:SvgButton"] = [],
        ["controls:ColumnSelector"] = [],
        ["snack:SnackBar"] = ["PART_Border", "PART_TextBlock"],
        ["locates:LocateBar"] = ["PART_ButtonLocate", "PART_Popup_LR"],
        ["confirmation:OrderConfirmation"] = [],
        ["widgets:WidgetPickerControl"] = ["PART_ScrollViewer", "PART_ScrollBack", "PART_ScrollForward", "PART_GroupsHost"],
    };

    [Fact]
    public void TheThemeHoldsAStyleForEachControlWithThePartsItLooksUp()
    {
        var theme = SourceMarkup.Read("012_caltaVan/src/caltaVan/Themes/Generic.xaml").Root!;
        var keyed = theme.Elements().Where(e => e.Attribute(X + "Key") != null).ToDictionary(e => (string)e.Attribute(X + "Key"));
        var styles = theme.Elements(Wpf + "Style").ToDictionary(s => ((string)s.Attribute("TargetType")).Replace("{x:Type ", "").TrimEnd('}'));

        foreach (var (control, parts) in Controls)
        {
            Assert.True(styles.TryGetValue(control, out var style), control);
            var setter = style.Elements(Wpf + "Setter").Single(s => (string)s.Attribute("Property") == "Template");
            var template = setter.Descendants(Wpf + "ControlTemplate").SingleOrDefault()
                           ?? keyed[((string)setter.Attribute("Value")).Replace("{StaticResource ", "").TrimEnd('}')];
            var names = template.Descendants().Select(e => (string)e.Attribute(X + "Name")).Where(n => n != null).ToHashSet();
            Assert.All(parts, part => Assert.Contains(part, names));
        }

        // ThemeInfo(None, SourceAssembly): the generic dictionary is looked for in this assembly.
        using var pe = new PEReader(File.OpenRead(typeof(ToolbarButtons).Assembly.Location));
        var md = pe.GetMetadataReader();
        var themeInfo = md.GetAssemblyDefinition().GetCustomAttributes().Select(md.GetCustomAttribute).Single(a =>
            a.Constructor.Kind == HandleKind.MemberReference
            && md.GetString(md.GetTypeReference((TypeReferenceHandle)md.GetMemberReference((MemberReferenceHandle)a.Constructor).Parent).Name) == "ThemeInfoAttribute");
        var blob = md.GetBlobReader(themeInfo.Value);
        blob.ReadUInt16();
        Assert.Equal((0, 1), (blob.ReadInt32(), blob.ReadInt32()));
    }

    // The keys the windows and the shell take with FindResource, which throws when a key is missing.
    [Fact]
    public void TheApplicationHoldsTheResourcesTheWindowsFindByKey()
    {
        var keys = SourceMarkup.Read("012_caltaVan/src/caltaVan/Core/WpfApp.xaml").Descendants().Select(e => (string)e.Attribute(X + "Key")).ToHashSet();

        Assert.Subset(keys, new HashSet<string>
        {
            "Font.BaselGrotesk.Book", "Font.BaselGrotesk.Book.GlyphFile", "Brushes.Surface.400", "Brushes.Surface.500",
            "Window.Inner.TitleHeight", "DataTemplate.LayoutPanel.Caption", "DataTemplate.LayoutPanel.TabCaption",
            "ZoomViewer.Style.NoControls", "ControlWithPopup.Style.Preferences.Small",
        });
    }

    // The shell's settings button of a panel (the keyed style) toggles its popup; the ribbon's
    // Windows button lists the open windows, each activated or closed from the list; the alarm
    // manager's settings view edits the default its view model keeps.
    [Fact]
    public void TheSettingsButtonTheWindowsButtonAndTheAlarmSettingsBindWhatTheirModelsHold()
    {
        var style = SourceMarkup.Read("012_caltaVan/src/caltaVan/Core/WpfApp.xaml").Descendants(Wpf + "Style")
            .Single(s => (string)s.Attribute(X + "Key") == "ControlWithPopup.Style.Preferences.Small");
        Assert.Equal("{x:Static controls:ControlWithPopup.OpenPopupCommand}", (string)style.Descendants(Wpf + "Button").Single().Attribute("Command"));
        Assert.Equal("PART_Popup", (string)style.Descendants(Wpf + "Popup").Single().Attribute(X + "Name"));

        var theme = SourceMarkup.Read("012_caltaVan/src/caltaVan/Themes/Generic.xaml").Root!;
        var windows = theme.Elements(Wpf + "DataTemplate").Single(t => (string)t.Attribute(X + "Key") == "Theme.WidgetPicker.Windows");
        Assert.Equal(["ShowCommand", "CloseCommand", "ActivateCommand"], windows.Descendants(Wpf + "Button").Select(b => SourceMarkup.BindingPath(b, "Command")));
        Assert.Equal(("IsPopupOpen", "Workspaces"), (SourceMarkup.BindingPath(windows.Descendants(Wpf + "Popup").Single(), "IsOpen"),
            SourceMarkup.BindingPath(windows.Descendants(Wpf + "ItemsControl").Single(), "ItemsSource")));
        Assert.Equal("{StaticResource Theme.WidgetPicker.Windows}", (string)theme.Elements().Single(e => (string)e.Attribute(X + "Key") == "Theme.WidgetPicker.ItemTemplateSelector").Attribute("Windows"));

        var alarmSettings = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/Alarms/AlarmManagerSettingsView.xaml").Root!;
        Assert.Equal("DefaultShowPopup", SourceMarkup.BindingPath(alarmSettings.Descendants(Wpf + "CheckBox").Single(), "IsChecked"));
    }
}

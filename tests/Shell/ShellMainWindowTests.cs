using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Xml.Linq;
using caltaVan.Core.Component;
using DalmeTix.Tests.caltaVan;

namespace DalmeTix.Tests.Shell;

// The WPF shell the main form opens: its window markup against the view models it binds (read from
// the library's metadata, as the view models carry WPF types that cannot load here).
public class ShellMainWindowTests
{
    private static readonly XNamespace Wpf = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

    private static HashSet<string> Properties(string fullName)
    {
        using var pe = new PEReader(File.OpenRead(typeof(ComponentDeclarationAttribute).Assembly.Location));
        var md = pe.GetMetadataReader();
        var type = md.TypeDefinitions.Select(md.GetTypeDefinition)
            .Single(t => md.GetString(t.Namespace) + "." + md.GetString(t.Name) == fullName);
        return type.GetProperties().Select(p => md.GetString(md.GetPropertyDefinition(p).Name)).ToHashSet();
    }

    // The layout commands have their buttons, the ribbon follows the display flags, the status bar
    // shows the status text, the busy overlay its status, and the account selector and market
    // clock are placed in the window on their own view models; each bound name is a property of
    // the view model it binds to.
    [Fact]
    public void TheShellBindsItsLayoutCommandsAccountSelectorAndMarketClock()
    {
        var window = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/MainWindow/MainWindow.xaml").Root!;
        var main = Properties("caltaVan.ViewModels.MainViewModel");

        var commands = window.Descendants(Wpf + "Button").Select(b => SourceMarkup.BindingPath(b, "Command")).ToList();
        Assert.Equal(["NewLayoutCommand", "OpenLayoutCommand", "SaveLayoutCommand", "SaveLayoutAsCommand"], commands);

        var ribbon = window.Descendants().Single(e => e.Name.LocalName == "WidgetPickerControl");
        Assert.Equal(("IsRibbonSimplified", "ShowRibbonGroupCaptions"),
            (SourceMarkup.BindingPath(ribbon, "IsSimplified"), SourceMarkup.BindingPath(ribbon, "ShowGroupCaptions")));

        var account = window.Descendants().Single(e => e.Name.LocalName == "AccountSelectorView");
        Assert.Equal("AccountSelector", SourceMarkup.BindingPath(account, "DataContext"));
        var clocks = window.Descendants().Where(e => e.Name.LocalName == "ShellMarketClockView").ToList();
        Assert.Equal(["MarketClock", "MarketClock"], clocks.Select(c => SourceMarkup.BindingPath(c, "DataContext")));
        Assert.Equal(["ShowClockInRibbon", "ShowClockInStatusBar"], clocks.Select(c => SourceMarkup.BindingPath(c.Parent!, "Visibility")));

        var bound = window.Elements().Where(e => e.Name.LocalName != "Window.Resources").Descendants().SelectMany(e => e.Attributes().Select(a => SourceMarkup.BindingPath(e, a.Name.LocalName)))
            .Where(path => path != null).Select(path => path!.Split('.')[0]).ToList();
        Assert.Contains("StatusText", bound);
        Assert.Contains("LayoutBusyStatus", bound);
        Assert.Subset(main, bound.ToHashSet());

        var clock = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/MainWindow/ShellMarketClockView.xaml").Root!;
        var shown = clock.Descendants(Wpf + "TextBlock").Select(t => SourceMarkup.BindingPath(t, "Text")).ToList();
        Assert.Equal(["CurrentSession", "CurrentTime"], shown);
        Assert.Subset(Properties("caltaVan.UI.MainWindow.ShellMarketClockViewModel"), shown.ToHashSet());

        var selector = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/AccountSelector/AccountSelectorView.xaml").Root!.Descendants(Wpf + "ComboBox").Single();
        var selection = new HashSet<string> { SourceMarkup.BindingPath(selector, "ItemsSource")!, SourceMarkup.BindingPath(selector, "SelectedItem")! };
        Assert.Equal(["Accounts", "SelectedAccount"], selection.Order());
        Assert.Subset(Properties("caltaVan.UI.AccountSelector.AccountSelectorViewModel"), selection);
        Assert.Contains((string)selector.Attribute("DisplayMemberPath")!, Properties("RalvoLio.DataClient.Portfolio.AccountListEntry"));
    }

    // The shell's View menu sets the display choices its layout keeps and runs Exit; the widget
    // picker (the ribbon) shows while open, and a paper account shows in the status bar.
    [Fact]
    public void TheShellsViewMenuSetsTheChoicesItsLayoutKeeps()
    {
        var window = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/MainWindow/MainWindow.xaml").Root!.Element(Wpf + "Grid")!;
        var items = window.Descendants(Wpf + "MenuItem").Where(m => (string)m.Attribute("Header") != "View")
            .Select(m => SourceMarkup.BindingPath(m, "IsChecked") ?? SourceMarkup.BindingPath(m, "Command")).ToList();
        Assert.Equal(["IsDesktopFloating", "IsWidgetPickerOpen", "IsRibbonSimplified", "ShowRibbonGroupCaptions", "ShowClockInRibbon", "ShowClockInStatusBar", "ExitCommand"], items);
        var toggle = window.Descendants(Wpf + "MenuItem").Single(m => (string)m.Attribute("Header") == "Widget Picker");
        Assert.Equal("ToggleWidgetPickerCommand", SourceMarkup.BindingPath(toggle, "Command"));
        var ribbon = window.Descendants().Single(e => e.Name.LocalName == "WidgetPickerControl");
        Assert.Equal("IsWidgetPickerOpen", SourceMarkup.BindingPath(ribbon, "Visibility"));
        Assert.Contains("IsPaperTradingAccount", window.Descendants(Wpf + "TextBlock").Select(t => SourceMarkup.BindingPath(t, "Visibility")));
    }

    private static XElement CaptionTemplate() =>
        SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/MainWindow/MainWindow.xaml").Root!.Descendants(Wpf + "DataTemplate")
            .Single(t => (string)t.Attribute(XNamespace.Get("http://schemas.microsoft.com/winfx/2006/xaml") + "Key") == "DataTemplate.LayoutGroup.Caption");

    // A workspace's caption menu: the menu behavior finds the lock item by its "Lock"/"Unlock"
    // header to show it for composed workspaces and toggle its text.
    [Fact]
    public void TheWorkspaceMenuLockItemCarriesTheHeaderTheMenuBehaviorLooksFor()
    {
        var item = CaptionTemplate().Descendants(Wpf + "MenuItem").Single(m => (string)m.Attribute("Click") == "OnLockWorkspaceMenuClick");
        Assert.Equal("Lock", (string)item.Attribute("Header"));
    }

    // Rename from a workspace caption with a host goes in-line (the host's IsRenaming): the caption's
    // name editor is given that host and shown with the workspace caption, and the panel caption
    // gives way while a name is shown or being typed.
    [Fact]
    public void TheWorkspaceCaptionsNameEditorIsGivenItsHost()
    {
        var template = CaptionTemplate();
        var editor = template.Descendants().Single(e => e.Name.LocalName == "WorkspaceNameEditor");
        Assert.Equal("{Binding}", (string)editor.Attribute("Host"));
        var shown = (SourceMarkup.BindingPath(editor, "Visibility"), SourceMarkup.BindingPath(template.Descendants(Wpf + "TextBlock").Single(), "Visibility"));
        Assert.Equal(("ShowWorkspaceCaption", "ShowPanelCaption"), shown);
        Assert.Subset(Properties("caltaVan.Context.ContextHost"), new HashSet<string> { shown.Item1!, shown.Item2! });
    }

    // A group's caption picks the group's symbol (shown while a member takes symbols) and its link
    // picker offers the host's sixteen groups, so choosing one sets the host's LinkGroup.
    [Fact]
    public void TheGroupCaptionPicksTheGroupsSymbolAndLinkGroup()
    {
        var search = CaptionTemplate().Descendants().Single(e => e.Name.LocalName == "SymbolSearch");
        var symbol = (SourceMarkup.BindingPath(search, "Symbol"), SourceMarkup.BindingPath(search, "Visibility"));
        Assert.Equal(("Symbol", "ShowSymbolSearch"), symbol);

        var picker = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/ContextGroupPicker.xaml").Root!;
        var combo = picker.Descendants(Wpf + "ComboBox").Single();
        Assert.Equal("Host.AvailableGroups", SourceMarkup.BindingPath(combo, "ItemsSource"));
        Assert.Contains("ElementName=" + (string)picker.Attribute(XNamespace.Get("http://schemas.microsoft.com/winfx/2006/xaml") + "Name"), (string)combo.Attribute("ItemsSource")!);
        Assert.Subset(Properties("caltaVan.Context.ContextHost"), new HashSet<string> { symbol.Item1!, symbol.Item2!, "AvailableGroups" });
    }
}

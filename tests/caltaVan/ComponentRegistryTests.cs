using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.Core.Settings;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using Infragistics.Win.UltraWinToolbars;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;

namespace DalmeTix.Tests.caltaVan;

// The windows the registries offer, as the main form looks them up to open one: by id, form type,
// window kind, title or alias; an overriding registry replaces a window of the same id.
public class ComponentRegistryTests
{
    // The factory makes WinForms windows, which cannot load here; the lookup never touches it.
    private sealed record Definition(ComponentId ComponentId, ComponentOptions ComponentOptions) : IComponentDefinition
    {
        public IComponentFactory ComponentFactory => null;
    }

    private static Definition Window(FormTypeEnum formType, TypeWindows? kind = null, string title = null, params string[] aliases) =>
        new(ComponentId.FromFormType(formType), new ComponentOptions
        {
            FormType = formType,
            TypeWindows = kind,
            Title = title ?? formType.ToString(),
            Aliases = aliases,
        });

    [Fact]
    public void WindowsAreListedAndFoundByIdFormTypeKindTitleOrAlias()
    {
        var levelII = Window(FormTypeEnum.LevelIIForm, TypeWindows.LevelII, "Level 2", "Level II", "Symbol Level II");
        var watchList = Window(FormTypeEnum.WatchList, TypeWindows.WatchList, aliases: ["Watch List"]);
        var provider = new ComponentDefinitionProvider([new SimpleComponentRegistry([levelII, watchList])]);

        Assert.Equal(2, provider.Components.Count);
        Assert.Same(levelII, provider.GetComponent(ComponentId.FromFormType(FormTypeEnum.LevelIIForm)));
        Assert.Same(levelII, provider.GetComponent(FormTypeEnum.LevelIIForm));
        Assert.Same(levelII, provider.GetComponent(TypeWindows.LevelII));
        Assert.Same(levelII, provider.GetComponent("level 2"));
        Assert.Same(levelII, provider.GetComponent("symbol level ii"));
        Assert.Same(levelII, provider.GetComponent("levelIIform"));
        Assert.Same(watchList, provider.GetComponent("Watch List"));
        Assert.Null(provider.GetComponent("  "));
        Assert.Null(provider.GetComponent("Option Chain"));
    }

    [Fact]
    public void AnOverridingRegistryReplacesAWindowWhateverItsOrderAndOthersDoNot()
    {
        var builtIn = Window(FormTypeEnum.WatchList, title: "Watch List");
        var replacement = Window(FormTypeEnum.WatchList, title: "Market Watch");
        var duplicate = Window(FormTypeEnum.WatchList, title: "Second Copy");

        var provider = new ComponentDefinitionProvider(
        [
            new SimpleComponentRegistry([replacement], allowOverride: true),
            new SimpleComponentRegistry([builtIn]),
            new SimpleComponentRegistry([duplicate]),
        ]);

        Assert.Same(replacement, Assert.Single(provider.Components));
        Assert.Same(replacement, provider.GetComponent("market watch"));
        Assert.Null(provider.GetComponent("Second Copy"));

        var added = new SimpleComponentRegistry([Window(FormTypeEnum.CybeVio, aliases: "Charts")]);
        provider.AddRegistry(added);
        provider.AddRegistry(added);
        Assert.Equal(2, provider.Components.Count);
        Assert.NotNull(provider.GetComponent("charts"));
    }
}

// Views declare their windows with [ComponentDeclaration]; the scanning registry turns each
// enabled declaration into a window the provider finds.
public class ComponentDeclarationTests
{
    [Fact]
    public void DeclaredViewsBecomeWindowsWithTheirAliasesAndInstanceRules()
    {
        var chain = new ComponentDeclarationAttribute("OptionChain", typeof(object))
        {
            FormType = FormTypeEnum.OptionChain,
            Title = "Option Chain",
            Aliases = " Chain ,, Options Chain ",
            MaxInstances = 3,
            DefaultWidth = 800,
            DefaultHeight = 0,
        };
        var clock = new ComponentDeclarationAttribute("Clock", typeof(object)) { FormType = FormTypeEnum.HaltsForm, MaxInstances = 5, Singleton = true };
        var hidden = new ComponentDeclarationAttribute("Hidden", typeof(object))
        {
            FormType = FormTypeEnum.WatchList,
            EnabledConfigKey = "caltavan-tests-no-such-key",
            RequireEnabledConfig = true,
        };

        var registry = new ScanningComponentRegistry([(typeof(string), chain), (typeof(int), clock), (typeof(long), hidden)]);
        var provider = new ComponentDefinitionProvider([registry]);

        Assert.Equal(2, registry.Components.Count);
        var definition = provider.GetComponent("options chain");
        Assert.Same(definition, provider.GetComponent(FormTypeEnum.OptionChain));
        Assert.Equal(["Chain", "Options Chain"], definition.ComponentOptions.Aliases);
        Assert.Equal((3u, false, typeof(string)), (definition.ComponentOptions.MaxInstances, definition.ComponentOptions.Singleton, definition.ComponentOptions.ViewModelType));
        Assert.Null(definition.ComponentOptions.DefaultSize);
        Assert.Equal((1u, true), (provider.GetComponent("HaltsForm").ComponentOptions.MaxInstances, provider.GetComponent("HaltsForm").ComponentOptions.Singleton));
        Assert.Null(provider.GetComponent(FormTypeEnum.WatchList));

        Assert.Throws<InvalidOperationException>(() => new ScanningComponentRegistry([(typeof(string), new ComponentDeclarationAttribute(typeof(object)))]));
    }
}

// Windows opened through the instance provider, as the main form's OpenNewWindow opens them: a
// single-window kind or a full ReuseLast kind re-activates its last window, a full Block kind is
// refused, and a closed window frees its place.
public class ComponentInstanceTests
{
    [Fact]
    public void FullKindsReuseTheirLastWindowOrAreRefusedAndAClosedWindowFreesItsPlace()
    {
        var made = 0;
        var symbols = new List<string>();
        ComponentDefinition Kind(FormTypeEnum formType, uint max, ComponentOverflowBehavior overflow, string alias) =>
            new(ComponentId.FromFormType(formType), new DelegateComponentFactory(() => { made++; return LinkGroupTests.Uninitialized<BaseForm>(); }, (_, request) => symbols.Add(request.Symbol)),
                new ComponentOptions { FormType = formType, MaxInstances = max, Singleton = max == 1, OverflowBehavior = overflow, Aliases = [alias] });
        var definitions = new ComponentDefinitionProvider([new SimpleComponentRegistry(
        [
            Kind(FormTypeEnum.LevelIIForm, 2, ComponentOverflowBehavior.ReuseLast, "Level II"),
            Kind(FormTypeEnum.ShortListForm, 1, ComponentOverflowBehavior.Block, "Short Locate"),
            Kind(FormTypeEnum.CybeVio, 2, ComponentOverflowBehavior.Block, "Charts"),
        ])]);
        var windows = new ComponentInstanceProvider(definitions);
        IComponentInstance Open(string name, string symbol) => windows.Create(name, new ComponentActivationRequest { Symbol = symbol });

        var first = Open("Level II", "AAPL");
        var second = Open("level ii", "MSFT");
        Assert.NotSame(first.Host, second.Host);
        Assert.Same(second.Host, Open("Level II", "IBM").Host);
        Assert.Equal(["AAPL", "MSFT", "IBM"], symbols);

        Assert.Same(Open("Short Locate", null).Host, Open("short locate", null).Host);

        var chart = Open("Charts", "AAPL");
        Open("Charts", "MSFT");
        // The refusal message box needs Windows (what its call throws here is left aside): no window.
        IComponentInstance refused = null;
        Record.Exception(() => refused = Open("Charts", "IBM"));
        Assert.Null(refused);
        Assert.Equal(5, made);

        windows.Remove(chart.Host);
        Assert.NotNull(Open("Charts", "IBM"));
        Assert.Equal(6, made);
        Assert.Equal(2, windows.GetInstances(ComponentId.FromFormType(FormTypeEnum.CybeVio)).Count);
    }

    private sealed class WindowViewModel : SymbolViewModel;

    // A WPF window opened for a symbol takes it as a symbol change: its view model gets it, also
    // when the window is reused for another symbol.
    [Fact]
    public void AWindowOpenedForASymbolHasItInItsViewModel()
    {
        WpfComponent host = LinkGroupTests.Uninitialized<GenericWpfComponent>();
        var viewModel = new WindowViewModel();
        // The view model the window made with its handle (a window here is never shown).
        typeof(WpfComponent).GetProperty(nameof(WpfComponent.ViewModel))!.SetValue(host, viewModel);
        var definitions = new ComponentDefinitionProvider([new SimpleComponentRegistry(
        [
            new ComponentDefinition(ComponentId.FromFormType(FormTypeEnum.TimeSalesForm), new DelegateComponentFactory(() => host),
                new ComponentOptions { FormType = FormTypeEnum.TimeSalesForm, MaxInstances = 1, Singleton = true, Aliases = ["Time Sale"] }),
        ])]);
        var windows = new ComponentInstanceProvider(definitions);

        windows.Create("Time Sale", new ComponentActivationRequest { Symbol = "AAPL" });
        Assert.Equal(("AAPL", "AAPL"), (viewModel.Symbol, host.CurrentSymbol));

        Assert.Same(host, windows.Create("Time Sale", new ComponentActivationRequest { Symbol = "MSFT" }).Host);
        Assert.Equal("MSFT", viewModel.Symbol);
    }

    private sealed class SettingsPanel;

    // The chrome's Settings button of a window whose declaration names a settings view (as Time &
    // Sales' does) makes that view in the window's scope. A WinForms window cannot be made here, so
    // the window is given what its constructor sets (its kind, scope and view model); the WPF window
    // that then shows the view with the view model as its DataContext cannot load here either.
    [Fact]
    public void TheChromesSettingsButtonMakesTheDeclaredSettingsViewInTheWindowsScope()
    {
        var made = new List<SettingsPanel>();
        var definitions = new ComponentDefinitionProvider([new SimpleComponentRegistry(
        [
            new ComponentDefinition(ComponentId.FromFormType(FormTypeEnum.TimeSalesForm), new GenericWpfComponentFactory(),
                new ComponentOptions { FormType = FormTypeEnum.TimeSalesForm, SettingsViewType = typeof(SettingsPanel) }),
        ])]);
        using var scope = new ServiceCollection().AddSingleton<IComponentDefinitionProvider>(definitions)
            .AddTransient(_ => { made.Add(new SettingsPanel()); return made[^1]; }).BuildServiceProvider().CreateScope();
        WpfComponent host = LinkGroupTests.Uninitialized<GenericWpfComponent>();
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
        typeof(BaseForm).GetField("<FormType>k__BackingField", Private)!.SetValue(host, FormTypeEnum.TimeSalesForm);
        typeof(WpfComponent).GetField("_serviceScope", Private)!.SetValue(host, scope);
        typeof(WpfComponent).GetProperty(nameof(WpfComponent.ViewModel))!.SetValue(host, new WindowViewModel());

        try
        {
            typeof(BaseForm).GetMethod("OnChromeToolClick", Private)!.Invoke(host, [null, new ToolClickEventArgs(new ButtonTool("WindowSettings"), null)]);
        }
        catch (TargetInvocationException)
        {
            // The WPF window that shows the view.
        }

        Assert.Single(made);
    }
}

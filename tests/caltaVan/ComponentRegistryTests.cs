using caltaVan.Core.Component;
using caltaVan.SettingsUtilityTools;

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

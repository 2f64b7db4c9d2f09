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

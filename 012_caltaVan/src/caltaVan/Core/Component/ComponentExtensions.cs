/*
 * Turns declaration attributes into component definitions. DiscoverDeclarations finds loadable
 * types in an assembly that carry ComponentDeclarationAttribute, IsEnabled checks each one's
 * configuration switch, and AsComponentDefinition resolves its values into ComponentOptions with a
 * factory. Configuration is read through ConfigUtils at the time of each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BaseUtils;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.Core.Component;

public static class ComponentExtensions
{
    public static IReadOnlyList<(Type ViewModelType, ComponentDeclarationAttribute Attribute)> DiscoverDeclarations(this Assembly assembly)
    {
        var result = new List<(Type, ComponentDeclarationAttribute)>();

        foreach (var type in GetLoadableTypes(assembly))
        {
            var attr = type.GetCustomAttribute<ComponentDeclarationAttribute>();
            if (attr != null)
                result.Add((type, attr));
        }

        return result;
    }

    public static ComponentDefinition AsComponentDefinition(this ComponentDeclarationAttribute declaration, Type viewModelType)
    {
        // A FormType of zero is rejected because the component id is derived from it below.
        var formType = declaration.FormType == 0
            ? throw new InvalidOperationException(viewModelType.Name + " must set FormType.")
            : declaration.FormType;

        // Zero means unlimited. A config key replaces the limit with the configured integer,
        // falling back to the declared value, or to 1 when that is 0, and is never below 1.
        // Singleton then forces 1. Example: MaxInstances 0 with a key configured to -3 gives
        // Math.Max(1, -3) = 1.
        var maxInstances = declaration.MaxInstances == 0 ? uint.MaxValue : declaration.MaxInstances;

        if (!string.IsNullOrEmpty(declaration.MaxInstancesConfigKey))
            maxInstances = (uint)Math.Max(1, ConfigUtils.GetConfigInteger(declaration.MaxInstancesConfigKey, (int)(declaration.MaxInstances == 0 ? 1 : declaration.MaxInstances)));

        if (declaration.Singleton)
            maxInstances = 1;

        var aliases = new List<string>();

        if (!string.IsNullOrWhiteSpace(declaration.Aliases))
        {
            foreach (var alias in declaration.Aliases.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                aliases.Add(alias);
        }

        var defaultSize = default(System.Drawing.Size?);

        if (declaration is { DefaultWidth: > 0, DefaultHeight: > 0 })
            defaultSize = new System.Drawing.Size(declaration.DefaultWidth, declaration.DefaultHeight);

        // A maxInstances of 1, whether declared or configured, also marks the component singleton.
        // A blank Title falls back to ComponentName.
        var options = new ComponentOptions
        {
            FormType = formType,
            TypeWindows = declaration.HasTypeWindows ? declaration.TypeWindows : null,
            Title = string.IsNullOrWhiteSpace(declaration.Title) ? declaration.ComponentName : declaration.Title,
            ToolbarKey = declaration.ToolbarKey,
            Aliases = aliases,
            ToolbarButtons = declaration.ToolbarButtons,
            MaxInstances = maxInstances,
            Singleton = declaration.Singleton || maxInstances == 1,
            OverflowBehavior = declaration.OverflowBehavior,
            HostType = declaration.HostType,
            ViewModelType = viewModelType,
            ViewType = declaration.ViewType,
            SettingsViewType = declaration.SettingsViewType,
            DisableUpdateSymbolTitle = declaration.DisableUpdateSymbolTitle,
            DefaultSize = defaultSize,
            RibbonGroup = declaration.RibbonGroup,
        };

        // HostTypeComponentFactory validates the host type right away, so an invalid HostType
        // throws while the definition is built, not when a window opens.
        IComponentFactory factory = declaration.HostType != null
            ? new HostTypeComponentFactory(declaration.HostType)
            : new GenericWpfComponentFactory();

        // The id comes from FormType, not ComponentName, so declarations that share a FormType
        // share an id.
        return new ComponentDefinition(
            ComponentId.FromFormType(formType),
            factory,
            options);
    }

    public static bool IsEnabled(this ComponentDeclarationAttribute declaration)
    {
        if (string.IsNullOrEmpty(declaration.EnabledConfigKey))
            return true;

        var configured = ConfigUtils.GetConfigBoolean(
            declaration.EnabledConfigKey,
            declaration.EnabledConfigDefault);

        // The configured value matters only with RequireEnabledConfig. Otherwise the result is
        // true, so RequireEnabledConfig false with a configured false still gives true.
        return !declaration.RequireEnabledConfig || configured;
    }

    private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
    {
        try
        {
            return assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
            // Types that failed to load are null in e.Types; OfType drops them and keeps the rest.
            return e.Types.OfType<Type>();
        }
    }
}

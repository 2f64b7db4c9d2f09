/*
 * Holds a component's resolved options and pairs them with its id and the factory that creates its
 * window. AsComponentDefinition builds these from declaration attributes;
 * ComponentDefinitionProvider and ComponentInstanceProvider read them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.Core.Component
{
    public class ComponentOptions
    {
        public bool Singleton { get; init; }

        public ComponentOverflowBehavior OverflowBehavior { get; init; }

        public FormTypeEnum FormType { get; init; }

        public TypeWindows? TypeWindows { get; init; }

        public string ToolbarKey { get; init; }

        public string Title { get; init; } = string.Empty;

        /// <summary>
        /// Defaults to no limit, and ComponentInstanceProvider treats 0 as no limit too.
        /// </summary>
        public uint MaxInstances { get; init; } = uint.MaxValue;

        public IReadOnlyList<string> Aliases { get; init; } = Array.Empty<string>();

        public ToolbarButtons ToolbarButtons { get; init; } = ToolbarButtons.Minimize | ToolbarButtons.Maximize | ToolbarButtons.LinkToGroup;

        public bool DisableUpdateSymbolTitle { get; init; }

        public Size? DefaultSize { get; init; }

        public Type HostType { get; init; }

        public Type ViewModelType { get; init; }

        public Type ViewType { get; init; }

        public Type SettingsViewType { get; init; }
        /// <summary>
        /// Affects only creation from a layout: such a request yields no window unless the layout's
        /// stored WindowVisibility is true.
        /// </summary>
        public bool SkipCreateIfHiddenInLayout { get; init; } = false;
        public WpfShellRibbonGroup RibbonGroup { get; init; }
    }

    public class ComponentDefinition : IComponentDefinition
    {
        public ComponentDefinition(
            ComponentId componentId,
            IComponentFactory componentFactory,
            ComponentOptions options = null)
        {
            ComponentId = componentId;
            // A factory is required because creating a window always goes through it. Null options
            // fall back to all defaults, so ComponentOptions is never null after construction.
            ComponentFactory = componentFactory ?? throw new ArgumentNullException(nameof(componentFactory));
            ComponentOptions = options ?? new ComponentOptions();
        }

        public ComponentOptions ComponentOptions { get; init; } = new();

        public ComponentId ComponentId { get; init; }

        public IComponentFactory ComponentFactory { get; init; }
    }
}

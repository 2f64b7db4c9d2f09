/*
 * Declares a component on a view-model class. The attribute only holds values;
 * ComponentExtensions.AsComponentDefinition reads them and turns zero or blank values into
 * defaults.
 */
using System;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.Core.Component
{
    /// <summary>
    /// Inherited is false, so DiscoverDeclarations finds only the classes that carry the attribute
    /// themselves, not their subclasses.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ComponentDeclarationAttribute : Attribute
    {
        public ComponentDeclarationAttribute(string componentName, Type viewType)
        {
            ComponentName = componentName;
            ViewType = viewType;
        }

        /// <summary>
        /// The component name is the view type's simple name, so a null viewType fails here with a
        /// NullReferenceException.
        /// </summary>
        public ComponentDeclarationAttribute(Type viewType)
        {
            ComponentName = viewType.Name;
            ViewType = viewType;
        }

        public string ComponentName { get; }

        public Type ViewType { get; }

        public Type SettingsViewType { get; set; }

        public FormTypeEnum FormType { get; set; }

        private TypeWindows _typeWindows;

        public TypeWindows TypeWindows
        {
            get => _typeWindows;
            // Any assignment raises HasTypeWindows, even one that repeats the current value.
            // AsComponentDefinition uses that flag to tell a declared TypeWindows from one never
            // set.
            set
            {
                _typeWindows = value;
                HasTypeWindows = true;
            }
        }

        public bool HasTypeWindows { get; private set; } = false;

        public string ToolbarKey { get; set; }

        public string Title { get; set; }

        public ToolbarButtons ToolbarButtons { get; set; } = ToolbarButtons.Minimize | ToolbarButtons.Maximize | ToolbarButtons.LinkToGroup;

        /// <summary>
        /// Zero means no limit: AsComponentDefinition maps it to uint.MaxValue unless Singleton or
        /// MaxInstancesConfigKey changes it.
        /// </summary>
        public uint MaxInstances { get; set; } = 0;

        public string MaxInstancesConfigKey { get; set; }

        public ComponentOverflowBehavior OverflowBehavior { get; set; }

        public bool Singleton { get; set; } = false;

        public string EnabledConfigKey { get; set; }

        public bool EnabledConfigDefault { get; set; }

        public bool RequireEnabledConfig { get; set; } = false;

        public Type HostType { get; set; }

        public bool DisableUpdateSymbolTitle { get; set; }

        /// <summary>
        /// A default size is used only when DefaultWidth and DefaultHeight are both above zero.
        /// </summary>
        public int DefaultWidth { get; set; } = 0;

        public int DefaultHeight { get; set; } = 0;

        public string Aliases { get; set; }

        public WpfShellRibbonGroup RibbonGroup { get; set; }
    }
}

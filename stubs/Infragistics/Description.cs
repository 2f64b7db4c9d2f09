// Stands in for the Infragistics library: the type descriptions (Infragistics.Win.Description)
// that describe controls as named property bags, the registry they are registered in, and the
// attributes they carry; plus the tool-action and chart data-source types they refer to.
using System;
using System.Collections.Generic;

namespace Infragistics.Portable.Runtime
{
    /// <summary>The name a description property has on the client side.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ClientNameAttribute : Attribute
    {
        public ClientNameAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>Keeps a description type visible to the description tools.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class DontHideAttribute : Attribute { }
}

namespace Infragistics.Win.Description
{
    /// <summary>A description: a bag of properties that remembers which ones were set.</summary>
    public abstract class Description
    {
        private readonly HashSet<string> _dirty = new HashSet<string>();

        protected void MarkDirty(string propertyName) => _dirty.Add(propertyName);
    }

    /// <summary>The registry of description types: each type's name, its property metadata and how to make one.</summary>
    public class TypeDescriptionContext
    {
        private readonly HashSet<Dictionary<string, string>> _seen = new HashSet<Dictionary<string, string>>();
        private readonly Dictionary<string, Dictionary<string, string>> _metadata = new Dictionary<string, Dictionary<string, string>>();
        private readonly Dictionary<string, Func<Description>> _constructors = new Dictionary<string, Func<Description>>();

        public bool HasMetadata(Dictionary<string, string> metadata) => _seen.Contains(metadata);

        public void MarkSeen(Dictionary<string, string> metadata) => _seen.Add(metadata);

        public void Register(string typeName, Dictionary<string, string> metadata) => _metadata[typeName] = metadata;

        public void RegisterDescriptionConstructor(string typeName, Func<Description> constructor) => _constructors[typeName] = constructor;
    }

    /// <summary>An action of a toolbar, as described to the client.</summary>
    public abstract class ToolActionDescription : Description
    {
        public virtual string Type => "ToolAction";
    }

    public class ToolActionDescriptionMetadata
    {
        private static Dictionary<string, string> _metadata;

        internal static void FillMetadata(Dictionary<string, string> metadata) { }

        public static void Register(TypeDescriptionContext context)
        {
            if (_metadata == null) { _metadata = new Dictionary<string, string>(); FillMetadata(_metadata); }
            if (!context.HasMetadata(_metadata)) context.MarkSeen(_metadata);
            context.Register("ToolAction", _metadata);
        }
    }

    public class WebDockManagerPaneDescriptionMetadata
    {
        private static Dictionary<string, string> _metadata;

        internal static void FillMetadata(Dictionary<string, string> metadata) { }

        public static void Register(TypeDescriptionContext context)
        {
            if (_metadata == null) { _metadata = new Dictionary<string, string>(); FillMetadata(_metadata); }
            if (!context.HasMetadata(_metadata)) context.MarkSeen(_metadata);
            context.Register("WebDockManagerPane", _metadata);
        }
    }
}

namespace Infragistics.Controls.Toolbar
{
    /// <summary>An action a toolbar offers.</summary>
    public abstract class ToolActionInfo { }
}

namespace Infragistics.Win.DataVisualization.DataSource
{
    /// <summary>Gives a chart data adapter the values of a local data source.</summary>
    public interface IDataSourceLocalDataProvider { }
}

namespace Infragistics.Controls.Charts.Util
{
    public enum DataSeriesAdapterCachedProviderType { Default }
}

// Stands in for the Infragistics library: Infragistics.Portable (widget runtime links between the
// platform-neutral objects and their WinForms wrappers, dependency properties).
using System;
using System.Collections.Generic;

namespace Infragistics.Portable.Runtime
{
    /// <summary>A platform-neutral object that hands out its WinForms-side wrapper.</summary>
    public interface IWidgetInternalObject
    {
        object ExternalObject { get; }
    }

    /// <summary>A WinForms-side wrapper that hands back the object it wraps.</summary>
    public interface IWidgetExternalObject
    {
        object InternalObject { get; }
    }

    public static class WidgetUtilities
    {
        /// <summary>The wrapper of an internal object; anything else is returned as it is.</summary>
        public static object ToExternalObject(object value)
        {
            return value is IWidgetInternalObject io ? io.ExternalObject : value;
        }

        /// <summary>The object a wrapper wraps; anything else is returned as it is.</summary>
        public static object ToInternalObject(object value)
        {
            return value is IWidgetExternalObject eo ? eo.InternalObject : value;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class XamWidgetAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class WFWidgetAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class DontObfuscateAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class WFSuppressWidgetMemberAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class WidgetDefaultNumberAttribute : Attribute
    {
        public WidgetDefaultNumberAttribute(double value) { Value = value; }
        public double Value { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class WFWidgetCategoryAttribute : Attribute
    {
        public WFWidgetCategoryAttribute(string category) { Category = category; }
        public string Category { get; }
    }
}

namespace Infragistics.Portable.Components
{
    /// <summary>A property registered once per owner type, with its default value.</summary>
    public sealed class DependencyProperty
    {
        private DependencyProperty(string name, Type propertyType, Type ownerType, object defaultValue)
        {
            Name = name;
            PropertyType = propertyType;
            OwnerType = ownerType;
            DefaultValue = defaultValue;
        }

        public string Name { get; }
        public Type PropertyType { get; }
        public Type OwnerType { get; }
        public object DefaultValue { get; }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, object defaultValue)
        {
            return new DependencyProperty(name, propertyType, ownerType, defaultValue);
        }
    }

    /// <summary>Keeps the values set on its dependency properties; an unset one reads as its default.</summary>
    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty property)
        {
            return _values.TryGetValue(property, out var v) ? v : property.DefaultValue;
        }

        public void SetValue(DependencyProperty property, object value)
        {
            _values[property] = value;
        }
    }
}

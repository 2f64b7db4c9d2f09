using System.Collections.Generic;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.Core.Component;

/// <summary>A kind of window the registries offer: its id, options and how to make one.</summary>
public interface IComponentDefinition
{
    ComponentId ComponentId { get; }

    ComponentOptions ComponentOptions { get; }

    IComponentFactory ComponentFactory { get; }
}

/// <summary>Makes a window of a definition and activates it for a request.</summary>
public interface IComponentFactory
{
    BaseForm Create(IComponentDefinition definition);

    void Activate(BaseForm host, ComponentActivationRequest request);
}

/// <summary>A source of component definitions.</summary>
public interface IComponentRegistry
{
    IReadOnlyCollection<IComponentDefinition> Components { get; }

    /// <summary>Whether its definitions replace ones of the same id from other registries.</summary>
    bool AllowOverride { get; }
}

/// <summary>One open window of a component.</summary>
public interface IComponentInstance
{
    ComponentInstanceId ComponentInstanceId { get; }

    IComponentDefinition Definition { get; }

    BaseForm Host { get; }

    /// <summary>The window's own service scope (WPF components); null for others.</summary>
    System.IDisposable Scope { get; }
}

/// <summary>All definitions of all registries, found by id, alias or window kind.</summary>
public interface IComponentDefinitionProvider
{
    IComponentDefinition GetComponent(ComponentId componentId);

    IComponentDefinition GetComponent(string key);

    IComponentDefinition GetComponent(TypeWindows typeWindows);

    IComponentDefinition GetComponent(FormTypeEnum formType);

    IReadOnlyCollection<IComponentDefinition> Components { get; }

    void AddRegistry(IComponentRegistry registry);
}

/// <summary>Opens windows of the definitions and keeps track of the open ones.</summary>
public interface IComponentInstanceProvider
{
    IComponentInstance Create(string key, ComponentActivationRequest request);

    IComponentInstance Create(IComponentDefinition definition, ComponentActivationRequest request);

    void RegisterExisting(IComponentDefinition definition, BaseForm host);

    void Remove(BaseForm host);

    IReadOnlyList<IComponentInstance> GetInstances(ComponentId componentId);

    IReadOnlyList<T> GetHosts<T>() where T : BaseForm;
}

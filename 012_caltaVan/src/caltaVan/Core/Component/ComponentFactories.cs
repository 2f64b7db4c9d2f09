/*
 * Factories that turn a component definition into its BaseForm window. ComponentInstanceProvider
 * calls Create once for each new window and calls Activate both for new windows and for existing
 * ones being reused. The base Activate does nothing, and here only the delegate factory overrides
 * it.
 */
using System;
using System.Reflection;
using caltaVan.Forms;

namespace caltaVan.Core.Component;

public abstract class AbstractComponentFactory : IComponentFactory
{
    public abstract BaseForm Create(IComponentDefinition definition);

    public virtual void Activate(BaseForm host, ComponentActivationRequest request) { }
}

public sealed class GenericWpfComponentFactory : AbstractComponentFactory
{
    public override BaseForm Create(IComponentDefinition definition)
    {
        return new GenericWpfComponent(definition);
    }
}

/// <summary>
/// For windows that still derive from BaseForm directly with ComponentDeclaration
/// </summary>
public sealed class HostTypeComponentFactory : AbstractComponentFactory
{
    private readonly Type _hostType;

    public HostTypeComponentFactory(Type hostType)
    {
        // IsAssignableFrom returns false for null, so a null hostType is rejected here as well.
        if (!typeof(BaseForm).IsAssignableFrom(hostType))
            throw new ArgumentException($"{hostType} must derive from {nameof(BaseForm)}", nameof(hostType));

        if (hostType.GetConstructor(Type.EmptyTypes) == null)
            throw new ArgumentException($"{hostType} must have a public parameterless constructor", nameof(hostType));

        _hostType = hostType;
    }

    /// <summary>
    /// The definition is ignored: each call builds a new host through the public parameterless
    /// constructor checked above.
    /// </summary>
    public override BaseForm Create(IComponentDefinition definition) => (BaseForm)Activator.CreateInstance(_hostType);
}

/// <summary>
/// Escape hatch for components that need custom creation logic.
/// </summary>
public sealed class DelegateComponentFactory : AbstractComponentFactory
{
    private readonly Func<BaseForm> _create;
    private readonly Action<BaseForm, ComponentActivationRequest> _activate;

    public DelegateComponentFactory(Func<BaseForm> create, Action<BaseForm, ComponentActivationRequest> activate = null)
    {
        _create = create ?? throw new ArgumentNullException(nameof(create));
        _activate = activate;
    }

    public override BaseForm Create(IComponentDefinition definition) => _create();

    /// <summary>
    /// Without an activate delegate, activation does nothing.
    /// </summary>
    public override void Activate(BaseForm host, ComponentActivationRequest request) => _activate?.Invoke(host, request);
}

public sealed class BoundInstanceFactory : AbstractComponentFactory
{
    private Func<BaseForm> _resolver;

    /// <summary>
    /// After this, every Create returns the same form, and ComponentInstanceProvider finds it
    /// already tracked by reference and reuses its instance.
    /// </summary>
    public void Bind(BaseForm form) => _resolver = () => form;

    public void Bind(Func<BaseForm> resolver) => _resolver = resolver;

    /// <summary>
    /// Before any Bind, Create returns null, which ComponentInstanceProvider treats as no window
    /// created.
    /// </summary>
    public override BaseForm Create(IComponentDefinition definition) => _resolver?.Invoke();
}

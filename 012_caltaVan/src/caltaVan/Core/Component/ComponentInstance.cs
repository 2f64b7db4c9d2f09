/*
 * Records one open component window: its definition, host form, optional scope and instance id.
 */
using System;
using caltaVan.Forms;

namespace caltaVan.Core.Component
{
    public sealed class ComponentInstance : IComponentInstance
    {
        public ComponentInstance(
            IComponentDefinition definition,
            BaseForm host,
            IDisposable scope = null,
            ComponentInstanceId? componentInstanceId = null)
        {
            Definition = definition;
            Host = host;
            Scope = scope;
            // A missing id, or one with an empty Guid, gets a fresh Guid under the definition's
            // ComponentId. A supplied id is kept as it is, even if its component id differs from
            // the definition's.
            ComponentInstanceId = !componentInstanceId.HasValue || componentInstanceId.Value.InstanceId == Guid.Empty
                ? new ComponentInstanceId(definition.ComponentId, Guid.NewGuid())
                : componentInstanceId.Value;
        }

        public ComponentInstanceId ComponentInstanceId { get; }

        public IComponentDefinition Definition { get; }

        public BaseForm Host { get; }

        public IDisposable Scope { get; }
    }
}
